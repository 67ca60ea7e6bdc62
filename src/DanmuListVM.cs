/*
 * Adds nothing to BaseVM; its constructor is empty.
 */
namespace Rain
{
    public class DanmuListVM : BaseVM
    {
        public DanmuListVM()
        {
        }
    }

}

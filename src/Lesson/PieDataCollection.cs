/*
 * An observable collection of pie segments that also carries a display name.
 */
using Rain.PieControls;
using System.Collections.ObjectModel;

namespace Rain.Lesson
{
    public class PieDataCollection<T> : ObservableCollection<T> where T:PieSegment
    {
        public string CollectionName { get; set; }
    }
}

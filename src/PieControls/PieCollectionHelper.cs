using System.Collections.ObjectModel;
using System.Linq;

namespace Rain.PieControls
{
    /// <summary>
    /// Extension methods for collections of pie segments
    /// </summary>
    public static class PieCollectionHelper
    {
        /// <summary>
        /// Gets the total value of the collection
        /// </summary>
        /// <param name="collection">Pie segments</param>
        /// <returns>Total value</returns>
        public static double GetTotal(this ObservableCollection<PieSegment> collection)
        {
            // An empty collection sums to 0; a null collection throws ArgumentNullException from
            // Sum.
            return collection.Sum(a => a.Value);
        }
    }
}

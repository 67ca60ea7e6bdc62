using System.ComponentModel;
using System.Windows.Media;

namespace Rain.PieControls
{
    /// <summary>
    /// Legend entry for a pie segment
    /// </summary>
    public class LegendItem : INotifyPropertyChanged
    {
        private Color color;
        private string note;
        private string noteNum;
        private string totalNote;

        /// <summary>
        /// Raised on every set, even when the new value equals the old one, so bound WPF views
        /// refresh each time.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a color of the legend item
        /// </summary>
        public Color DotColor
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                // The name passed here must match the property name exactly, or bindings on it
                // will not update.
                onPropertyChanged(this, "DotColor");
            }
        }

        /// <summary>
        /// Gets or sets a legend note
        /// </summary>
        public string Note
        {
            get
            {
                return note;
            }
            set
            {
                note = value;
                onPropertyChanged(this, "Note");
            }
        }

        /// <summary>
        /// Gets or sets a specified notetype
        /// </summary>
        public string NoteNum
        {
            get
            {
                return noteNum;
            }
            set
            {
                noteNum = value;
                onPropertyChanged(this, "NoteNum");
            }
        }

        /// <summary>
        /// Gets or sets a total notetype
        /// </summary>
        public string TotalNote
        {
            get
            {
                return totalNote;
            }
            set
            {
                totalNote = value;
                onPropertyChanged(this, "TotalNote");
            }
        }

        /// <summary>
        /// Property status process method
        /// </summary>
        /// <param name="sender">event's sender</param>
        /// <param name="propertyName">the changed property name</param>
        private void onPropertyChanged(object sender, string propertyName)
        {
            // With no subscribers the event is null, so invoking it unguarded would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

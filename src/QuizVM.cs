/*
 * Holds the paper list's folder level and upper folder ID for binding. Each setter raises
 * PropertyChanged with its property's name only when the value actually changes, so assigning the
 * same number twice notifies once.
 */
using System.ComponentModel;

namespace Rain
{
    /// <summary>
    /// Where the paper list stands: the folder depth (0 is the root) and the ID of the folder above.
    /// </summary>
    public class QuizVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Both fields start at 0, which FolderLevel reads as the root.
        /// </summary>
        private int _folderLevel;
        private int _upperID;

        public int FolderLevel
        {
            get { return _folderLevel; }
            set
            {
                if (value != _folderLevel)
                {
                    _folderLevel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FolderLevel"));
                }
            }
        }

        public int UpperID
        {
            get { return _upperID; }
            set
            {
                if (value != _upperID)
                {
                    _upperID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UpperID"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is public, so other code can raise a notification for any property name it
        /// passes in.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}

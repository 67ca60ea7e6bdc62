/*
 * Holds one pie slice's name, value and colour, and raises PropertyChanged with the property's
 * name on every set, even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Rain.PieControls
{
    /// <summary>
    /// One segment of the pie chart: its name, its value and its color
    /// </summary>
    public class PieSegment : INotifyPropertyChanged
    {
        private string name;
        private double value;
        private Color color;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return name; }
            set { name = value; onPropertyChanged(this, "Name"); }
        }

        public double Value
        {
            get { return value; }
            // The field shares its name with the setter's value keyword, so this. is needed here;
            // in the getter above, value can only mean the field.
            set { this.value = value; onPropertyChanged(this, "Value"); }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; onPropertyChanged(this, "Color"); }
        }

        private void onPropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

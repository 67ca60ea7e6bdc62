using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Rain
{
    /// <summary>
    /// Shows one item at a time: every item fills the view and sits one view width left or right
    /// of the selected one on a FlipViewPanel. NextEnabled and PreviousEnabled tell whether there
    /// is an item to flip to.
    /// </summary>
    public class FlipView : Selector
    {
        public static readonly DependencyProperty NextEnabledProperty =
                        DependencyProperty.Register("NextEnabled", typeof(bool), typeof(FlipView), new PropertyMetadata(true));

        public bool NextEnabled
        {
            get
            {
                return (bool)GetValue(NextEnabledProperty);
            }
            set
            {
                SetValue(NextEnabledProperty, value);
            }
        }

        public static readonly DependencyProperty PreviousEnabledProperty =
                        DependencyProperty.Register("PreviousEnabled", typeof(bool), typeof(FlipView), new PropertyMetadata(true));

        public bool PreviousEnabled
        {
            get
            {
                return (bool)GetValue(PreviousEnabledProperty);
            }
            set
            {
                SetValue(PreviousEnabledProperty, value);
            }
        }

        public FlipView()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(FlipViewPanel)));
            this.ClipToBounds = true;
            this.SizeChanged += (s, e) => this.PlaceItems();
            this.ItemContainerGenerator.StatusChanged += (s, e) => this.PlaceItems();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.PlaceItems();
        }

        /// <summary>
        /// Item i goes to (i - SelectedIndex) view widths from the left edge; with no selection the
        /// first item is shown.
        /// </summary>
        private void PlaceItems()
        {
            int selected = this.SelectedIndex < 0 ? 0 : this.SelectedIndex;
            for (int i = 0; i < this.Items.Count; i++)
            {
                UIElement container = this.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                if (container != null)
                {
                    Canvas.SetLeft(container, (i - selected) * this.ActualWidth);
                    // Canvas.Left re-arranges only a Canvas parent, so the panel is told here.
                    UIElement panel = VisualTreeHelper.GetParent(container) as UIElement;
                    if (panel != null)
                        panel.InvalidateArrange();
                }
            }
        }
    }
}

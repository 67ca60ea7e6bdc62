/*
 * Redraws the slices of a PieChart from scratch whenever Data is replaced, the bound collection
 * adds, removes or replaces items, or the control is resized. OnDataChanged moves the
 * CollectionChanged subscription from the old collection to the new one. Every path then ends in
 * Draw, which clears the canvas and adds one filled Path for each positive segment, walking
 * clockwise from 12 o'clock.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Rain.PieControls
{
    /// <summary>
    /// Draws the pie segments of Data as slices of one circle that fills the control, each slice
    /// in its segment's colour and in proportion to its value.
    /// </summary>
    public class PieChart : Canvas
    {
        public static readonly DependencyProperty DataProperty =
                        DependencyProperty.Register("Data", typeof(ObservableCollection<PieSegment>), typeof(PieChart),
                        new PropertyMetadata(null, OnDataChanged));

        public ObservableCollection<PieSegment> Data
        {
            get
            {
                return (ObservableCollection<PieSegment>)GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }

        public PieChart()
        {
            // Before the first layout ActualWidth and ActualHeight are 0, so Draw returns with
            // nothing drawn; this handler draws again once the control has a size.
            this.SizeChanged += (s, e) => this.Draw();
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PieChart chart = (PieChart)d;
            // Unsubscribing the old collection keeps its later changes from redrawing this chart.
            if (e.OldValue != null)
                ((ObservableCollection<PieSegment>)e.OldValue).CollectionChanged -= chart.Data_CollectionChanged;
            if (e.NewValue != null)
                ((ObservableCollection<PieSegment>)e.NewValue).CollectionChanged += chart.Data_CollectionChanged;
            chart.Draw();
        }

        private void Data_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Draw();
        }

        /// <summary>
        /// Nothing is drawn while the total is 0. A segment that holds the whole total is a full
        /// circle, since an arc cannot end where it starts.
        /// </summary>
        private void Draw()
        {
            this.Children.Clear();
            if (this.Data == null)
                return;
            double total = this.Data.GetTotal();
            // The circle fits the shorter side: a 200 by 100 control gets radius 50 around the
            // centre (100, 50).
            double radius = Math.Min(this.ActualWidth, this.ActualHeight) / 2;
            if (total <= 0 || radius <= 0)
                return;
            Point center = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            double angle = 0;
            foreach (PieSegment segment in this.Data)
            {
                double value = segment.Value;
                // Zero and negative values get no slice and do not move the running angle.
                if (value <= 0)
                    continue;
                Geometry geometry;
                if (value >= total)
                {
                    geometry = new EllipseGeometry(center, radius, radius);
                }
                else
                {
                    // A slice's width in radians is its share of 2π: value 1 of total 4 sweeps
                    // π/2, from 12 to 3 o'clock.
                    double end = angle + value / total * 2 * Math.PI;
                    PathFigure figure = new PathFigure();
                    figure.StartPoint = center;
                    figure.IsClosed = true;
                    figure.Segments.Add(new LineSegment(PointAt(center, radius, angle), true));
                    // The large-arc flag is set only when the slice spans more than half the
                    // circle; otherwise the arc between the same two points would be drawn the
                    // short way round.
                    figure.Segments.Add(new ArcSegment(PointAt(center, radius, end), new Size(radius, radius), 0,
                        end - angle > Math.PI, SweepDirection.Clockwise, true));
                    geometry = new PathGeometry(new PathFigure[] { figure });
                    angle = end;
                }
                Path path = new Path();
                path.Data = geometry;
                path.Fill = new SolidColorBrush(segment.Color);
                path.ToolTip = segment.Name;
                this.Children.Add(path);
            }
        }

        // Angles start at 12 o'clock and run clockwise.
        private static Point PointAt(Point center, double radius, double angle)
        {
            return new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));
        }
    }
}

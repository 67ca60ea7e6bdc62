using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Rain
{
    /// <summary>
    /// Flies bullet comments from right to left across a canvas, one line per comment. A line
    /// takes a new comment once the last one in it has fully entered the canvas.
    /// </summary>
    public class DanmakuManager
    {
        private const double LineHeight = 50;
        private const double FontSize = 36;
        private const double Speed = 200; // pixels per second
        private const double Gap = 40;

        private Canvas canvas;
        private bool autoRemove;
        // The last comment shot into each line, or null when the line is free.
        private List<TextBlock> inLine = new List<TextBlock>();

        /// <summary>
        /// With autoRemove, a comment leaves the canvas once it has flown across it.
        /// </summary>
        public DanmakuManager(Canvas canvas, bool autoRemove)
        {
            this.canvas = canvas;
            this.autoRemove = autoRemove;
        }

        public void Shoot(string text)
        {
            TextBlock tb = new TextBlock();
            tb.Text = text;
            tb.FontSize = FontSize;
            tb.Foreground = Brushes.White;
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double width = this.canvas.ActualWidth;
            double tbWidth = tb.DesiredSize.Width;

            int line = this.FreeLine(width);
            Canvas.SetTop(tb, line * LineHeight);
            Canvas.SetLeft(tb, width);
            this.canvas.Children.Add(tb);
            this.inLine[line] = tb;

            DoubleAnimation da = new DoubleAnimation(width, -tbWidth, new Duration(TimeSpan.FromSeconds((width + tbWidth) / Speed)));
            da.Completed += (s, e) =>
            {
                if (this.inLine.Contains(tb))
                    this.inLine[this.inLine.IndexOf(tb)] = null;
                if (this.autoRemove)
                    this.canvas.Children.Remove(tb);
            };
            tb.BeginAnimation(Canvas.LeftProperty, da);
        }

        /// <summary>
        /// Forgets which comment is in which line; the curtain clears the canvas itself.
        /// </summary>
        public void ClearInLine()
        {
            for (int i = 0; i < this.inLine.Count; i++)
            {
                this.inLine[i] = null;
            }
        }

        /// <summary>
        /// The first line from the top whose last comment is clear of the right edge; when every
        /// line is busy, the line whose last comment has gone furthest.
        /// </summary>
        private int FreeLine(double width)
        {
            int count = Math.Max(1, (int)(this.canvas.ActualHeight / LineHeight));
            while (this.inLine.Count < count)
                this.inLine.Add(null);

            int best = 0;
            double bestRight = double.MaxValue;
            for (int i = 0; i < count; i++)
            {
                TextBlock last = this.inLine[i];
                if (last == null)
                    return i;
                double right = Canvas.GetLeft(last) + last.DesiredSize.Width;
                if (right + Gap < width)
                    return i;
                if (right < bestRight)
                {
                    bestRight = right;
                    best = i;
                }
            }
            return best;
        }
    }
}

/*
 * Lays out every child on top of the others. Each child gets the whole panel size and is shifted
 * by its Canvas.Left and Canvas.Top values, so the children overlap as layers.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Rain
{
    public class FlipViewPanel : Panel
    {
        /// <summary>
        /// Each child is measured with the full available size. On an infinite axis the largest
        /// child wins: with 800×∞ available and child heights of 300 and 500, the panel reports
        /// 800×500.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desired = new Size();
            foreach (UIElement uIElement in InternalChildren)
            {
                if (uIElement != null)
                {
                    uIElement.Measure(availableSize);
                    desired.Width = Math.Max(desired.Width, uIElement.DesiredSize.Width);
                    desired.Height = Math.Max(desired.Height, uIElement.DesiredSize.Height);
                }
            }
            return new Size(double.IsInfinity(availableSize.Width) ? desired.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? desired.Height : availableSize.Height);
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement element in InternalChildren)
            {
                double yPos = Canvas.GetTop(element);
                double xPos = Canvas.GetLeft(element);
                // An unset Canvas offset reads as NaN and falls back to 0.
                xPos = double.IsNaN(xPos) ? 0 : xPos;
                yPos = double.IsNaN(yPos) ? 0 : yPos;
                element.Arrange(new Rect(xPos, yPos, finalSize.Width, finalSize.Height));
            }
            return finalSize;
        }
    }
}

// Stand-in for Silverlight's System.Windows.Media: colours, brushes and the hit test's FindElementsInHostCoordinates.
using System.Collections.Generic;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
        public static Color Orange => Color.FromArgb(255, 255, 165, 0);
        public static Color Brown => Color.FromArgb(255, 165, 42, 42);
        public static Color Green => Color.FromArgb(255, 0, 128, 0);
        public static Color LightGreen => Color.FromArgb(255, 144, 238, 144);
        public static Color Blue => Color.FromArgb(255, 0, 0, 255);
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// Yields only the single topmost hit element and its ancestors up to and including the
        /// subtree, whereas Silverlight returns every hit-testable element under the point,
        /// overlapped siblings included.
        /// </summary>
        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
        {
            for (UIElement element = PluginHost.HitTest(subtree, intersectingPoint); element != null && element != subtree.Parent; element = element.Parent)
            {
                yield return element;
            }
        }
    }
}

// Stand-in for Silverlight's System.Windows.Input: the mouse's event arguments and the cursors.
namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point _point;

        internal MouseEventArgs(Point point)
        {
            _point = point;
        }

        /// <summary>
        /// The offset is only the element's arranged top-left corner, so render transforms play no
        /// part, unlike Silverlight.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return relativeTo == null ? _point : new Point(_point.X - relativeTo.X, _point.Y - relativeTo.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point point) : base(point)
        {
        }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class Cursor
    {
    }

    public static class Cursors
    {
        public static Cursor Arrow { get; } = new Cursor();
    }
}

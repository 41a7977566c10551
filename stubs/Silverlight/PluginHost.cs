// Stand-in for the Silverlight plug-in's own part: it starts an application at a size, lays out its elements and delivers the mouse.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace System.Windows
{
    public static class PluginHost
    {
        private static double _width, _height;
        private static List<UIElement> _mouseOver = new List<UIElement>();
        internal static UIElement Captured;

        public static ChildWindow Dialog { get; internal set; }

        /// <summary>
        /// Only the root visual receives Loaded here, while Silverlight raises Loaded on every
        /// element of the tree.
        /// </summary>
        public static void Start(Application application, double width, double height)
        {
            _width = width;
            _height = height;
            _mouseOver.Clear();
            Captured = null;
            Dialog = null;
            application.OnStartup();
            ((FrameworkElement)application.RootVisual).OnLoaded();
            Layout();
        }

        public static void Exit()
        {
            Application.Current.OnExit();
        }

        public static Point CenterOf(UIElement element)
        {
            Layout();
            return new Point(element.X + element.W / 2, element.Y + element.H / 2);
        }

        public static void MouseDown(Point point)
        {
            Input(point, nameof(UIElement.MouseLeftButtonDown));
        }

        public static void MouseMove(Point point)
        {
            Input(point, nameof(UIElement.MouseMove));
        }

        public static void MouseUp(Point point)
        {
            Input(point, nameof(UIElement.MouseLeftButtonUp));
        }

        /// <summary>
        /// Each event goes to every ancestor of the target with no Handled flag to stop it. Click
        /// fires on any left-button release over a Button, even if the press began elsewhere,
        /// whereas Silverlight's Button needs press and release on it. An exception the application
        /// leaves unhandled is rethrown to the caller here, instead of being reported to the host
        /// page.
        /// </summary>
        private static void Input(Point point, string name)
        {
            try
            {
                Layout();
                var e = new MouseButtonEventArgs(point);
                UIElement hit = HitTest((UIElement)Dialog ?? Application.Current.RootVisual, point);
                List<UIElement> over = Route(hit).ToList();
                _mouseOver.Except(over).ToList().ForEach(element => element.OnMouse(nameof(UIElement.MouseLeave), e));
                over.Except(_mouseOver).ToList().ForEach(element => element.OnMouse(nameof(UIElement.MouseEnter), e));
                _mouseOver = over;
                List<UIElement> route = Route(Captured ?? hit).ToList();
                route.ForEach(element => element.OnMouse(name, e));
                if (name == nameof(UIElement.MouseLeftButtonUp))
                {
                    route.OfType<Button>().FirstOrDefault()?.OnClick();
                }
            }
            catch (Exception ex)
            {
                if (!Application.Current.OnUnhandledException(ex))
                {
                    throw;
                }
            }
        }

        private static IEnumerable<UIElement> Route(UIElement element)
        {
            for (; element != null; element = element.Parent)
            {
                yield return element;
            }
        }

        internal static UIElement HitTest(UIElement element, Point point)
        {
            if (element.Visibility == Visibility.Collapsed)
            {
                return null;
            }
            foreach (UIElement child in element.VisualChildren.Reverse())
            {
                UIElement hit = HitTest(child, point);
                if (hit != null)
                {
                    return hit;
                }
            }
            var background = element switch { Panel p => p.Background, Border b => b.Background, Control c => c.Background, _ => null };
            bool filled = background != null || element is TextBlock || element is Button;
            bool inside = point.X >= element.X && point.X < element.X + element.W && point.Y >= element.Y && point.Y < element.Y + element.H;
            return filled && inside ? element : null;
        }

        private static void Layout()
        {
            var changed = new List<FrameworkElement>();
            Arrange(Application.Current.RootVisual, 0, 0, _width, _height, changed);
            if (Dialog != null)
            {
                Arrange(Dialog, 0, 0, _width, _height, changed);
            }
            changed.ForEach(element => element.OnSizeChanged());
        }

        private static void Arrange(UIElement element, double x, double y, double width, double height, List<FrameworkElement> changed)
        {
            if (element is FrameworkElement framework)
            {
                Thickness margin = framework.Margin;
                x += margin.Left;
                y += margin.Top;
                width = Math.Max(0, width - margin.Left - margin.Right);
                height = Math.Max(0, height - margin.Top - margin.Bottom);
                if (!double.IsNaN(framework.Width))
                {
                    x += (width - framework.Width) / 2;
                    width = framework.Width;
                }
                if (!double.IsNaN(framework.Height))
                {
                    y += (height - framework.Height) / 2;
                    height = framework.Height;
                }
                if (width != element.W || height != element.H)
                {
                    changed.Add(framework);
                }
            }
            element.X = x;
            element.Y = y;
            element.W = width;
            element.H = height;
            if (element is Grid grid)
            {
                double[] columns = Sizes(grid.ColumnDefinitions.Select(d => d.Width), width);
                double[] rows = Sizes(grid.RowDefinitions.Select(d => d.Height), height);
                for (int i = 0; i < grid.ColumnDefinitions.Count; i++)
                {
                    grid.ColumnDefinitions[i].ActualWidth = columns[i];
                }
                for (int i = 0; i < grid.RowDefinitions.Count; i++)
                {
                    grid.RowDefinitions[i].ActualHeight = rows[i];
                }
                foreach (UIElement child in grid.Children)
                {
                    int column = Math.Min(child.Column, columns.Length - 1), row = Math.Min(child.Row, rows.Length - 1);
                    Arrange(child, x + columns.Take(column).Sum(), y + rows.Take(row).Sum(), columns[column], rows[row], changed);
                }
                return;
            }
            double left = 0, top = 0, line = 0;
            foreach (FrameworkElement child in element.VisualChildren)
            {
                // A child with no set Width or Height counts as zero in that direction here, so an
                // unsized Canvas or WrapPanel child gets no area, whereas Silverlight sizes it to
                // its content.
                double outerWidth = Outer(child.Width) + child.Margin.Left + child.Margin.Right;
                double outerHeight = Outer(child.Height) + child.Margin.Top + child.Margin.Bottom;
                if (element is Canvas)
                {
                    Arrange(child, x + child.Left, y + child.Top, outerWidth, outerHeight, changed);
                }
                else if (element is WrapPanel)
                {
                    if (left > 0 && left + outerWidth > width)
                    {
                        left = 0;
                        top += line;
                        line = 0;
                    }
                    Arrange(child, x + left, y + top, outerWidth, outerHeight, changed);
                    left += outerWidth;
                    line = Math.Max(line, outerHeight);
                }
                else
                {
                    Arrange(child, x, y, width, height, changed);
                }
            }
        }

        private static double Outer(double size)
        {
            return double.IsNaN(size) ? 0 : size;
        }

        private static double[] Sizes(IEnumerable<GridLength> lengths, double total)
        {
            List<GridLength> all = lengths.DefaultIfEmpty(new GridLength(1, GridUnitType.Star)).ToList();
            double stars = all.Where(l => l.GridUnitType == GridUnitType.Star).Sum(l => l.Value);
            double rest = Math.Max(0, total - all.Where(l => l.GridUnitType == GridUnitType.Pixel).Sum(l => l.Value));
            return all.Select(l => l.GridUnitType == GridUnitType.Star ? rest * l.Value / stars : l.Value).ToArray();
        }
    }
}

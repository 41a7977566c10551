// Stand-in for Silverlight's System.Windows: the application, the elements' base classes and the visual states.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    /// <summary>
    /// There is no Auto member, unlike Silverlight's GridUnitType, which has Auto, Pixel and Star
    /// in that order, so the numeric values differ as well.
    /// </summary>
    public enum GridUnitType { Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class SizeChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class UIElement
    {
        internal double X, Y, W, H, Left, Top;
        internal int Row, Column;

        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public UIElement Parent { get; internal set; }
        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();
        public event MouseEventHandler MouseEnter, MouseLeave, MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown, MouseLeftButtonUp;

        /// <summary>
        /// Always returns true and takes capture from whichever element holds it, whereas
        /// Silverlight's CaptureMouse returns false when another element holds capture or the left
        /// button is not down. No LostMouseCapture event exists here.
        /// </summary>
        public bool CaptureMouse()
        {
            PluginHost.Captured = this;
            return true;
        }

        public void ReleaseMouseCapture()
        {
            if (PluginHost.Captured == this)
            {
                PluginHost.Captured = null;
            }
        }

        internal void OnMouse(string name, MouseButtonEventArgs e)
        {
            switch (name)
            {
                case nameof(MouseEnter): MouseEnter?.Invoke(this, e); break;
                case nameof(MouseLeave): MouseLeave?.Invoke(this, e); break;
                case nameof(MouseMove): MouseMove?.Invoke(this, e); break;
                case nameof(MouseLeftButtonDown): MouseLeftButtonDown?.Invoke(this, e); break;
                default: MouseLeftButtonUp?.Invoke(this, e); break;
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> Names;
        internal readonly List<VisualStateGroup> Groups = new List<VisualStateGroup>();

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public double ActualWidth => W;
        public double ActualHeight => H;
        public Cursor Cursor { get; set; }
        public List<object> Resources { get; } = new List<object>();
        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Only the component that Xaml.Load built has a name table, so on any other element this
        /// returns null; in Silverlight an element inside that loaded tree finds the same names.
        /// </summary>
        public object FindName(string name)
        {
            return Names != null && Names.TryGetValue(name, out object found) ? found : null;
        }

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal void OnSizeChanged()
        {
            SizeChanged?.Invoke(this, new SizeChangedEventArgs());
        }
    }

    public class VisualStateGroup
    {
        internal VisualState Current;

        public List<VisualState> States { get; } = new List<VisualState>();
    }

    public class VisualState
    {
        public string Name { get; set; }
        public Storyboard Storyboard { get; set; }
    }

    public static class VisualStateManager
    {
        public static List<VisualStateGroup> GetVisualStateGroups(FrameworkElement obj)
        {
            return obj.Groups;
        }

        /// <summary>
        /// useTransitions is ignored: there are no visual transitions here, and the new state's
        /// storyboard jumps straight to its final values.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            var root = (control as ContentControl)?.Content as FrameworkElement ?? control;
            foreach (VisualStateGroup group in root.Groups)
            {
                VisualState state = group.States.FirstOrDefault(s => s.Name == stateName);
                if (state != null)
                {
                    group.Current?.Storyboard?.Stop();
                    group.Current = state;
                    state.Storyboard?.Begin();
                    return true;
                }
            }
            return false;
        }
    }
}

// Stand-in for Silverlight's System.Windows.Controls, with the SDK's ChildWindow and the Toolkit's WrapPanel.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement _owner;

        internal UIElementCollection(UIElement owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adding an element that already has a parent just sets its parent to this owner and
        /// leaves it in its old collection, whereas Silverlight throws when an element is already
        /// the child of another element.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> VisualChildren => Children;
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
        public double ActualHeight { get; internal set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
        public double ActualWidth { get; internal set; }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static int GetRow(UIElement element)
        {
            return element.Row;
        }

        public static void SetRow(UIElement element, int value)
        {
            element.Row = value;
        }

        public static int GetColumn(UIElement element)
        {
            return element.Column;
        }

        public static void SetColumn(UIElement element, int value)
        {
            element.Column = value;
        }
    }

    public class Canvas : Panel
    {
        public static double GetLeft(UIElement element)
        {
            return element.Left;
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.Left = length;
        }

        public static double GetTop(UIElement element)
        {
            return element.Top;
        }

        public static void SetTop(UIElement element, double length)
        {
            element.Top = length;
        }
    }

    public class WrapPanel : Panel
    {
    }

    public class Border : FrameworkElement
    {
        private UIElement _child;

        public Brush Background { get; set; }

        public UIElement Child
        {
            get { return _child; }
            set { _child = Adopt(this, _child, value); }
        }

        internal override IEnumerable<UIElement> VisualChildren => _child == null ? new UIElement[0] : new[] { _child };

        internal static T Adopt<T>(UIElement parent, object old, T value)
        {
            if (old is UIElement oldElement)
            {
                oldElement.Parent = null;
            }
            if (value is UIElement element)
            {
                element.Parent = parent;
            }
            return value;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            set { _content = Border.Adopt(this, _content, value); }
        }

        internal override IEnumerable<UIElement> VisualChildren => _content is UIElement element ? new[] { element } : new UIElement[0];
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ChildWindow : ContentControl
    {
        private bool? _dialogResult;

        public object Title { get; set; }
        public event EventHandler Closed;

        public bool? DialogResult
        {
            get { return _dialogResult; }
            // Any set value closes this window only if PluginHost holds it as the dialog, and
            // Closed is raised at once with no Closing event; Silverlight's ChildWindow raises
            // Closing first and Closed after its closing animation.
            set
            {
                _dialogResult = value;
                if (PluginHost.Dialog == this)
                {
                    PluginHost.Dialog = null;
                    Closed?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Show()
        {
            PluginHost.Dialog = this;
        }
    }
}

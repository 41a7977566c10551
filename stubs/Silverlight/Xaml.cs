// Stand-in for Silverlight's view loading: builds the elements of an embedded .xaml onto its component.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] ContentProperties = { "Children", "Content", "Child", "KeyFrames", "States", "Storyboard" };

        public static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            var names = new Dictionary<string, object>();
            var timelines = new List<Timeline>();
            // The manifest resource is looked up by the text after the last '/' alone, so any
            // assembly or folder part of the locator is ignored, whereas Silverlight resolves the
            // full component path.
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.LastIndexOf('/') + 1)))
            {
                Build(XElement.Load(stream), component, component, names, timelines);
            }
            timelines.ForEach(t => t.Target = names[t.TargetName]);
            if (component is FrameworkElement element)
            {
                element.Names = names;
            }
        }

        internal static Type Find(string name, Assembly other)
        {
            return typeof(Xaml).Assembly.GetExportedTypes().Concat(other?.GetExportedTypes() ?? Type.EmptyTypes).First(t => t.Name == name);
        }

        private static object Build(XElement element, object target, object component, Dictionary<string, object> names, List<Timeline> timelines)
        {
            target ??= Activator.CreateInstance(Find(element.Name.LocalName, component.GetType().Assembly));
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                string[] owner = name.Split('.');
                EventInfo handler = type.GetEvent(name);
                if (attribute.Name.Namespace == XamlNamespace)
                {
                    if (name == "Name")
                    {
                        names[attribute.Value] = target;
                        type.GetProperty("Name")?.SetValue(target, attribute.Value);
                    }
                }
                else if (owner.Length == 2)
                {
                    MethodInfo setter = Find(owner[0], null).GetMethod("Set" + owner[1]);
                    setter.Invoke(null, new[] { target, Parse(attribute.Value, setter.GetParameters()[1].ParameterType) });
                }
                else if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                else
                {
                    PropertyInfo property = type.GetProperty(name);
                    property.SetValue(target, Parse(attribute.Value, property.PropertyType));
                }
            }
            if (target is Timeline timeline && timeline.TargetName != null)
            {
                timelines.Add(timeline);
            }
            foreach (XElement child in element.Elements())
            {
                string[] owner = child.Name.LocalName.Split('.');
                if (owner.Length == 1)
                {
                    // The content property is the first name in ContentProperties that the type
                    // has, not the one its ContentPropertyAttribute names as in Silverlight.
                    PropertyInfo content = ContentProperties.Select(type.GetProperty).First(p => p != null);
                    Add(target, content, Build(child, null, component, names, timelines));
                    continue;
                }
                PropertyInfo property = type.GetProperty(owner[1]);
                var attached = property == null ? (IList)Find(owner[0], null).GetMethod("Get" + owner[1]).Invoke(null, new[] { target }) : null;
                foreach (XElement item in child.Elements())
                {
                    object value = Build(item, null, component, names, timelines);
                    if (attached != null)
                    {
                        attached.Add(value);
                    }
                    else
                    {
                        Add(target, property, value);
                    }
                }
            }
            return target;
        }

        private static void Add(object target, PropertyInfo property, object value)
        {
            if (property.GetValue(target) is IList list)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        private static object Parse(string text, Type type)
        {
            // A part that is not a number becomes 1, so "*" gives one star and "Auto" gives a
            // length of one pixel, which Silverlight reads as Auto.
            double[] numbers = text.Split(',').Select(n => double.TryParse(n.TrimEnd('*'), NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : 1).ToArray();
            if (type == typeof(Thickness))
            {
                return numbers.Length == 1 ? new Thickness(numbers[0]) : new Thickness(numbers[0], numbers[1], numbers[2], numbers[3]);
            }
            if (type == typeof(GridLength))
            {
                return new GridLength(numbers[0], text.EndsWith("*") ? GridUnitType.Star : GridUnitType.Pixel);
            }
            if (type == typeof(Color))
            {
                // Only colour names that Colors defines can be read here; Silverlight's XAML also
                // accepts hex forms such as #AARRGGBB.
                return typeof(Colors).GetProperty(text).GetValue(null);
            }
            if (type == typeof(Brush))
            {
                return new SolidColorBrush((Color)Parse(text, typeof(Color)));
            }
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

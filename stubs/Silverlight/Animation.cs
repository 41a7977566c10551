// Stand-in for Silverlight's System.Windows.Media.Animation: with no timing, Begin sets each animation's final value and completes.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline
    {
        internal string TargetName, TargetProperty;
        internal object Target;

        internal abstract object Final { get; }

        internal object Value
        {
            get { return Access("Get", null); }
            set { Access("Set", value); }
        }

        private object Access(string verb, object value)
        {
            string[] path = TargetProperty.Trim('(', ')').Split('.');
            if (path.Length == 2)
            {
                object[] arguments = verb == "Get" ? new[] { Target } : new[] { Target, value };
                return Xaml.Find(path[0], null).GetMethod(verb + path[1]).Invoke(null, arguments);
            }
            var property = Target.GetType().GetProperty(path[0]);
            if (verb == "Get")
            {
                return property.GetValue(Target);
            }
            property.SetValue(Target, value);
            return null;
        }
    }

    public sealed class Storyboard
    {
        private List<KeyValuePair<Timeline, object>> _baseValues;

        public List<Timeline> Children { get; } = new List<Timeline>();
        public event EventHandler Completed;

        public static void SetTargetName(Timeline element, string name)
        {
            element.TargetName = name;
        }

        public static void SetTargetProperty(Timeline element, string path)
        {
            element.TargetProperty = path;
        }

        /// <summary>
        /// Begin does no timing: every child takes its final value at once and Completed is raised
        /// before Begin returns, whereas Silverlight animates over each timeline's Duration and
        /// raises Completed later.
        /// </summary>
        public void Begin()
        {
            _baseValues ??= Children.Select(t => new KeyValuePair<Timeline, object>(t, t.Value)).ToList();
            Children.ForEach(t => t.Value = t.Final);
            Completed?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            _baseValues?.ForEach(b => b.Key.Value = b.Value);
            _baseValues = null;
        }
    }

    public class DoubleAnimation : Timeline
    {
        public double To { get; set; }
        internal override object Final => To;
    }

    public class ColorAnimation : Timeline
    {
        public Color To { get; set; }
        internal override object Final => To;
    }

    public class EasingDoubleKeyFrame
    {
        public double Value { get; set; }
    }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public List<EasingDoubleKeyFrame> KeyFrames { get; } = new List<EasingDoubleKeyFrame>();
        internal override object Final => KeyFrames.Last().Value;
    }
}

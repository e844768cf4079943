// Stands in for Silverlight's System.Windows.Media.Animation.Storyboard: Begin animates the targets' double properties by the UI
// dispatcher's clock (as the device pumps) and raises Completed at the end.
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.Windows.Threading;

namespace System.Windows.Media.Animation
{
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        #region Fields
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);
        internal FrameworkElement m_Scope;
        private readonly List<Track> m_Tracks = new List<Track>();
        private TimeSpan m_Start;
        private TimeSpan? m_PausedAt;
        private ClockState m_State = ClockState.Stopped;
        private bool m_Running;
        #endregion

        private class Track
        {
            public Timeline Animation;
            public object Target;
            public PropertyInfo Property;
            public double BaseValue;
        }

        #region Properties
        public TimelineCollection Children { get; } = new TimelineCollection();
        #endregion

        #region Methods
        internal override TimeSpan NaturalDuration()
        {
            TimeSpan max = TimeSpan.Zero;
            foreach (Timeline t in Children)
            {
                TimeSpan? d = t.TotalDuration();
                if (d.HasValue && d.Value > max)
                    max = d.Value;
            }
            return max;
        }

        public void Begin()
        {
            StopTracks(false);
            foreach (Timeline child in Children)
            {
                string name = (string)(child.GetValue(TargetNameProperty) ?? GetValue(TargetNameProperty));
                // Targets resolve only by name through m_Scope, so objects given through
                // Silverlight's Storyboard.SetTarget are not supported here.
                object target = name != null && m_Scope != null ? m_Scope.FindName(name) : null;
                PropertyPath path = (PropertyPath)(child.GetValue(TargetPropertyProperty) ?? GetValue(TargetPropertyProperty));
                PropertyInfo property = null;
                if (target != null && path != null)
                {
                    MatchCollection parts = Regex.Matches(path.Path, @"\(([^)]*)\)|[^.()]+");
                    for (int i = 0; i < parts.Count && target != null; i++)
                    {
                        string part = parts[i].Groups[1].Success ? parts[i].Groups[1].Value : parts[i].Value;
                        // Each segment is looked up as a reflected CLR property after its last
                        // dot, so a path like (Canvas.Left) needs a Left property on the target,
                        // unlike Silverlight, which resolves the attached property.
                        property = target.GetType().GetProperty(part.Substring(part.LastIndexOf('.') + 1));
                        if (property != null && i < parts.Count - 1)
                            target = property.GetValue(target);
                    }
                }
                if (target == null || property == null || property.PropertyType != typeof(double))
                    throw new InvalidOperationException("Cannot resolve TargetName/TargetProperty of a storyboard animation.");
                m_Tracks.Add(new Track { Animation = child, Target = target, Property = property, BaseValue = (double)property.GetValue(target) });
            }
            m_Start = Dispatcher.Current.Now;
            m_PausedAt = null;
            m_State = ClockState.Active;
            if (!m_Running)
            {
                m_Running = true;
                Dispatcher.Current.Tick += OnTick;
            }
            OnTick(m_Start);
        }

        public void Stop()
        {
            StopTracks(true);
            m_State = ClockState.Stopped;
        }

        private void StopTracks(bool restore)
        {
            if (m_Running)
            {
                m_Running = false;
                Dispatcher.Current.Tick -= OnTick;
            }
            if (restore || m_State == ClockState.Stopped)
            {
                foreach (Track t in m_Tracks)
                    t.Property.SetValue(t.Target, t.BaseValue);
            }
            m_Tracks.Clear();
        }

        public void Pause()
        {
            // Only Begin clears the pause here, because this stub has no Resume method, unlike
            // Silverlight.
            if (m_State == ClockState.Active && !m_PausedAt.HasValue)
                m_PausedAt = Dispatcher.Current.Now;
        }

        public void Seek(TimeSpan offset)
        {
            m_Start = (m_PausedAt ?? Dispatcher.Current.Now) - offset;
            if (m_Running)
                OnTick(Dispatcher.Current.Now);
        }

        public ClockState GetCurrentState()
        {
            return m_State;
        }

        private void OnTick(TimeSpan now)
        {
            if (m_PausedAt.HasValue)
                return;
            TimeSpan elapsed = now - m_Start;
            foreach (Track t in m_Tracks)
            {
                double local = t.Animation.LocalTime(elapsed);
                t.Property.SetValue(t.Target, ((IDoubleAnimation)t.Animation).ValueAt(local, t.BaseValue));
            }
            TimeSpan? total = TotalDuration();
            if (total.HasValue && elapsed >= total.Value)
            {
                m_Running = false;
                Dispatcher.Current.Tick -= OnTick;
                // The end state here is always Filling with the final values kept, while
                // Silverlight with FillBehavior Stop reverts the values and reports Stopped.
                m_State = ClockState.Filling;
                foreach (Timeline child in Children)
                    child.RaiseCompleted();
                RaiseCompleted();
            }
        }
        #endregion
    }
}

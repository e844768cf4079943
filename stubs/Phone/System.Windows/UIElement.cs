// Stands in for Silverlight's System.Windows.UIElement: visibility, transforms and the touch/focus/key events (raised by the device, bubbling to parents).
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public class UIElement : DependencyObject
    {
        #region Fields
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));
        internal DependencyObject m_Parent;
        private static readonly UIElement[] s_NoChildren = new UIElement[0];
        #endregion

        #region Properties
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public bool IsHitTestVisible { get; set; } = true;
        #endregion

        #region Events
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event KeyEventHandler KeyUp;
        #endregion

        #region Methods
        /// <summary>
        /// Empty here, unlike Silverlight, where UpdateLayout runs a measure and arrange pass, so
        /// no sizes or positions change through it.
        /// </summary>
        public void UpdateLayout()
        {
        }

        internal virtual IEnumerable<UIElement> GetVisualChildren()
        {
            return s_NoChildren;
        }

        /// <summary>
        /// Unlike Silverlight, which throws when a child already has another parent, this simply
        /// points the child at its new parent.
        /// </summary>
        internal void AttachChild(UIElement child)
        {
            if (child != null)
            {
                child.m_Parent = this;
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null)
                    fe.OnAttached();
            }
        }

        internal void DetachChild(UIElement child)
        {
            if (child != null && child.m_Parent == this)
                child.m_Parent = null;
        }

        private delegate void Raiser(UIElement element);

        private void Bubble(Raiser raise, Func<bool> handled)
        {
            for (UIElement e = this; e != null && !handled(); e = e.m_Parent as UIElement)
                raise(e);
        }

        public void RaiseTap()
        {
            GestureEventArgs args = new GestureEventArgs { OriginalSource = this };
            Bubble(e => { if (e.Tap != null) e.Tap(e, args); }, () => args.Handled);
        }

        public void RaiseDoubleTap()
        {
            GestureEventArgs args = new GestureEventArgs { OriginalSource = this };
            Bubble(e => { if (e.DoubleTap != null) e.DoubleTap(e, args); }, () => args.Handled);
        }

        public void RaiseHold()
        {
            GestureEventArgs args = new GestureEventArgs { OriginalSource = this };
            Bubble(e => { if (e.Hold != null) e.Hold(e, args); }, () => args.Handled);
        }

        /// <summary>
        /// A real manipulation sends many delta events with running totals and final velocities;
        /// this sends one delta with the whole translation, and its completed event carries only
        /// OriginalSource.
        /// </summary>
        public void RaiseManipulation(Point translation)
        {
            ManipulationStartedEventArgs started = new ManipulationStartedEventArgs { OriginalSource = this };
            Bubble(e => { if (e.ManipulationStarted != null) e.ManipulationStarted(e, started); }, () => started.Handled);
            ManipulationDeltaEventArgs delta = new ManipulationDeltaEventArgs { OriginalSource = this, DeltaManipulation = new ManipulationDelta { Translation = translation, Scale = new Point(1, 1) } };
            Bubble(e => { if (e.ManipulationDelta != null) e.ManipulationDelta(e, delta); }, () => delta.Handled);
            ManipulationCompletedEventArgs completed = new ManipulationCompletedEventArgs { OriginalSource = this };
            Bubble(e => { if (e.ManipulationCompleted != null) e.ManipulationCompleted(e, completed); }, () => completed.Handled);
        }

        /// <summary>
        /// Only KeyUp is raised, unlike a real key press in Silverlight, which raises KeyDown and
        /// then KeyUp.
        /// </summary>
        public void RaiseKey(Key key)
        {
            KeyEventArgs up = new KeyEventArgs(key) { OriginalSource = this };
            Bubble(e => { if (e.KeyUp != null) e.KeyUp(e, up); }, () => up.Handled);
        }

        internal void RaiseGotFocus()
        {
            RoutedEventArgs args = new RoutedEventArgs { OriginalSource = this };
            Bubble(e => { if (e.GotFocus != null) e.GotFocus(e, args); }, () => false);
        }

        internal void RaiseLostFocus()
        {
            RoutedEventArgs args = new RoutedEventArgs { OriginalSource = this };
            Bubble(e => { if (e.LostFocus != null) e.LostFocus(e, args); }, () => false);
        }
        #endregion
    }
}

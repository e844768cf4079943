// Stands in for Silverlight's System.Windows.Controls.Primitives.RangeBase: Maximum/Value with ValueChanged.
namespace System.Windows.Controls.Primitives
{
    public class RangeBase : Control
    {
        #region Fields
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(RangeBase), new PropertyMetadata(0.0, OnValueChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(RangeBase), new PropertyMetadata(1.0));
        #endregion

        #region Properties
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            // Value is stored as given. Unlike Silverlight's RangeBase, nothing keeps it between 0
            // and Maximum, and lowering Maximum does not pull Value back.
            set { SetValue(ValueProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        #endregion

        #region Events
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
        #endregion

        #region Methods
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeBase r = (RangeBase)d;
            if (r.ValueChanged != null)
            {
                r.ValueChanged(r, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue) { OriginalSource = r });
            }
        }
        #endregion
    }
}

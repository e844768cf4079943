// Stands in for Silverlight's System.Windows.Controls.Grid: row/column definitions and the attached Row/Column/RowSpan/ColumnSpan.
namespace System.Windows.Controls
{
    public class Grid : Panel
    {
        #region Fields
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        /// <summary>
        /// Silverlight's Grid also registers ColumnSpan; this stub registers only Row, Column and
        /// RowSpan.
        /// </summary>
        public static readonly DependencyProperty RowSpanProperty = DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));
        private readonly RowDefinitionCollection m_Rows = new RowDefinitionCollection();
        private readonly ColumnDefinitionCollection m_Columns = new ColumnDefinitionCollection();
        #endregion

        #region Properties
        public RowDefinitionCollection RowDefinitions
        {
            get { return m_Rows; }
        }

        public ColumnDefinitionCollection ColumnDefinitions
        {
            get { return m_Columns; }
        }
        #endregion

        #region Methods
        public static int GetRow(FrameworkElement element)
        {
            return (int)element.GetValue(RowProperty);
        }

        public static void SetRow(FrameworkElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        public static int GetColumn(FrameworkElement element)
        {
            return (int)element.GetValue(ColumnProperty);
        }

        public static void SetColumn(FrameworkElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }

        public static int GetRowSpan(FrameworkElement element)
        {
            return (int)element.GetValue(RowSpanProperty);
        }

        public static void SetRowSpan(FrameworkElement element, int value)
        {
            element.SetValue(RowSpanProperty, value);
        }
        #endregion
    }
}

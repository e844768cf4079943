// Stands in for Silverlight's System.Windows.Controls.Orientation. A struct, not an enum: a page's Orientation property has this
// type (converted from PageOrientation), so that inside pages both `Orientation.Vertical` and `Orientation == PageOrientation.X` compile.
using Microsoft.Phone.Controls;

namespace System.Windows.Controls
{
    public struct Orientation
    {
        #region Fields
        public static readonly Orientation Vertical = new Orientation(0);
        public static readonly Orientation Horizontal = new Orientation(1);
        private readonly int m_Value;
        #endregion

        private Orientation(int value)
        {
            m_Value = value;
        }

        #region Methods
        public static implicit operator Orientation(PageOrientation orientation)
        {
            return new Orientation(100 + (int)orientation);
        }

        public static bool operator ==(Orientation a, Orientation b)
        {
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(Orientation a, Orientation b)
        {
            return a.m_Value != b.m_Value;
        }

        public override bool Equals(object obj)
        {
            return obj is Orientation && ((Orientation)obj).m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value;
        }

        public override string ToString()
        {
            return m_Value == 0 ? "Vertical" : m_Value == 1 ? "Horizontal" : ((PageOrientation)(m_Value - 100)).ToString();
        }
        #endregion
    }
}

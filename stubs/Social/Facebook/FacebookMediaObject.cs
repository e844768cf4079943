// Stands in for the Facebook C# SDK's FacebookMediaObject: a file posted to the Graph API.
namespace Facebook
{
    public class FacebookMediaObject
    {
        #region Fields
        private byte[] m_Value;
        #endregion

        #region Properties
        public string ContentType { get; set; }
        public string FileName { get; set; }
        #endregion

        #region Methods
        public FacebookMediaObject SetValue(byte[] value)
        {
            m_Value = value;
            return this;
        }

        internal byte[] GetValue()
        {
            return m_Value;
        }
        #endregion
    }
}

using System.Text;

namespace QuickTransferLibV2.PingYin
{
    /// <summary>
    /// Pinyin initials of Chinese characters, from the GB2312 order of the common characters
    /// (level 1, sorted by pinyin). Other characters are left out, so "张三abc" gives "ZS" and
    /// text without such characters gives "".
    /// </summary>
    public static class ChinesePingYin
    {
        private static readonly int[] m_AreaCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string INITIALS = "ABCDEFGHJKLMNOPQRSTWXYZ";
        private static readonly Encoding m_GB2312;

        static ChinesePingYin()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            m_GB2312 = Encoding.GetEncoding(936);
        }

        public static string GetPinYin(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (char ch in text ?? string.Empty)
            {
                byte[] bytes = m_GB2312.GetBytes(ch.ToString());
                if (bytes.Length != 2)
                {
                    continue;
                }
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < INITIALS.Length; i++)
                {
                    if (code >= m_AreaCodes[i] && code < m_AreaCodes[i + 1])
                    {
                        result.Append(INITIALS[i]);
                        break;
                    }
                }
            }
            return result.ToString();
        }
    }
}

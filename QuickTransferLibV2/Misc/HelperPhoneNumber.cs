/*
 * Normalizes phone numbers so that different spellings of one number compare equal.
 * FormatPhoneNumber rewrites a leading '+' as "00", strips characters via
 * RegexFormat.RemoveUnNumberChars and drops the China prefix. RemoveLocationNumber then strips
 * other known country prefixes, and IsSamePhoneNumber compares two numbers after both steps.
 */
using System.Linq;
using LanguagePackage;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// Phone numbers in one form: digits only, a leading '+' written "00", and China's own
    /// numbers without their "0086"; e.g. "+86 138-0013-8000" gives "13800138000" and
    /// "+44 7700 900123" gives "00447700900123".
    /// </summary>
    public static class HelperPhoneNumber
    {
        private static readonly string[] m_LocationCodes = new string[]
        {
            Language.LOCATION_TAIWAN_CODE, Language.LOCATION_HONGKONG_CODE, Language.LOCATION_MACAO_CODE,
            Language.LOCATION_CHINA_CODE, Language.LOCATION_JAPAN_CODE, Language.LOCATION_KOREA_CODE,
            Language.LOCATION_ENGLAND_CODE, Language.LOCATION_USA_CODE
        };

        public static string FormatPhoneNumber(string phoneNumber)
        {
            string strNumber = (phoneNumber ?? string.Empty).Trim();
            if (strNumber.StartsWith("+"))
            {
                // Rewriting the '+' before RemoveUnNumberChars runs keeps the international marker
                // as digits.
                strNumber = "00" + strNumber.Substring(1);
            }
            strNumber = RegexFormat.RemoveUnNumberChars(strNumber);
            if (strNumber.StartsWith("00" + Language.LOCATION_CHINA_CODE))
            {
                strNumber = strNumber.Substring(2 + Language.LOCATION_CHINA_CODE.Length);
            }
            return strNumber;
        }

        /// <summary>
        /// Drops a known country code written "00code", "+code", or "86" before an 11-digit Chinese number.
        /// </summary>
        public static string RemoveLocationNumber(string phoneNumber)
        {
            string strNumber = (phoneNumber ?? string.Empty).Trim();
            if (strNumber.StartsWith("+"))
            {
                strNumber = "00" + strNumber.Substring(1);
            }
            if (strNumber.StartsWith("00"))
            {
                // The first code, in m_LocationCodes order, that the digits after "00" start with
                // is dropped, so that order decides when one code begins another. An unknown code
                // leaves the "00" form whole.
                string code = m_LocationCodes.FirstOrDefault(v => strNumber.Substring(2).StartsWith(v));
                return code == null ? strNumber : strNumber.Substring(2 + code.Length);
            }
            // Without "00", only a 13-character number starting with the China code followed by 1
            // loses its prefix; other numbers come back trimmed.
            if (strNumber.Length == 13 && strNumber.StartsWith(Language.LOCATION_CHINA_CODE + "1"))
            {
                return strNumber.Substring(Language.LOCATION_CHINA_CODE.Length);
            }
            return strNumber;
        }

        internal static bool IsSamePhoneNumber(string first, string second)
        {
            // Both sides go through the same two steps, so the "+code" and "00code" forms of a
            // listed country code compare equal to the bare number.
            return RemoveLocationNumber(FormatPhoneNumber(first)) == RemoveLocationNumber(FormatPhoneNumber(second));
        }
    }
}

using System.IO;
using System.Text.RegularExpressions;
using QuickTransferLibV2.Configs;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// Input checks. Phone numbers may hold spaces, '-' and brackets.
    /// </summary>
    public static class RegexFormat
    {
        private static readonly Regex m_ChineseMobile = new Regex(@"^((\+|00)86)?1[3-9]\d{9}$");
        private static readonly Regex m_ForeignNumber = new Regex(@"^(\+|00)(?!86)[1-9]\d{10,12}$");
        private static readonly Regex m_AnyNumber = new Regex(@"^(\+|00)?[1-9]\d{6,14}$");
        private static readonly Regex m_ChineseTelephone = new Regex(@"^(1[3-9]\d{9}|0\d{2,3}-?\d{7,8})$");
        private static readonly Regex m_Password = new Regex(@"^[\x21-\x7E]{6,16}$");

        /// <summary>
        /// A picture file (.jpg, .jpeg, .png, .gif, .bmp) that exists in the isolated store.
        /// </summary>
        public static bool IsVaildImagePath(this string path)
        {
            if (!IsVaildString(path))
            {
                return false;
            }
            string strExt = Path.GetExtension(path).ToLowerInvariant();
            return (strExt == ".jpg" || strExt == ".jpeg" || strExt == ".png" || strExt == ".gif" || strExt == ".bmp")
                && GlobalConfigInstance.m_IsolatedStorage.FileExists(path);
        }

        /// <summary>
        /// Not blank and longer than minLength once trimmed.
        /// </summary>
        public static bool IsVaildString(string str, int minLength = 0)
        {
            return !string.IsNullOrWhiteSpace(str) && str.Trim().Length > minLength;
        }

        /// <summary>
        /// A complete number: a Chinese mobile (11 digits, "+86"/"0086" allowed before it) or a
        /// foreign one written "+code..."/"00code..." (11 to 13 digits). With bWithLocation any
        /// 7 to 15 digit number, with or without a leading "+"/"00", passes too.
        /// </summary>
        public static bool IsPhoneNumber(string phoneNumber, bool bWithLocation = false)
        {
            string strNumber = Regex.Replace(phoneNumber ?? string.Empty, @"[\s\-\(\)]", "");
            return m_ChineseMobile.IsMatch(strNumber) || m_ForeignNumber.IsMatch(strNumber)
                || (bWithLocation && m_AnyNumber.IsMatch(strNumber));
        }

        /// <summary>
        /// A Chinese mobile number or a landline with its area code ("010-12345678").
        /// </summary>
        public static bool IsChineseTelephone(string phoneNumber)
        {
            return m_ChineseTelephone.IsMatch((phoneNumber ?? string.Empty).Trim());
        }

        /// <summary>
        /// 6 to 16 visible ASCII characters, no spaces.
        /// </summary>
        public static bool IsVauledPassword(string password)
        {
            return m_Password.IsMatch(password ?? string.Empty);
        }

        public static bool IsVerifyCode(string verifyCode)
        {
            return Regex.IsMatch(verifyCode ?? string.Empty, @"^\d+$")
                && verifyCode.Length == GlobalConfigInstance.AdminConfigViewModel.AllAdminConfigInfo.VerifyCodeLength;
        }

        public static string RemoveUnNumberChars(string str)
        {
            return Regex.Replace(str ?? string.Empty, @"\D", "");
        }
    }
}

using System.Globalization;
using System.Net;

namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// Session values set at logon. The language follows the phone's UI culture (LANG): Chinese or English.
    /// </summary>
    public static class VariableParam
    {
        public static string m_CertigierID = string.Empty;
        public static LanguageLocation m_LocationLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? LanguageLocation.ChineseSimplified : LanguageLocation.English;
        public static string m_LogonUser = string.Empty;
        public static IPEndPoint m_LongLinkServer;
    }
}

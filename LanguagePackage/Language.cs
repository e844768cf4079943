/*
 * Holds every user-facing English text as a public const string, grouped by screen or topic into
 * regions, with no logic. Because the values are const, other assemblies take them in when they
 * are built, so a changed text needs the assemblies that use it rebuilt. A text with {0} needs
 * string.Format with at least one argument. Without one, string.Format throws a FormatException;
 * extra arguments are ignored.
 */
namespace LanguagePackage
{
    /// <summary>
    /// The application's string table (English texts). Keys holding {0} are format strings.
    /// </summary>
    public static class Language
    {
        #region Application bar
        /// <summary>
        /// Lower-case labels for application bar buttons and menu items. Keys and texts need not
        /// match: APPBAR_MENU_EDIT holds "select".
        /// </summary>
        public const string APPBAR_BUT_COMMIT = "commit";
        public const string APPBAR_BUT_NEXT = "next";
        public const string APPBAR_BUT_SEARCH = "search";
        public const string APPBAR_MENU_CLEAN = "clear all";
        public const string APPBAR_MENU_DELETE = "delete";
        public const string APPBAR_MENU_EDIT = "select";
        public const string APPBAR_MENU_MORE = "more";
        public const string MAIN_WND_APPBAR_SETTING = "settings";
        #endregion

        #region Club
        public const string CLUBIMG_MSG_SAVE_FAILED = "The picture could not be saved.";
        public const string CLUBIMG_MSG_SAVE_SUCCESS = "The picture was saved to your phone.";
        public const string CLUBIMG_MSG_SET_ENJOY_FAILED = "Your like could not be recorded.";
        /// <summary>
        /// Each of these takes one value: string.Format(CLUBIMG_WND_VIEW, 42) gives "Views: 42".
        /// </summary>
        public const string CLUBIMG_WND_ENJOY = "Likes: {0}";
        public const string CLUBIMG_WND_FROM_NUMBER = "From: {0}";
        public const string CLUBIMG_WND_ID = "ID: {0}";
        public const string CLUBIMG_WND_RESEND = "Resent: {0}";
        public const string CLUBIMG_WND_VIEW = "Views: {0}";
        public const string CLUB_MSG_DOWNLOAD_IMAGE_FAILED = "The picture could not be downloaded.";
        public const string CLUB_MSG_LOAD_IMAGE_FAILED = "The picture could not be loaded.";
        /// <summary>
        /// CLUB_MSG_LOGINFIRST, INFO_TIP_MSG_LOGONFIRST and INFO_TIP_MSG_LOGONVIEW are separate
        /// texts, so rewording one leaves the others unchanged.
        /// </summary>
        public const string CLUB_MSG_LOGINFIRST = "Please log on first.";
        public const string CLUB_MSG_NET_ERROR = "The club could not be reached. Please check your network.";
        public const string SEARCH_WND_NO_IMAGE = "No pictures found.";
        #endregion

        #region Errors and tips
        public const string ERR_TIPMSG_BADVERIFYCODE = "The verification code is wrong.";
        public const string ERR_TIPMSG_MOREVERIFYCODE = "Too many requests. Please try again later.";
        public const string ERR_TIPMSG_PROTOCOLFAULT = "The server returned an error. Please try again.";
        public const string ERR_TIPMSG_RESENDVIRIFYCODE = "The verification code could not be sent again.";
        public const string ERR_TIP_MSG_PASSWORDERROR = "The password is wrong.";
        public const string FEEDBACK_WND_TIP_OK = "Thank you for your feedback.";
        /// <summary>
        /// Unlike its neighbours, this value is a page address rather than a sentence.
        /// </summary>
        public const string HELP_WND_CONTENT_URL = "http://www.quicktransfer.example/help.html";
        public const string INFO_TIP_MSG_CERTIGIERERROR = "Your session has expired. Please log on again.";
        public const string INFO_TIP_MSG_CLEANMSG = "Delete all messages of this conversation?";
        public const string INFO_TIP_MSG_DELETEMSG = "Delete the selected messages?";
        public const string INFO_TIP_MSG_EXITLOGON = "Log out now?";
        public const string INFO_TIP_MSG_GETPASSWORD = "Your password has been sent to your phone by SMS.";
        public const string INFO_TIP_MSG_LOGONFIRST = "Please log on before sending pictures.";
        public const string INFO_TIP_MSG_LOGONVIEW = "Please log on to see your messages.";
        public const string INFO_TIP_MSG_NOREGISTER = "This phone number is not registered.";
        /// <summary>
        /// {0} is the receiver limit: string.Format(INFO_TIP_MSG_RECEIVEREFULL, 10) gives "You can
        /// send to at most 10 receivers.".
        /// </summary>
        public const string INFO_TIP_MSG_RECEIVEREFULL = "You can send to at most {0} receivers.";
        public const string INFO_TIP_MSG_RECEIVEREXISTS = "{0} is already a receiver.";
        /// <summary>
        /// Worded as a yes/no question, like INFO_TIP_MSG_CLEANMSG, INFO_TIP_MSG_DELETEMSG,
        /// INFO_TIP_MSG_EXITLOGON and SEND_WND_TIP_RECEIVERERROR.
        /// </summary>
        public const string INFO_TIP_NEEDSENDSMS = "Some receivers have not installed QuickTransfer. Send them the picture link by SMS?";
        /// <summary>
        /// Single words rather than sentences, sized for a message box title.
        /// </summary>
        public const string MSGBOX_WND_MSGERROR = "Error";
        public const string MSGBOX_WND_MSGINFO = "Information";
        public const string WEIBOBING_MSG_LOGIN_FAILED = "Sign-in failed.";
        public const string WEIBOBING_MSG_LOGIN_SUCCESS = "Signed in.";
        public const string WEIBOBING_MSG_NET_ERROR = "The network is not available. Please try again later.";
        #endregion

        #region Locations
        /// <summary>
        /// Each location has a name constant and a matching _CODE constant that holds its calling
        /// code as digits without a plus sign.
        /// </summary>
        public const string LOCATION_CANADA = "Canada";
        /// <summary>
        /// Canada and USA both hold "1", so a code alone does not tell those two locations apart.
        /// </summary>
        public const string LOCATION_CANADA_CODE = "1";
        public const string LOCATION_CHINA = "China";
        public const string LOCATION_CHINA_CODE = "86";
        public const string LOCATION_ENGLAND = "England";
        public const string LOCATION_ENGLAND_CODE = "44";
        public const string LOCATION_HONGKONG = "Hong Kong";
        public const string LOCATION_HONGKONG_CODE = "852";
        public const string LOCATION_JAPAN = "Japan";
        public const string LOCATION_JAPAN_CODE = "81";
        public const string LOCATION_KOREA = "Korea";
        public const string LOCATION_KOREA_CODE = "82";
        public const string LOCATION_MACAO = "Macao";
        public const string LOCATION_MACAO_CODE = "853";
        public const string LOCATION_TAIWAN = "Taiwan";
        public const string LOCATION_TAIWAN_CODE = "886";
        public const string LOCATION_USA = "USA";
        public const string LOCATION_USA_CODE = "1";
        /// <summary>
        /// Separate from LOCATION_CHINA_CODE: it repeats the same code with a plus sign and
        /// parentheses, so changing one leaves the other as it is.
        /// </summary>
        public const string PHONE_LOCATION_ZHCN = "(+86)";
        #endregion

        #region Send
        public const string SEND_WND_TIP_CLUB_MESSAGE = "Say something about your picture";
        public const string SEND_WND_TIP_INPUTPHONE = "Please enter a receiver's phone number.";
        /// <summary>
        /// {0} goes in front of the question: "12ab" gives "12ab does not look like a phone number.
        /// Add it anyway?".
        /// </summary>
        public const string SEND_WND_TIP_RECEIVERERROR = "{0} does not look like a phone number. Add it anyway?";
        public const string SEND_WND_UPLOAD_FAILED = "The picture could not be uploaded.";
        public const string SEND_WND_UPLOAD_SUCCESS = "The picture was uploaded.";
        public const string SET_WND_EDIT_FAILED = "Your profile could not be saved.";
        public const string SET_WND_EDIT_SUCCESS = "Your profile was saved.";
        #endregion

        #region Time
        /// <summary>
        /// One text per unit of age: string.Format(TIME_TIP_MINUTE, 5) gives "5 minutes ago".
        /// </summary>
        public const string TIME_TIP_DAY = "{0} days ago";
        public const string TIME_TIP_HOUR = "{0} hours ago";
        public const string TIME_TIP_MINUTE = "{0} minutes ago";
        public const string TIME_TIP_SECOND = "{0} seconds ago";
        public const string TIME_TIP_YEAR = "{0} years ago";
        #endregion

        #region Verify code
        /// <summary>
        /// {0} is a digit count: 6 gives "Enter the 6-digit code we sent you by SMS.".
        /// </summary>
        public const string VERCODE_WND_TIP_CONTENT = "Enter the {0}-digit code we sent you by SMS.";
        public const string VERCODE_WND_TIP_PHONE = "The code was sent to {0}";
        /// <summary>
        /// {0} is a number of seconds: formatting with 30 gives "You can ask for a new code in 30
        /// seconds.".
        /// </summary>
        public const string VERCODE_WND_TIP_RESENDVERIFYCODE = "You can ask for a new code in {0} seconds.";
        #endregion

        #region Sharing
        /// <summary>
        /// Lower-case menu labels like the application bar texts, one for each service bit in
        /// WeiBoBindStatus.
        /// </summary>
        public const string WEIBOSHARE_MENU_SHARE_TO_FACEBOOK = "share to Facebook";
        public const string WEIBOSHARE_MENU_SHARE_TO_RENREN = "share to Renren";
        public const string WEIBOSHARE_MENU_SHARE_TO_SINA = "share to Sina Weibo";
        public const string WEIBOSHARE_MENU_SHARE_TO_TENCENT = "share to Tencent Weibo";
        public const string WEIBOSHARE_MSG_NO_IMAGE = "There is no picture to share.";
        public const string WEIBOSHARE_MSG_SHARE_FAILED = "Sharing failed.";
        public const string WEIBOSHARE_MSG_SHARE_SUCCESS = "Shared.";
        /// <summary>
        /// A text set off in parentheses, separate from the share result messages above it.
        /// </summary>
        public const string WEIBOSHARE_WND_DEFAULT_MARK = "(sent with QuickTransfer)";
        #endregion
    }
}

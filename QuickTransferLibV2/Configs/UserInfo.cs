/*
 * Plain data saved whole in the accounts file. The status fields are bit flags, and the three key
 * strings are set and cleared by SetUserWeiboBinding.
 */
namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// One account known on this phone, kept in the isolated store by LogonUserInfoViewModel.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 0 marks an account without an id; AddNewUserInfo then assigns max plus one.
        /// </summary>
        public long AutoId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool AutoLogon { get; set; }
        public bool LogonStatus { get; set; }
        public PushNotifyStatus PushNotifySwitch { get; set; }
        public string Location { get; set; }
        public WeiBoBindStatus UserWeiboBindStatus { get; set; }
        public GuidSpritsStatus GuidSprits { get; set; }
        public string CustomIcon { get; set; }
        public string NikeName { get; set; }
        public string SinaKey { get; set; }
        public string TencentKey { get; set; }
        public string FacebookKey { get; set; }
    }
}

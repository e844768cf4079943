namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// Registration settings shared with the server: the SMS code's length and the seconds before a new code may be asked for.
    /// </summary>
    public class AllAdminConfigInfo
    {
        public int VerifyCodeLength { get; set; }
        public int VerifyCodePeriod { get; set; }

        public AllAdminConfigInfo()
        {
            VerifyCodeLength = 6;
            VerifyCodePeriod = 60;
        }
    }
}

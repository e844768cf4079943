/*
 * Holds one AllAdminConfigInfo, created in the constructor so the property never starts out null.
 */
namespace QuickTransferLibV2.Configs
{
    public class AdminConfigViewModel
    {
        public AllAdminConfigInfo AllAdminConfigInfo { get; set; }

        public AdminConfigViewModel()
        {
            AllAdminConfigInfo = new AllAdminConfigInfo();
        }
    }
}

using System.Runtime.CompilerServices;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Misc;

namespace QuickTransferLibV2.Procedure
{
    /// <summary>
    /// First start-up work, on MainPage's background worker: the isolated store with its folders,
    /// the account and message stores, the view models, and the search of the phone's contacts.
    /// </summary>
    public static class InitProcedure
    {
        public static void AppInitilition()
        {
            RuntimeHelpers.RunClassConstructor(typeof(GlobalConfigInstance).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(HelperContacts).TypeHandle);
        }
    }
}

// Stands in for the Renren session a sign-in opens: the token derived from the account.
namespace RenrenSDK
{
    internal class RenrenSession
    {
        #region Fields
        internal string m_AccessToken;
        #endregion

        internal RenrenSession(string account)
        {
            m_AccessToken = "renren-" + account;
        }
    }
}

// Stands in for the Facebook C# SDK's FacebookOAuthResult: what the sign-in redirect carried.
namespace Facebook
{
    public class FacebookOAuthResult
    {
        #region Properties
        public bool IsSuccess { get; internal set; }
        public string AccessToken { get; internal set; }
        #endregion
    }
}

// Stands in for the Facebook C# SDK's FacebookClient: login/logout addresses, the sign-in redirect and photo posts (recorded, see SocialPost).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Facebook
{
    public class FacebookClient
    {
        #region Properties
        public string AccessToken { get; set; }
        #endregion

        #region Events
        public event EventHandler<FacebookApiEventArgs> PostCompleted;
        #endregion

        #region Methods
        /// <summary>
        /// The address of the sign-in dialog; the stand-in dialog opens now, over the page that is
        /// about to show it.
        /// </summary>
        public Uri GetLoginUrl(IDictionary<string, object> parameters)
        {
            FacebookSignIn.Open(Convert.ToString(parameters["redirect_uri"]));
            return MakeUrl("https://www.facebook.com/dialog/oauth", parameters);
        }

        public Uri GetLogoutUrl(IDictionary<string, object> parameters)
        {
            return MakeUrl("https://www.facebook.com/logout.php", parameters);
        }

        /// <summary>
        /// Only the login_success redirect is a result: a token in its fragment, or an error.
        /// </summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult result)
        {
            result = null;
            if (url == null || !url.IsAbsoluteUri || url.AbsolutePath != "/connect/login_success.html")
            {
                return false;
            }
            Dictionary<string, string> values = (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split('&')
                .Where(pair => pair.Contains('=')).Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
            result = new FacebookOAuthResult();
            if (values.ContainsKey("access_token") && !values.ContainsKey("error"))
            {
                result.IsSuccess = true;
                result.AccessToken = values["access_token"];
            }
            return true;
        }

        /// <summary>
        /// Answers later on the dispatcher, as a network call would; no token or no "source" picture fails.
        /// </summary>
        public void PostAsync(string path, IDictionary<string, object> parameters)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                FacebookApiEventArgs args = new FacebookApiEventArgs();
                object source;
                FacebookMediaObject media = parameters.TryGetValue("source", out source) ? source as FacebookMediaObject : null;
                if (String.IsNullOrEmpty(AccessToken) || media == null || media.GetValue() == null || media.GetValue().Length == 0)
                {
                    args.Error = new InvalidOperationException(String.IsNullOrEmpty(AccessToken) ? "not signed in" : "no picture");
                }
                else
                {
                    object message;
                    SocialStandIns.SocialPost.Record("Facebook", media.GetValue(), System.IO.Path.GetExtension(media.FileName ?? ""), parameters.TryGetValue("message", out message) ? Convert.ToString(message) : "");
                }
                if (PostCompleted != null)
                {
                    PostCompleted(this, args);
                }
            });
        }

        private static Uri MakeUrl(string address, IDictionary<string, object> parameters)
        {
            return new Uri(address + "?" + String.Join("&", parameters.Select(pair => pair.Key + "=" + Uri.EscapeDataString(Convert.ToString(pair.Value)))));
        }
        #endregion
    }
}

/*
 * Runs one server request per instance: subclass constructors fill m_Request, PrepareRequest adds
 * late data such as file contents, PostJson serializes the dictionary and posts it, and the body
 * is deserialized into T. ProtocolRun does this on a pool thread and hands response, error and raw
 * text to the callback on the dispatcher, while ProtocolRunSync blocks the caller and lets every
 * exception escape. The endpoint name is the class name minus Protocol unless one is given, and
 * the server base is read from QT_SERVER at every send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;

namespace QuickTransferLibV2.Protocol
{
    /// <summary>
    /// One request to the server: the request fields are POSTed as JSON to &lt;QT_SERVER&gt;/&lt;name&gt;
    /// and the callback is raised on the UI dispatcher with the parsed response.
    /// </summary>
    public abstract class ProtocolBase<T> where T : ResponseBase
    {
        #region Fields
        /// <summary>
        /// IncludeFields lets the public fields of request and response classes serialize; field
        /// names are the JSON keys and matching is case-sensitive by default, so renaming a field
        /// changes the wire format.
        /// </summary>
        internal static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// One client shared by every request; hitting the 60-second timeout throws, which
        /// ProtocolRun passes to the callback as error.
        /// </summary>
        private static readonly HttpClient m_HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        /// <summary>
        /// Keys are the JSON names sent; values serialize by their runtime type, so a long id goes
        /// out as a JSON number and a null value as null.
        /// </summary>
        protected readonly Dictionary<string, object> m_Request = new Dictionary<string, object>();
        private readonly string m_ProtocolName;
        private readonly ProtocolCallback<T> m_Callback;
        /// <summary>
        /// Written on the calling thread and on the dispatcher, read from any thread, hence
        /// volatile.
        /// </summary>
        private volatile bool m_IsBusy;
        #endregion

        #region Constructor
        protected ProtocolBase(string certigierID, ProtocolCallback<T> callback, string protocolName = null)
        {
            // E.g. ClubGetDetailProtocol gives ClubGetDetail; Replace removes every occurrence, so
            // a class name holding Protocol twice loses both.
            m_ProtocolName = protocolName ?? GetType().Name.Replace("Protocol", "");
            m_Callback = callback;
            // Requests built without a certigierID, such as Logon, carry no _certigierID key at
            // all.
            if (certigierID != null)
            {
                m_Request["_certigierID"] = certigierID;
            }
        }
        #endregion

        #region Public
        public bool IsProtocolBusy()
        {
            // True from ProtocolRun until just before the callback runs on the dispatcher.
            return m_IsBusy;
        }

        public void ProtocolRun()
        {
            // Set before the task starts so IsProtocolBusy turns true at once; it does not stop a
            // second ProtocolRun on the same instance.
            m_IsBusy = true;
            Task.Run(() =>
            {
                T resp = null;
                Exception error = null;
                string text = null;
                try
                {
                    // Runs off the UI thread, so file reads in subclasses don't block it.
                    PrepareRequest();
                    text = PostJson(m_ProtocolName, m_Request);
                    resp = JsonSerializer.Deserialize<T>(text, m_JsonOptions);
                }
                catch (JsonException)
                {
                    // A body that is not valid JSON for T gives a null response with no error,
                    // while text still holds the raw body for the callback.
                    resp = null;
                }
                catch (Exception ex)
                {
                    // Any other failure, such as an unset QT_SERVER, a network error, a timeout, a
                    // non-success status or an exception from PrepareRequest, reaches the callback
                    // as error with resp null; text stays null unless PostJson returned.
                    error = ex;
                }
                // Both the flag reset and the callback run on the UI dispatcher, so the callback
                // may touch UI elements directly.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    m_IsBusy = false;
                    // A null callback makes the request fire-and-forget; only the busy flag
                    // changes.
                    if (m_Callback != null)
                    {
                        m_Callback(resp, error, text);
                    }
                });
            });
        }

        /// <summary>Sends the request on the calling thread and returns the parsed response (no callback).</summary>
        internal T ProtocolRunSync()
        {
            // Unlike ProtocolRun, exceptions, JsonException included, propagate to the caller,
            // m_IsBusy is never touched, and no callback is raised.
            PrepareRequest();
            return JsonSerializer.Deserialize<T>(PostJson(m_ProtocolName, m_Request), m_JsonOptions);
        }
        #endregion

        #region Helpers
        /// <summary>Runs on the worker thread just before sending (file reads go here).</summary>
        protected virtual void PrepareRequest()
        {
        }

        /// <summary>
        /// Returns null when the file is absent from the application's user store; otherwise the
        /// whole file is held in memory before encoding.
        /// </summary>
        protected static string ReadIsolatedFileBase64(string isoPath)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(isoPath))
                {
                    return null;
                }
                using (Stream stream = store.OpenFile(isoPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    // Every 3 bytes become 4 Base64 characters, so a 3,000-byte image turns into a
                    // 4,000-character string in the request.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
        /// <summary>
        /// Blocks the calling thread until the whole response body is read.
        /// </summary>
        internal static string PostJson(string name, object request)
        {
            // Read on every call, so a change to QT_SERVER applies to the next request.
            string server = Environment.GetEnvironmentVariable("QT_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                // ProtocolRun passes this to the callback like any other failure; ProtocolRunSync
                // throws it to its caller.
                throw new WebException("QT_SERVER is not set");
            }
            StringContent content = new StringContent(JsonSerializer.Serialize(request, m_JsonOptions), Encoding.UTF8, "application/json");
            // TrimEnd makes a server value with a trailing slash still join the name with exactly
            // one slash.
            using (HttpResponseMessage resp = m_HttpClient.PostAsync(server.TrimEnd('/') + "/" + name, content).GetAwaiter().GetResult())
            {
                // A non-2xx status throws HttpRequestException, so error bodies never reach the
                // deserializer.
                resp.EnsureSuccessStatusCode();
                return resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        #endregion
    }
}

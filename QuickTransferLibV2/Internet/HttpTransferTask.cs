/*
 * A task is built with a context and callbacks. Run picks upload or download from
 * TaskContext.Type, catches any exception and posts one completion to the dispatcher. Join adds
 * more listeners to a task that is already running, and Cancel signals its token. Progress is
 * reported only when the whole percent changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using QuickTransferLibV2.Configs;

namespace QuickTransferLibV2.Internet
{
    /// <summary>
    /// One upload (POST of the file) or download (GET into the file) between a server URL and the
    /// isolated store. Progress and completion are raised on the UI dispatcher, the way a
    /// BackgroundWorker started on the UI thread raises them.
    /// </summary>
    public class HttpTransferTask
    {
        #region Fields
        /// <summary>
        /// Shared by all tasks, with a ten-minute limit per request. A timeout surfaces as an
        /// exception and is reported as an error, since only m_Cancel decides Cancelled.
        /// </summary>
        private static readonly HttpClient m_HttpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
        /// <summary>
        /// One per task; once cancelled it stays cancelled.
        /// </summary>
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private ProgressChangedEventHandler m_OnProgress;
        private RunWorkerCompletedEventHandler m_OnCompleted;
        /// <summary>
        /// -1 lets the first report through, even one at 0%.
        /// </summary>
        private int m_LastPercent = -1;
        #endregion

        #region Properties
        public TaskContext TaskContext { get; private set; }
        #endregion

        #region Constructor
        internal HttpTransferTask(TaskContext context, ProgressChangedEventHandler onProgress, RunWorkerCompletedEventHandler onCompleted)
        {
            TaskContext = context;
            m_OnProgress = onProgress;
            m_OnCompleted = onCompleted;
        }
        #endregion

        #region Methods
        public void Cancel()
        {
            m_Cancel.Cancel();
        }

        internal void Join(ProgressChangedEventHandler onProgress, RunWorkerCompletedEventHandler onCompleted)
        {
            // Delegates combine. The completion lambda reads m_OnCompleted when it runs, so
            // listeners joined before then are still called.
            m_OnProgress += onProgress;
            m_OnCompleted += onCompleted;
        }

        internal async Task Run()
        {
            Exception error = null;
            try
            {
                // Any type other than TRANSFER_TYPE_DOWN uploads.
                if (TaskContext.Type == TransferType.TRANSFER_TYPE_DOWN)
                {
                    await Download();
                }
                else
                {
                    await Upload();
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Read after the work ends, so a Cancel that arrives just after success still reports
            // Cancelled, and any error is then dropped.
            bool cancelled = m_Cancel.IsCancellationRequested;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (m_OnCompleted != null)
                {
                    // Result is always null; callers learn the outcome from Error and Cancelled.
                    m_OnCompleted(this, new RunWorkerCompletedEventArgs(null, cancelled ? null : error, cancelled));
                }
            });
        }

        private async Task Upload()
        {
            byte[] data;
            IsolatedStorageFile store = GlobalConfigInstance.m_IsolatedStorage;
            using (Stream stream = store.OpenFile(TaskContext.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole file is read into memory before sending, so its size is bounded by
                // available memory.
                stream.CopyTo(ms);
                data = ms.ToArray();
            }
            // Announces 0% before the request starts.
            Report(0, data.Length);
            using (HttpResponseMessage resp = await m_HttpClient.PostAsync(TaskContext.ServerURL, new UploadContent(data, Report), m_Cancel.Token))
            {
                // A non-success status throws here and becomes the completion error.
                resp.EnsureSuccessStatusCode();
            }
        }

        private async Task Download()
        {
            IsolatedStorageFile store = GlobalConfigInstance.m_IsolatedStorage;
            // The body goes to ".part" and is moved into place only after every byte is written,
            // so LocalPath never holds a half-written download.
            string part = TaskContext.LocalPath + ".part";
            using (HttpResponseMessage resp = await m_HttpClient.GetAsync(TaskContext.ServerURL, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
            {
                resp.EnsureSuccessStatusCode();
                // Without a Content-Length, total is -1 and every report gives 0%.
                long total = resp.Content.Headers.ContentLength ?? -1;
                // "/Images/a.jpg" trims to "Images/a.jpg", giving the folder "Images"; a bare file
                // name gives an empty folder and nothing is created.
                string folder = Path.GetDirectoryName(TaskContext.LocalPath.TrimStart('/'));
                if (!string.IsNullOrEmpty(folder) && !store.DirectoryExists(folder))
                {
                    store.CreateDirectory(folder);
                }
                using (Stream src = await resp.Content.ReadAsStreamAsync(m_Cancel.Token))
                using (Stream dst = store.OpenFile(part, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[16384];
                    long done = 0;
                    int count;
                    // Reads 16 KB at a time; the token stops the loop between reads.
                    while ((count = await src.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                    {
                        await dst.WriteAsync(buffer, 0, count);
                        done += count;
                        Report(done, total);
                    }
                }
            }
            // MoveFile does not overwrite, so an existing file is removed first.
            if (store.FileExists(TaskContext.LocalPath))
            {
                store.DeleteFile(TaskContext.LocalPath);
            }
            store.MoveFile(part, TaskContext.LocalPath);
        }

        private void Report(long done, long total)
        {
            // Multiplying before dividing keeps precision: 8192 of 65536 bytes gives 819200 /
            // 65536 = 12%.
            int percent = total > 0 ? (int)(done * 100 / total) : 0;
            // Repeated percents are dropped, so at most about 101 updates are posted however large
            // the file.
            if (percent == m_LastPercent || m_OnProgress == null)
            {
                return;
            }
            m_LastPercent = percent;
            // percent is a local copy, so the posted value stays fixed even if m_LastPercent
            // changes before the lambda runs.
            Deployment.Current.Dispatcher.BeginInvoke(() => m_OnProgress(this, new ProgressChangedEventArgs(percent, null)));
        }
        #endregion
    }
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace QuickTransferLibV2.Internet
{
    /// <summary>
    /// The running transfers, by task id (a message's AutoId, or the user's for the head icon; a new task under a
    /// running id takes over the id, the older one runs on); at most three run at once, the others wait their turn.
    /// </summary>
    public static class HttpTaskPool
    {
        #region Fields
        private static readonly Dictionary<long, HttpTransferTask> m_Tasks = new Dictionary<long, HttpTransferTask>();
        private static readonly SemaphoreSlim m_Slots = new SemaphoreSlim(3);
        #endregion

        #region Methods
        public static void CreateHttpTransferTask(TransferType type, string serverUrl, string localPath, long taskId, ProgressChangedEventHandler onProgress, RunWorkerCompletedEventHandler onCompleted)
        {
            HttpTransferTask task = new HttpTransferTask(new TaskContext { Type = type, ServerURL = serverUrl, LocalPath = localPath, TaskId = taskId }, onProgress, onCompleted);
            lock (m_Tasks)
            {
                m_Tasks[taskId] = task;
            }
            Task.Run(async () =>
            {
                await m_Slots.WaitAsync();
                try
                {
                    await task.Run();
                }
                finally
                {
                    m_Slots.Release();
                    lock (m_Tasks)
                    {
                        HttpTransferTask current;
                        if (m_Tasks.TryGetValue(taskId, out current) && current == task)
                        {
                            m_Tasks.Remove(taskId);
                        }
                    }
                }
            });
        }

        public static void StopHttpTransferTask(long taskId)
        {
            lock (m_Tasks)
            {
                HttpTransferTask task;
                if (m_Tasks.TryGetValue(taskId, out task))
                {
                    task.Cancel();
                }
            }
        }
        #endregion
    }
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace QuickTransferLibV2.Internet
{
    /// <summary>
    /// The running transfers, by task id (a message's AutoId, or the user's for the head icon); an id runs one transfer at a
    /// time, and a task created under a running id joins its handlers to it; at most three run at once, the others wait.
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
            HttpTransferTask task;
            lock (m_Tasks)
            {
                if (m_Tasks.TryGetValue(taskId, out task))
                {
                    task.Join(onProgress, onCompleted);
                    return;
                }
                task = new HttpTransferTask(new TaskContext { Type = type, ServerURL = serverUrl, LocalPath = localPath, TaskId = taskId }, onProgress, onCompleted);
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
                    m_Tasks.Remove(taskId);
                }
            }
        }
        #endregion
    }
}

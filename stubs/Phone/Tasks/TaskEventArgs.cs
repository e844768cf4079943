// Stand-in for Microsoft.Phone.Tasks.TaskEventArgs: the result of a chooser.
using System;

namespace Microsoft.Phone.Tasks
{
    public class TaskEventArgs : EventArgs
    {
        #region Constructor

        public TaskEventArgs()
        {
        }

        public TaskEventArgs(TaskResult taskResult)
        {
            TaskResult = taskResult;
        }

        #endregion

        #region Properties

        public TaskResult TaskResult { get; set; }

        public Exception Error { get; set; }

        #endregion
    }
}

// Stand-in for Microsoft.Phone.Tasks.PhotoResult: the picture a camera or photo chooser hands back (the file the device user named).
using System.IO;

namespace Microsoft.Phone.Tasks
{
    public class PhotoResult : TaskEventArgs
    {
        #region Constructor

        public PhotoResult()
        {
        }

        public PhotoResult(TaskResult taskResult) : base(taskResult)
        {
        }

        #endregion

        #region Properties

        public Stream ChosenPhoto { get; internal set; }

        public string OriginalFileName { get; internal set; }

        #endregion

        #region Methods

        internal static PhotoResult FromFile(string path)
        {
            if (path == null)
            {
                return new PhotoResult(TaskResult.Cancel);
            }
            if (!File.Exists(path))
            {
                return new PhotoResult(TaskResult.Cancel) { Error = new FileNotFoundException(path) };
            }
            return new PhotoResult(TaskResult.OK) { ChosenPhoto = new MemoryStream(File.ReadAllBytes(path)), OriginalFileName = Path.GetFullPath(path) };
        }

        #endregion
    }
}

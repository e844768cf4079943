// The stand-in device's hooks (not a Silverlight type): where MessageBox and launchers print, the queued MessageBox answers,
// and the camera/photo chooser waiting for the device user's `photo FILE|cancel`.
using System.Collections.Generic;
using System.IO;

namespace System.Windows
{
    public static class PhoneHost
    {
        #region Fields
        private static TextWriter s_Out = Console.Out;
        #endregion

        #region Properties
        public static TextWriter Out
        {
            get { return s_Out; }
            set { s_Out = value ?? TextWriter.Null; }
        }

        public static Queue<bool> Answers { get; } = new Queue<bool>();
        public static Action<string> PendingPhoto { get; set; }
        #endregion

        #region Methods
        public static void Print(string line)
        {
            lock (Answers)
            {
                s_Out.WriteLine(line);
                s_Out.Flush();
            }
        }
        #endregion
    }
}

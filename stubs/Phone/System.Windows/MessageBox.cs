// Stands in for Silverlight's System.Windows.MessageBox: prints "MessageBox: CAPTION: TEXT" to PhoneHost.Out and takes the next queued answer.
namespace System.Windows
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            bool ok = true;
            lock (PhoneHost.Answers)
            {
                PhoneHost.Print("MessageBox: " + caption + ": " + messageBoxText);
                if (PhoneHost.Answers.Count > 0)
                    ok = PhoneHost.Answers.Dequeue();
            }
            return ok || button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

// Stands in for the Renren SDK's sign-in browser that replaces the page content: the account, Allow and Cancel.
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenrenSDKLibrary.Controls
{
    public class BrowserControl : UserControl
    {
        #region Fields
        private TextBox m_txtAccount;
        /// <summary>
        /// Called with the typed account on Allow, with null on Cancel.
        /// </summary>
        internal Action<string> m_Finished;
        #endregion

        public BrowserControl()
        {
            m_txtAccount = new TextBox { Name = "txtRenrenAccount" };
            Button butAllow = new Button { Name = "butRenrenAllow", Content = "Allow" };
            Button butCancel = new Button { Name = "butRenrenCancel", Content = "Cancel" };
            butAllow.Click += (sender, e) => m_Finished(m_txtAccount.Text.Trim());
            butCancel.Click += (sender, e) => m_Finished(null);
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Renren: sign in" });
            panel.Children.Add(m_txtAccount);
            panel.Children.Add(butAllow);
            panel.Children.Add(butCancel);
            Content = panel;
        }
    }
}

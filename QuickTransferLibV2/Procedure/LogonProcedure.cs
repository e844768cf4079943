/*
 * LogonToServer takes the user name LongLinkProcedure saved under "LastLogonUser" and decrypts the
 * stored password with the device id. It then fills VariableParam with the certificate and
 * long-link endpoint that StartLongLinkServerce needs. LogOut undoes this: it turns automatic
 * logon off, stops the long link and push, and clears the certificate, so the link cannot start
 * again before a new logon.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Cryptology;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Push;

namespace QuickTransferLibV2.Procedure
{
    public static class LogonProcedure
    {
        /// <summary>
        /// Logs the last user on again (synchronously, on the caller's thread) when that user chose
        /// automatic logon; on success the session values are set the way LogonPage sets them.
        /// </summary>
        public static bool LogonToServer()
        {
            UserInfo user = GlobalConfigInstance.LogonUserInfo.GetUserInfo(HelperAppSetting.LoadSetting<string>("LastLogonUser", null) ?? string.Empty);
            // Any user without automatic logon or without a stored password returns false before
            // any network call.
            if (user == null || !user.AutoLogon || string.IsNullOrEmpty(user.Password))
            {
                return false;
            }
            try
            {
                string password = AESCryptology.Decrypt(user.Password, HelperDevice.GetDeviceGUID());
                // No location, or "0086", sends the bare user name; any other location is
                // prefixed, e.g. "0044" with "7700900123" gives "00447700900123".
                string phoneNumber = string.IsNullOrEmpty(user.Location) || user.Location == "0086" ? user.UserName : user.Location + user.UserName;
                Logon_Response resp = new LogonProtocol(phoneNumber, password, Convert.ToInt32(VariableParam.m_LocationLanguage), null).ProtocolRunSync();
                // Success needs the outer result code 0 and the register result code 1. Any other
                // reply returns false with no session state changed.
                if (resp == null || resp._ResualtCode != 0 || resp._logonValue == null || resp._logonValue._registerInfo == null || resp._logonValue._registerInfo._ResualtCode != 1)
                {
                    return false;
                }
                user.LogonStatus = true;
                GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = user;
                VariableParam.m_LogonUser = user.UserName;
                VariableParam.m_CertigierID = resp._logonValue._registerInfo._certigierID;
                VariableParam.m_LongLinkServer = HelperMisc.GetIPEndPoint(resp._logonValue._registerInfo._longLinkAddress);
                GlobalConfigInstance.SendMsgViewModel.LoadSendMsgContent(user.UserName);
                return true;
            }
            catch (Exception ex)
            {
                // Decryption, protocol and address-resolution failures all end here, and they are
                // logged rather than thrown.
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "auto logon: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Ends the session: no more automatic logon, long link and push closed, back to the main
        /// page with its logon buttons.
        /// </summary>
        public static void LogOut()
        {
            UserInfo user = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo;
            if (user != null)
            {
                // Auto logon is switched off in storage and on the in-memory user, so neither a
                // restart nor LogonToServer logs this user on again.
                GlobalConfigInstance.LogonUserInfo.SetUserAutoLogo(user.UserName, false);
                user.AutoLogon = false;
                user.LogonStatus = false;
            }
            LongLinkProcedure.StopLongLinkServerce();
            PushNotify.UnRegisterPushNotify();
            // With the certificate empty, StartLongLinkServerce returns early and the link stays
            // down.
            VariableParam.m_CertigierID = string.Empty;
            PhoneApplicationFrame frame = Application.Current == null ? null : Application.Current.RootVisual as PhoneApplicationFrame;
            if (frame != null)
            {
                frame.Navigate(new Uri("/MainPage.xaml?ExitLogon=true", UriKind.Relative));
            }
        }
    }
}

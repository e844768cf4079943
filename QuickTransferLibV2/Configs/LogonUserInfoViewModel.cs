/*
 * Keeps the list of accounts in memory, loaded once from the JSON file when constructed. Every
 * change takes the lock, finds the account with IsSamePhoneNumber, edits that stored object and
 * writes the whole list back. CurrentUserInfo is assigned from outside and may be a different
 * object from the stored one, so UpdateUserInfo applies the same edit to it as well; this keeps
 * the logged-on account and the saved copy in step. GetUserInfo hands back the stored object
 * itself, so edits made directly on it are saved only when some change method writes the list
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickTransferLibV2.Misc;

namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// The accounts known on this phone and the one logged on. Every change is written to
    /// "/Config/UserInfos.json" in the isolated store. Users are matched by their number, whatever
    /// its formatting.
    /// </summary>
    public class LogonUserInfoViewModel
    {
        private const string USERINFO_FILE = "/Config/UserInfos.json";
        private readonly object m_Lock = new object();
        private List<UserInfo> m_UserInfos;

        public UserInfo CurrentUserInfo { get; set; }

        public LogonUserInfoViewModel()
        {
            // A null result from LoadJsonFile becomes an empty list, so later methods never meet a
            // null list.
            m_UserInfos = HelperFile.LoadJsonFile<List<UserInfo>>(USERINFO_FILE) ?? new List<UserInfo>();
        }

        #region Query
        public UserInfo GetUserInfo(string userName)
        {
            lock (m_Lock)
            {
                // Returns the first match or null. The result is the stored object, not a copy.
                return m_UserInfos.FirstOrDefault(v => HelperPhoneNumber.IsSamePhoneNumber(v.UserName, userName));
            }
        }
        #endregion

        #region Changes
        public void AddNewUserInfo(UserInfo userInfo)
        {
            lock (m_Lock)
            {
                // Any entry with the same number is removed first, so at most one entry per number
                // remains.
                m_UserInfos.RemoveAll(v => HelperPhoneNumber.IsSamePhoneNumber(v.UserName, userInfo.UserName));
                if (userInfo.AutoId == 0)
                {
                    // AutoId 0 marks a new account, which gets the highest remaining id plus one.
                    // With stored ids 1 and 2, where 2 belongs to this number, 2 is removed first,
                    // the max is 1, and the new entry gets 2 again.
                    userInfo.AutoId = m_UserInfos.Count == 0 ? 1 : m_UserInfos.Max(v => v.AutoId) + 1;
                }
                m_UserInfos.Add(userInfo);
                // The whole list is rewritten on every add.
                HelperFile.SaveJsonFile(USERINFO_FILE, m_UserInfos);
            }
        }

        public void ChangerUserPassword(string userName, string password)
        {
            // The password is stored exactly as given.
            UpdateUserInfo(userName, v => v.Password = password);
        }

        public void SetUserAutoLogo(string userName, bool bAutoLogon)
        {
            UpdateUserInfo(userName, v => v.AutoLogon = bAutoLogon);
        }

        public void SetUserPushNotify(string userName, PushNotifyStatus status, bool bOpen)
        {
            // Sets or clears only the given bit: turning Toast on turns 0 into 0|1 = 1, and
            // turning it off turns 1 into 1&~1 = 0.
            UpdateUserInfo(userName, v => v.PushNotifySwitch = bOpen ? (v.PushNotifySwitch | status) : (v.PushNotifySwitch & ~status));
        }

        /// <summary>
        /// A null argument leaves that value as it is.
        /// </summary>
        public void SetUserAddInfo(string userName, string nikeName, string headIconPath)
        {
            UpdateUserInfo(userName, v =>
            {
                if (nikeName != null) v.NikeName = nikeName;
                if (headIconPath != null) v.CustomIcon = headIconPath;
            });
        }

        public void SetUserGuidSprits(string userName, GuidSpritsStatus status)
        {
            // Bits are only ever added here, never cleared: with Toast-like bits 1 already set,
            // adding 2 gives 3.
            UpdateUserInfo(userName, v => v.GuidSprits |= status);
        }

        /// <summary>
        /// Sets or clears the service's bit and keeps its key ("access,refresh" for Sina,
        /// "key,secret" for Tencent, the token for Facebook; Renren keeps its own session).
        /// </summary>
        public void SetUserWeiboBinding(string userName, WeiBoBindStatus status, bool bBind, string key = null)
        {
            UpdateUserInfo(userName, v =>
            {
                v.UserWeiboBindStatus = bBind ? (v.UserWeiboBindStatus | status) : (v.UserWeiboBindStatus & ~status);
                // Unbinding always clears the key, whatever key is passed.
                string strKey = bBind ? key : null;
                // A key is written only when status is exactly Sina, Tencent or Facebook. A
                // combined value such as Sina|Tencent, or Renren, changes the bits but leaves
                // every key alone.
                if (status == WeiBoBindStatus.Sina) v.SinaKey = strKey;
                else if (status == WeiBoBindStatus.Tencent) v.TencentKey = strKey;
                else if (status == WeiBoBindStatus.Facebook) v.FacebookKey = strKey;
            });
        }

        private void UpdateUserInfo(string userName, Action<UserInfo> change)
        {
            lock (m_Lock)
            {
                // With no stored match nothing is saved, but the edit below can still reach
                // CurrentUserInfo.
                UserInfo stored = m_UserInfos.FirstOrDefault(v => HelperPhoneNumber.IsSamePhoneNumber(v.UserName, userName));
                if (stored != null)
                {
                    change(stored);
                    HelperFile.SaveJsonFile(USERINFO_FILE, m_UserInfos);
                }
                UserInfo current = CurrentUserInfo;
                // The reference check stops the edit from running twice when CurrentUserInfo is
                // the stored object itself. A current user with another number is left untouched.
                if (current != null && current != stored && HelperPhoneNumber.IsSamePhoneNumber(current.UserName, userName))
                {
                    change(current);
                }
            }
        }
        #endregion
    }
}

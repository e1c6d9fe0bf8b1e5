/*
 * Wraps a lazily created CyberLockApi client behind static helpers for login, device registration,
 * account data, expiry and update checks. Every helper goes through Instance, which builds the
 * client on first use and refills the machine key whenever it is empty. Account data is cached in
 * a static field after a successful fetch and reused until a caller asks for a refresh. Failures
 * are written to the event log through CSM. The login helpers return the exception message, or an
 * empty string on success, while the other helpers return null or the last known value.
 */
using CyberLock.API;
using CyberLock.API.Entities;
using System;

namespace VallaVo
{
    internal class VoodooAPI
    {
        private static CyberLockApi clInstance;
        /// <summary>
        /// Holds the last successfully fetched account data. It stays null until the first fetch,
        /// and a failed refresh leaves the previous value in place.
        /// </summary>
        private static AccountData accountData;

        internal static CyberLockApi Instance
        {
            get
            {
                if (clInstance == null)
                {
                    clInstance = new CyberLockApi(CurrentData.CyberLockURL);
                    clInstance.UserAgent = $"{CurrentData.ProductName} ({Utilities.GetOSVersion()})";
                }

                // This is checked on every access, not only when the client is created, so an
                // empty key is refilled from the machine id each time Instance is read.
                if (string.IsNullOrEmpty(clInstance.MachineKey))
                    clInstance.MachineKey = CurrentData.MachineId.ToString();

                return clInstance;
            }
        }

        internal static void RegisterDevice()
        {
            // When no user is logged in, registration is skipped silently.
            if (!Instance.IsUserLoggedIn)
                return;

            try { Instance.RegisterDevice(Utilities.GetProductVersion()); }
            catch (Exception ex) { CSM.Get().WriteEventLogEntry("Voodoo API", "Register Device" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace); }
        }

        internal static string LoginFree(string email)
        {
            // An empty string means success; otherwise the exception text is returned so the
            // caller can show the reason.
            try { Instance.LoginAsFree(email); return string.Empty; }
            catch (Exception ex) { CSM.Get().WriteEventLogEntry("Login Free", "Login API" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace); return ex.Message; }
        }

        internal static AccountData GetAccountData()
        {
            return GetAccountData(false);
        }

        internal static AccountData GetAccountData(bool refreshData)
        {
            if (!Instance.IsUserLoggedIn)
                return null;

            // The first call fetches the data and later calls reuse the cache; passing true forces
            // a new fetch. If that fetch throws, the older cached value is returned, and that
            // value may be null.
            if (accountData == null || refreshData)
            {
                try { accountData = Instance.GetAccountData(); }
                catch (Exception ex) { CSM.Get().WriteEventLogEntry("Get Account Data", "Get Account Data" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace); }
            }

            return accountData;
        }

        internal static string LoginPro(string email, string password, string CyberLockURL)
        {
            try { Instance.Login(email, password, CyberLockURL);  return string.Empty; }
            catch (Exception ex) { CSM.Get().WriteEventLogEntry("Login Pro", "Login API" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace); return ex.Message; }
        }

        internal static bool IsProUser()
        {
            if (!Instance.IsUserLoggedIn || GetAccountData() == null)
                return false;

            // TypeValue is cast to int: any value above zero counts as pro, and zero or a negative
            // value counts as free.
            return (int)GetAccountData().TypeValue > 0;
        }
        internal static DateTime GetExpirationDate()
        {
            // RegExpires is overwritten only when account data is available; otherwise the stored
            // date is returned unchanged. A DateExpires value that Convert.ToDateTime cannot parse
            // throws here, because nothing catches it.
            if (Instance.IsUserLoggedIn && GetAccountData() != null)
                CurrentData.RegExpires = Convert.ToDateTime(GetAccountData().DateExpires);

            return CurrentData.RegExpires;
        }

        internal static UpdateInfo GetUpdateInfo()
        {
            try
            {
                // Returns null both when no user is logged in and when the update check throws.
                if (Instance.IsUserLoggedIn)
                    return Instance.CheckForUpdates();
            }
            catch (Exception ex) { CSM.Get().WriteEventLogEntry("Voodoo API", "Get Update Info" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace); }
            return null;
        }
    }
}

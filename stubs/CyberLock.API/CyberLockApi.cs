// Stand-in for the vendor's account and licence client library CyberLock.API (a remote sign-in
// and licence service that cannot be reached here). Plain: a free login is accepted, a Pro login
// or a product key is always refused, and the account is never Pro. No update is ever offered.
using System;
using System.Threading.Tasks;
using CyberLock.API.Entities;

namespace CyberLock.API
{
    public class CyberLockApi
    {
        private string email;

        public CyberLockApi(string url) { }

        public string UserAgent { get; set; }
        public string MachineKey { get; set; }
        public bool IsUserLoggedIn => email != null;
        public InstantConnection InstantConnection { get; } = new InstantConnection();

        public void LoginAsFree(string email) => this.email = email;
        public void Login(string email, string password, string url) => throw new UnauthorizedAccessException("The licence service refused this account.");
        public void Logout() => email = null;
        public void RegisterDevice(string version) { }
        public AccountData GetAccountData() => new AccountData { Email = email };
        public UpdateInfo CheckForUpdates() => null;
    }

    public class InstantConnection
    {
        public void Disconnect() { }
    }

    public class UpdateInfo
    {
    }

    /// <summary>The licence activation component; never active here.</summary>
    public class SecurityHandler
    {
        public void Run() { }
    }

    public static class CyberLockHandler
    {
        public static bool IsActiveAndWhitelisted(SecurityHandler handler) => false;
        public static Task<bool> ActivateAsync(SecurityHandler handler) => Task.FromResult(false);
    }
}

namespace CyberLock.API.Entities
{
    public class AccountData
    {
        public string Email { get; set; }
        public DateTime? DateExpires { get; set; }
        public int TypeValue { get; set; }
        public int Quantity { get; set; }
        public int MaxQuantity { get; set; }
    }
}

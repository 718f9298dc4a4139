// Stand-in for Mono.Android's Android.Accounts, with the members the app calls. AccountManager keeps the accounts in
// memory for the life of the process, as the device's account store would keep them; it starts empty.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type) { Name = name; Type = type; }

        public string Name { get; }

        public string Type { get; }
    }

    public interface IAccountManagerCallback : Android.Runtime.IJavaObject
    {
    }

    public class AccountManager : Java.Lang.Object
    {
        public const string KeyAccountName = "authAccount";
        public const string KeyAccountType = "accountType";
        public const string KeyAuthtoken = "authtoken";
        public const string KeyErrorMessage = "errorMessage";

        private static readonly AccountManager instance = new AccountManager();
        private readonly List<KeyValuePair<Account, string>> accounts = new List<KeyValuePair<Account, string>>();

        public static AccountManager Get(Context context) { return instance; }

        public Account[] GetAccountsByType(string type)
        {
            lock (accounts)
                return accounts.Where(a => a.Key.Type == type).Select(a => a.Key).ToArray();
        }

        /// <summary>False when an account with this name and type exists already.</summary>
        public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
        {
            lock (accounts)
            {
                if (accounts.Any(a => a.Key.Name == account.Name && a.Key.Type == account.Type))
                    return false;
                accounts.Add(new KeyValuePair<Account, string>(account, password));
                return true;
            }
        }

        public string GetPassword(Account account)
        {
            lock (accounts)
                return accounts.Where(a => a.Key.Name == account.Name && a.Key.Type == account.Type).Select(a => a.Value).FirstOrDefault();
        }

        public void RemoveAccount(Account account, IAccountManagerCallback callback, Handler handler)
        {
            lock (accounts)
                accounts.RemoveAll(a => a.Key.Name == account.Name && a.Key.Type == account.Type);
        }

        /// <summary>No auth tokens are cached here.</summary>
        public string PeekAuthToken(Account account, string authTokenType) { return null; }
    }

    public class AccountAuthenticatorResponse : Java.Lang.Object, IParcelable
    {
    }

    public abstract class AbstractAccountAuthenticator : Java.Lang.Object
    {
        protected AbstractAccountAuthenticator(Context context) { }

        /// <summary>No binder here.</summary>
        public IBinder IBinder { get { return null; } }

        public abstract Bundle AddAccount(AccountAuthenticatorResponse response, string accountType, string authTokenType, string[] requiredFeatures, Bundle options);

        public abstract Bundle ConfirmCredentials(AccountAuthenticatorResponse response, Account account, Bundle options);

        public abstract Bundle EditProperties(AccountAuthenticatorResponse response, string accountType);

        public abstract Bundle GetAuthToken(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options);

        public abstract string GetAuthTokenLabel(string authTokenType);

        public abstract Bundle HasFeatures(AccountAuthenticatorResponse response, Account account, string[] features);

        public abstract Bundle UpdateCredentials(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options);
    }
}

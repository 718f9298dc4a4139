// Stand-in for Mono.Android's Android.Accounts, with the members the app calls. AccountManager keeps the accounts from
// one start to the next, as the device's account store does: in the file "accounts" of the local app-data folder
// under the device's storage (the HOME the host sets), one a line (type, name, password), read at each call.
using System.Collections.Generic;
using System.IO;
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

        public static AccountManager Get(Context context) { return instance; }

        private static string FilePath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData,
            System.Environment.SpecialFolderOption.DoNotVerify), "accounts");

        private static List<string[]> Read() => File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToList() : new List<string[]>();

        private static void Write(List<string[]> accounts)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, accounts.Select(a => string.Join("\t", a)));
        }

        private static bool Is(string[] line, Account account) => line[0] == account.Type && line[1] == account.Name;

        public Account[] GetAccountsByType(string type)
        {
            lock (instance)
                return Read().Where(a => a[0] == type).Select(a => new Account(a[1], a[0])).ToArray();
        }

        /// <summary>False when an account with this name and type exists already.</summary>
        public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
        {
            lock (instance)
            {
                var accounts = Read();
                if (accounts.Any(a => Is(a, account)))
                    return false;
                accounts.Add(new[] { account.Type, account.Name, password });
                Write(accounts);
                return true;
            }
        }

        public string GetPassword(Account account)
        {
            lock (instance)
                return Read().Where(a => Is(a, account)).Select(a => a[2]).FirstOrDefault();
        }

        public void RemoveAccount(Account account, IAccountManagerCallback callback, Handler handler)
        {
            lock (instance)
            {
                var accounts = Read();
                accounts.RemoveAll(a => Is(a, account));
                Write(accounts);
            }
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

/*
 * Answers system account requests for this app's account type. AddAccount, and GetAuthToken when
 * no cached token exists, return an intent that starts MainActivity to collect credentials.
 * GetAuthToken returns a cached token only for the two supported token types. Editing properties,
 * confirming credentials and updating credentials throw NotSupportedException, and every feature
 * query reports false. AuthenticatorService creates the instance and hands its binder to the
 * system.
 */
using System;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using AlteDor.Droid;
using Xamarin.Forms;

namespace AlteDor.Droid
{
    public class Authenticator : AbstractAccountAuthenticator
    {

        // Authentication Service context
        static Context mContext;
        /// <summary>
        /// Extra keys for the intents sent to MainActivity and names for the supported token types,
        /// which GetAuthToken and GetAuthTokenLabel compare against.
        /// </summary>
        public static string ARG_ACCOUNT_TYPE = "ACCOUNT_TYPE";
        public static string ARG_AUTH_TYPE = "AUTH_TYPE";
        public static string ARG_ACCOUNT_NAME = "ACCOUNT_NAME";
        public static string ARG_IS_ADDING_NEW_ACCOUNT = "IS_ADDING_ACCOUNT";
        public static string KEY_ERROR_MESSAGE = "ERR_MSG";
        public static string PARAM_USER_PASS = "USER_PASS";
        public static string AUTHTOKEN_TYPE_READ_ONLY = "Read only";
        public static string AUTHTOKEN_TYPE_READ_ONLY_LABEL = "Read only access to an   account";
        public static string AUTHTOKEN_TYPE_FULL_ACCESS = "Full access";
        public static string AUTHTOKEN_TYPE_FULL_ACCESS_LABEL = "Full access to an   account";

        public Authenticator(Context context) : base(context)
        {
            // Static, so the context given to the most recently created instance is shared by all
            // of them.
            mContext = context;
        }

        // Editing properties is not supported
        public override Bundle EditProperties(AccountAuthenticatorResponse response, string accountType)
        {
            throw new NotSupportedException();
        }

        public override Bundle AddAccount(AccountAuthenticatorResponse response, string accountType, string authTokenType, string[] requiredFeatures, Bundle options)
        {
            // No account is created here; the returned bundle's "intent" entry (the platform's
            // KEY_INTENT) tells AccountManager which activity to start, and
            // "accountAuthenticatorResponse" passes that screen the callback for its result.
            Intent intent = new Intent(mContext, typeof(MainActivity));
            intent.PutExtra(ARG_ACCOUNT_TYPE, accountType);
            intent.PutExtra(ARG_AUTH_TYPE, authTokenType);
            intent.PutExtra(ARG_IS_ADDING_NEW_ACCOUNT, true);
            intent.PutExtra("accountAuthenticatorResponse", response);

            Bundle bundle = new Bundle();
            bundle.PutParcelable("intent", intent);

            return bundle;
        }

        // Confirming credentials is not supported
        public override Bundle ConfirmCredentials(AccountAuthenticatorResponse response, Account account, Bundle options)
        {
            throw new NotSupportedException();
        }

        // Getting an authentication token
        public override Bundle GetAuthToken(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options)
        {

            // If the caller requested an authToken type we don't support, then return an error
            if (!authTokenType.Equals(AUTHTOKEN_TYPE_READ_ONLY) && !authTokenType.Equals(AUTHTOKEN_TYPE_FULL_ACCESS))
            {
                Bundle result = new Bundle();
                result.PutString(AccountManager.KeyErrorMessage, "invalid authTokenType");
                return result;
            }


            AccountManager am = AccountManager.Get(mContext);
            // PeekAuthToken reads only the token cached by AccountManager and makes no network
            // request.
            string authToken = am.PeekAuthToken(account, authTokenType);


            if (TextUtils.IsEmpty(authToken))
            {

                string password = am.GetPassword(account);
                if (password != null)
                {
                }
            }
            // If we get an authToken - we return it
            if (!TextUtils.IsEmpty(authToken))
            {
                Bundle result = new Bundle();
                result.PutString(AccountManager.KeyAccountName, account.Name);
                result.PutString(AccountManager.KeyAccountType, account.Type);
                result.PutString(AccountManager.KeyAuthtoken, authToken);
                return result;
            }

            // If we get here, then we couldn't access the user's password - so we
            // need to re-prompt them for their credentials.
            Intent i = new Intent(mContext, typeof(MainActivity));
            i.PutExtra("accountAuthenticatorResponse", response);
            i.PutExtra(ARG_ACCOUNT_TYPE, account.Type);
            i.PutExtra(ARG_AUTH_TYPE, authTokenType);
            i.PutExtra(ARG_ACCOUNT_NAME, account.Name);
            Bundle bundle = new Bundle();
            bundle.PutParcelable("intent", i);
            return bundle;
        }

        // Getting a label for the auth token
        public override string GetAuthTokenLabel(string authTokenType)
        {

            // An unknown type is echoed back with a suffix, for example "Write" gives "Write
            // (Label)".
            if (AUTHTOKEN_TYPE_FULL_ACCESS.Equals(authTokenType))
                return AUTHTOKEN_TYPE_FULL_ACCESS_LABEL;
            else if (AUTHTOKEN_TYPE_READ_ONLY.Equals(authTokenType))
                return AUTHTOKEN_TYPE_READ_ONLY_LABEL;
            else
                return authTokenType + " (Label)";
        }

        public override Bundle HasFeatures(AccountAuthenticatorResponse response, Account account, string[] features)
        {
            Bundle result = new Bundle();
            // "booleanResult" is the platform's boolean result key, so every feature query is
            // answered as not supported.
            result.PutBoolean("booleanResult", false);
            return result;
        }

        // Updating credentials is not supported
        public override Bundle UpdateCredentials(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options)
        {
            throw new NotSupportedException();
        }
    }
}

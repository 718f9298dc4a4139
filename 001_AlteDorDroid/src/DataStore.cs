/*
 * Keeps messages in a SQLite file and login credentials in the Android AccountManager. Both share
 * one static lock, so every instance serialises its calls. The parameterless constructor uses the
 * Forms context and the DbPath from App's Configs, and the Messages table is created on first
 * construction if it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using AlteDor.Droid;
using AlteDor.Mobile;
using SQLite;
using Xamarin.Forms;

namespace AlteDor.Droid
{

	internal class DataStore : IDataStore
	{
        SQLiteConnection _db;
        readonly Context _context;
        static readonly object Locker = new object();
        /// <summary>
        /// Credentials are stored under this account type, and only the first account found for it
        /// is read or removed.
        /// </summary>
        static string AccountType = "exampleaccount";

        public DataStore()
            : this(Forms.Context, ((App)App.Current).Configs)
        {
        }

        public DataStore(Context context, IConfigs configs)
        {
            _context = context;
            _db = new SQLiteConnection(configs.DbPath);
			if (!TableExists (_db, "Messages"))
				_db.CreateTable<Mobile.Models.Message> ();
        }

        bool TableExists (SQLiteConnection connection, string tablename)
        {
            // The table name is passed as a parameter, and the query returns null when no such
            // table exists.
            var query = connection.CreateCommand ("SELECT name FROM sqlite_master WHERE type='table' AND name=?", tablename);
            return query.ExecuteScalar<string>() != null;
        }

		// Deletes login username and password from an account manager instance
		public bool DeleteCredential()
		{
			lock (Locker)
			{
				try
				{
					AccountManager am = AccountManager.Get(_context);
					Account[] accounts = am.GetAccountsByType(AccountType);
					if(accounts.Length>0)
					{
						// Removal is requested with no callback, so true means the request was
						// made, not that it has finished.
						am.RemoveAccount(accounts[0],null,null);
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}

		}

		// Retrieve login from an account manager instance
		public Tuple<string,string> LoadCredential()
		{
			lock (Locker)
			{
				var am = AccountManager.Get (_context);
				var accounts = am.GetAccountsByType (AccountType);

				if (accounts.Length == 0)
					return null;

				// The password may be null if the account has none stored.
				return new Tuple<string, string>(accounts[0].Name, am.GetPassword (accounts [0]));
			}
		}

		// Store login into an account manager instance
		public bool SaveCredential(string username, string password)
		{
			lock (Locker)
			{
				if (!String.IsNullOrWhiteSpace (username) && !string.IsNullOrWhiteSpace (password)) {
					try {
						var am = AccountManager.Get (_context);
						Account account = new Account (username, AccountType);
						// AddAccountExplicitly returns false when the account already exists, so
						// saving the same username a second time returns false.
						bool retVal = am.AddAccountExplicitly (account, password, null);
						if(retVal)
							return true;
					} catch (Exception ex) {
						
					}
				}
				return false;
			}
		}

		// Counts how many messages are saved in the database
		public int CountMessages() {
			lock (Locker) {
				return _db.Table<Mobile.Models.Message>().Count();
			}
		}

		// Save a message into the database
		public bool SaveMessage(Mobile.Models.Message message)
		{
			lock (Locker)
			{
				// Insert returns the number of rows added, so true means one row was written.
				return _db.Insert(message)>0;
			}
		}

		public IEnumerable<Mobile.Models.Message> LoadMessages()
		{
			lock (Locker)
			{
				return _db.Table<Mobile.Models.Message>();
			}
		}

        public bool SaveMessage(Message message)
        {
            throw new NotSupportedException();
        }
    }
}

using SQLite.Net;
using SQLite.Net.Async;
using SQLite.Net.Interop;

namespace AlteDor
{
    /// <summary>
    /// Holds a synchronous and an asynchronous connection to the same database file. Currencies
    /// reads through both via App.db.
    /// </summary>
    public class DB
    {
        public static string StatusMessage { get; set; }
        public SQLiteAsyncConnection DBConnAsync;
        public SQLiteConnection DBConn;

        public DB(ISQLitePlatform sqlitePlatform, string dbPath)
        {
            if (DBConnAsync == null || DBConn == null)
            {
                // The async connection is given a factory that builds a locking connection,
                // separate from the synchronous one below.
                SQLiteAsyncConnection sqLiteAsyncConnection = new SQLiteAsyncConnection(() => { return new SQLiteConnectionWithLock(sqlitePlatform, new SQLiteConnectionString(dbPath, false)); });
                DBConnAsync = sqLiteAsyncConnection;

                SQLiteConnection sqLiteConnection = new SQLiteConnection(sqlitePlatform, dbPath);
                DBConn = sqLiteConnection;
            }
        }


    }
}

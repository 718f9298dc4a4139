/*
 * Opens two SQLite connections to the same file path, one asynchronous and one synchronous. On a
 * new instance both fields are null, so both connections always open.
 */
using SQLite;

namespace AlteDor
{
    public class DB
    {
        public static string StatusMessage { get; set; }
        public SQLiteAsyncConnection DBConnAsync;
        public SQLiteConnection DBConn;

        public DB(string dbPath)
        {
            if (DBConnAsync == null || DBConn == null)
            {
                // The async connection is separate from the synchronous one below.
                DBConnAsync = new SQLiteAsyncConnection(new SQLiteConnectionString(dbPath, false));

                DBConn = new SQLiteConnection(dbPath);
            }
        }


    }
}

/*
 * Wraps the Auth table of the SQLite connections in App.db, which the App constructor that takes a
 * database path creates. Reads query the connection directly, while inserts and updates go through
 * the CDataObject base and drop its success flag. The synchronous read turns any error into null,
 * but the asynchronous one lets errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;

namespace AlteDor.BLL
{
    /// <summary>
    /// Do not name this class to 'Auth'
    /// </summary>
    public class Auths : CDataObject<Auth>, IDisposable
    {
        // Synchronous methods.
        public List<Auth> Auths_SelectAll()
        {
            try
            {
                return  App.db.DBConn.Table<Auth>().ToList();
            }
            catch (Exception ex)
            {
                // A null result here means the read failed, which is different from an empty
                // table.
                return null;
            }
        }

        // Asynchronous methods.
        public async Task<List<Auth>> Auths_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Auth>().ToListAsync();
        }

        public void Auths_Insert(Auth row)
        {
            // The base method returns false on failure, but this wrapper discards that result.
            base.Insert(row);
        }

        public void Auths_InsertAll(List<Auth> rows)
        {
            base.InsertAll(rows);
        }

        public void Auths_Update(Auth row)
        {
            base.Update(row);
        }

        public void Auths_UpdateAll(List<Auth> rows)
        {
            base.UpdateAll(rows);
        }

        public void Dispose()
        {
        }
    }
}

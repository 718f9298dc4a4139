/*
 * Runs insert, update and delete for any row type on the shared SQLite connections in App.db,
 * either synchronously through DBConn or asynchronously through DBConnAsync. Every method catches
 * all exceptions and returns false, so callers learn only whether the call failed, never why. True
 * means only that nothing threw. If App.db is not set yet, the null access is caught as well and
 * the result is false.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace AlteDor
{
    public class CDataObject<T> where T : class
    {
        // Asynchronous interface.
        public virtual async Task<bool> InsertAsync(T row)
        {
            try
            {
                // Awaiting inside the try lets a faulted task throw here, so it becomes false
                // instead of reaching the caller.
                await App.db.DBConnAsync.InsertAsync(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual async Task<bool> InsertAllAsync(List<T> rows)
        {
            try
            {
                await App.db.DBConnAsync.InsertAllAsync(rows);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual async Task<bool> UpdateAsync(T row)
        {
            try
            {
                // The async update, like its synchronous twin, ignores how many rows were touched.
                await App.db.DBConnAsync.UpdateAsync(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual async Task<bool> UpdateAllAsync(List<T> rows)
        {
            try
            {
                await App.db.DBConnAsync.UpdateAllAsync(rows);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual async Task<bool> DeleteAsync(T row)
        {
            try
            {
                await App.db.DBConnAsync.DeleteAsync(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        // Synchronous interface.
        public virtual bool Insert(T row)
        {
            try
            {
                App.db.DBConn.Insert(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual bool InsertAll(List<T> rows)
        {
            try
            {
                App.db.DBConn.InsertAll(rows);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual bool Update(T row)
        {
            try
            {
                // The affected-row count is dropped, so an update that matches no stored row still
                // returns true.
                App.db.DBConn.Update(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual bool UpdateAll(List<T> rows)
        {
            try
            {
                App.db.DBConn.UpdateAll(rows);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public virtual bool Delete(T row)
        {
            try
            {
                App.db.DBConn.Delete(row);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes each of the given rows by its primary key; the other rows of the table stay.
        /// </summary>
        public virtual bool DeleteAll(List<T> rows)
        {
            try
            {
                // An empty list deletes nothing and returns true. A null list throws, which is
                // caught and gives false. The loop has no transaction, so if one delete throws
                // partway, the earlier rows stay deleted and the result is false.
                foreach (T row in rows)
                    App.db.DBConn.Delete(row);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

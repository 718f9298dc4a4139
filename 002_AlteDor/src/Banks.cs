using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;

namespace AlteDor
{
    /// <summary>
    /// Do not name this class to 'Bank'!
    /// </summary>
    public class Banks : CDataObject<Bank>, IDisposable
    {
        // Synchronous methods.
        public List<Bank> Bank_SelectAll()
        {
                // Has no try block, so a query error or a null App.db reaches the caller.
                return App.db.DBConn.Table<Bank>().ToList();
        }

        /// <summary>
        /// Reads the whole table and filters in memory; gives null when no bank has Code equal to
        /// cardPrefix.
        /// </summary>
        public Bank Bank_Select(int cardPrefix)
        {
            IEnumerable<Bank> banks = App.db.DBConn.Table<Bank>().ToList();

            return banks.Where(row => row.Code == cardPrefix).FirstOrDefault();
        }

        // Asynchronous methods.
        public async Task<List<Bank>> Bank_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Bank>().ToListAsync();
        }

        /// <summary>
        /// Insert failures are swallowed by the base class and the result is dropped here.
        /// </summary>
        public void Bank_Insert(Bank row)
        {
            base.Insert(row);
        }

        public void Bank_InsertAll(List<Bank> rows)
        {
            base.InsertAll(rows);
        }

        public void Bank_Update(Bank row)
        {
            base.Update(row);
        }

        public void Bank_UpdateAll(List<Bank> rows)
        {
            base.UpdateAll(rows);
        }

        /// <summary>
        /// Holds nothing to release; it exists so the class can be used in a using block.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

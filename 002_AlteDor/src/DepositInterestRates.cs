/*
 * Loads every DepositInterestRate row asynchronously over the shared App.db async connection.
 * Writes come from the inherited CDataObject base, and Dispose is empty.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Threading.Tasks;

namespace AlteDor
{
    public class DepositInterestRates : CDataObject<DepositInterestRate>, IDisposable
    { 
        //..........................................
        public async Task<List<DepositInterestRate>> DepositInterestRate_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<DepositInterestRate>().ToListAsync();
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Handles OtherDeposit rows with whole-table reads through App.db.DBConn or DBConnAsync, and
 * forwards inserts and updates to the inherited CDataObject methods. Among the data classes here
 * it is the only one that also exposes a delete. Dispose holds no resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;

namespace AlteDor
{
    public class OtherDeposits : CDataObject<OtherDeposit>, IDisposable
    {
        //........................................
        public List<OtherDeposit> OtherDeposit_SelectAll()
        {
            return App.db.DBConn.Table<OtherDeposit>().ToList();
        }


        public async Task<List<OtherDeposit>> OtherDeposit_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<OtherDeposit>().ToListAsync();
        }

        //........................................
        public void OtherDeposit_Insert(OtherDeposit row)
        {
            Insert(row);
        }

        public void OtherDeposit_InsertAll(List<OtherDeposit> rows)
        {
            InsertAll(rows);
        }
        //........................................
        public void OtherDeposit_Update(OtherDeposit row)
        {
            Update(row);
        }

        public void OtherDeposit_UpdateAll(List<OtherDeposit> rows)
        {
            UpdateAll(rows);
        }


        public void OtherDeposit_Delete(OtherDeposit row)
        {
            // The row is passed straight to the inherited Delete, with no existence check in this
            // class.
            Delete(row);
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Gives synchronous and asynchronous reads of every OtherCard row from the shared App.db
 * connections, with no filtering or ordering. Single and batch inserts and updates are forwarded
 * to the inherited CDataObject methods, and Dispose is empty, so disposing releases nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;

namespace AlteDor 
{ 
    public class OtherCards : CDataObject<OtherCard>, IDisposable
    {
        //.........................................................
        public async Task<List<OtherCard>> OtherCard_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<OtherCard>().ToListAsync();
        }

        public List<OtherCard> OtherCard_SelectAll()
        {
            return App.db.DBConn.Table<OtherCard>().ToList();
        }

        public void OtherCard_Insert(OtherCard row)
        {
            Insert(row);
        }

        /// <summary>
        /// The whole list goes to the inherited InsertAll in one call rather than through repeated
        /// OtherCard_Insert calls.
        /// </summary>
        public void OtherCard_InsertAll(List<OtherCard> rows)
        {
            InsertAll(rows);
        }
        //.........................................................
        public void OtherCard_Update(OtherCard row)
        {
            Update(row); 
        }

        public void OtherCard_UpdateAll(List<OtherCard> rows)
        {
            UpdateAll(rows);
        }

        public void Dispose()
        {
        }
    }
}

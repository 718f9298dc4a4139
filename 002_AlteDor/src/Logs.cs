/*
 * Queries and stores Log rows. Each synchronous reader loads the whole Log table through
 * App.db.DBConn, filters it in memory by the Type code and then reverses the result, so the rows
 * read last come first. The isNew checks use the same load-and-filter path to tell whether an
 * entry with a given type and reference is already logged. Writes are forwarded to the inherited
 * CDataObject methods, and Log_SelectAllAsync is the only reader that keeps the order the rows
 * were read in.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Threading.Tasks;
using System.Linq;

namespace AlteDor
{
    public class Logs : CDataObject<Log>, IDisposable
    { 
        //.........................................
        public List<Log> Log_SelectAll()
        {
            // Reverse works in place on the loaded list, so rows read as A, B, C are returned as
            // C, B, A.
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            rows.Reverse();
            return rows;
        }
        //.........................................
        public async Task<List<Log>> Log_SelectAllAsync()
        {
            // There is no Reverse here, unlike Log_SelectAll, so the rows keep the order the async
            // query returned.
            List<Log> rows = await App.db.DBConnAsync.Table<Log>().ToListAsync();
            //.........................................
            return rows;
        }


        public List<Log> Log_Card_SelectAll()
        {
            // The filter runs after ToList, so the full table is read even when only card transfer
            // entries are wanted.
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == (int)LogType.CardTransfer).ToList();
            matches.Reverse();
            return matches;
        }

        public List<Log> Log_Deposit_SelectAll()
        {
            // Type code 2 is the same code that Log_Deposit_isNew checks.
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 2).ToList();
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Loan_SelectAll()
        {

            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == (int)LogType.LoanPay).ToList();
            // Loan entries match LogType.LoanPay, the same value that Log_Loan_isNew checks.
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Balance_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 4).ToList();
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Bill_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 5).ToList();
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Credit_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 6).ToList();
            matches.Reverse();

            return matches;
        }


        public List<Log> Log_Charity_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 7).ToList();
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Ac_transfer_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == (int)LogType.DepositNT).ToList();
            matches.Reverse();

            return matches;
        }

        public List<Log> Log_Ac_Loan_SelectAll()
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // را در خروجی نمایش دهیم
            List<Log> matches = rows.Where(v => v.Type == 9).ToList();
            matches.Reverse();

            return matches;
        }








        public bool Log_Loan_isNew(string ReferenceNumber)
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // The comparison runs in memory, so a null ReferenceNumber argument matches rows whose
            // ReferenceNumber is null.
            List<Log> matches = rows.Where(v => v.Type == (int)LogType.LoanPay && v.ReferenceNumber == ReferenceNumber).ToList();
            // Any matching row means the reference is already logged, so the method returns false.
            // An empty table gives true.
            if (matches.Count() > 0)
            {
                return false;
            }
            return true;
        }

        public bool Log_Deposit_isNew(string ReferenceNumber)
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            List<Log> matches = rows.Where(v => v.Type == 2 && v.ReferenceNumber == ReferenceNumber).ToList();
            if (matches.Count() > 0)
            {
                return false;
            }
            return true;
        }

        public bool Log_Bill_isNew(string ReferenceNumber)
        {
            List<Log> rows = App.db.DBConn.Table<Log>().ToList();
            // The argument is compared with TrackingNumber, not ReferenceNumber, under the same
            // type code 5 that Log_Bill_SelectAll lists.
            List<Log> matches = rows.Where(v => v.Type == 5 && v.TrackingNumber == ReferenceNumber).ToList();
            if (matches.Count() > 0)
            {
                return false;
            }
            return true;
        }

        //.............................................
        public void Log_Insert(Log row)
        {
            // This class adds no duplicate check of its own; callers use the isNew methods for
            // that before inserting.
            Insert(row);
        }

        public void Log_InsertAll(List<Log> rows)
        {
            InsertAll(rows);
        }

        //.........................................
        public void Log_Update(Log row)
        {
            Update(row);
        }

        public void Log_UpdateAll(List<Log> rows)
        {
            UpdateAll(rows);
        }

        public void Dispose()
        {
        }
    }
}

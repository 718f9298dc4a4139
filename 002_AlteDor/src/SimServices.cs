/*
 * Wraps three SQLite tables (SimChargeType, Charity, Credit) in data classes that inherit
 * CDataObject<T> for Insert, InsertAll, Update and UpdateAll. Queries go through the shared
 * App.db.DBConn connection, or DBConnAsync for the async variants. Their Where filters are
 * sqlite-net expressions on Table<T>(). For SimChargeType and Charity, the UpdateAll methods
 * replace the whole table: they run a delete script and then insert the given rows. Every Dispose
 * body is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// SQLite
using SQLite;
using System.Threading.Tasks;


namespace AlteDor
{
    public class SimServices : CDataObject<SimChargeType>, IDisposable
    {
        /// <summary>
        /// Two-statement script: one deletes every SimChargeType row, the other deletes the table's
        /// sqlite_sequence entry so its AUTOINCREMENT counter can restart. SimChargeType_UpdateAll
        /// sends it in a single Execute call.
        /// </summary>
        internal virtual string SimServices_Truncate
        {
            get
            {
                return "DELETE FROM SimChargeType;    " + Environment.NewLine +
                        "DELETE FROM sqlite_sequence where name='SimChargeType';" + Environment.NewLine;
            }
        }

        public List<SimChargeType> SimServices_SelectAll()
        {
            return App.db.DBConn.Table<SimChargeType>().ToList();
        }
        /// <summary>
        /// Keeps rows whose ServiceID exactly equals sID.
        /// </summary>
        public List<SimChargeType> SimChargeType_FilterServiceID(string sID)
        {
            return App.db.DBConn.Table<SimChargeType>().Where(v => v.ServiceID.Equals(sID)).ToList();
        }
        

        public List<SimChargeType> SimChargeType_FilterForeignTitle(string foreignTitle)
        {
            return App.db.DBConn.Table<SimChargeType>().Where(v => v.ForeignTitle == foreignTitle).ToList();
        }
        public List<SimChargeType> SimChargeType_FilterTitle(string title)
        {
            return App.db.DBConn.Table<SimChargeType>().Where(v => v.Title== title).ToList();
        }
        /// <summary>
        /// Runs the same full-table read as SimServices_SelectAll, but on the async connection.
        /// </summary>
        public async Task<List<SimChargeType>> SimChargeType_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<SimChargeType>().ToListAsync();
        }

        public void SimChargeType_Insert(SimChargeType row)
        {
            Insert(row);
        }
        public void SimChargeType_InsertAll(List<SimChargeType> rows)
        {
            InsertAll(rows);
        }

 public void SimChargeType_Update(SimChargeType row)
        {
            Update(row);
        }
        /// <summary>
        /// Replaces rather than merges: it does not call the base UpdateAll.
        /// </summary>
        public void SimChargeType_UpdateAll(List<SimChargeType> rows)
        {
            // Must run before InsertAll so the table ends up holding only the given rows.
            // Otherwise the old rows would remain beside the new ones. An empty list leaves the
            // table empty.
            App.db.DBConn.Execute(SimServices_Truncate);
            InsertAll(rows);
        }
        public void Dispose()
        {
        }
    }



    public class Charities : CDataObject<Charity>, IDisposable
    {
        /// <summary>
        /// Same two-statement delete script as SimServices_Truncate, applied to the Charity table
        /// and its sqlite_sequence entry.
        /// </summary>
        internal virtual string Charity_Truncate
        {
            get
            {
                return "DELETE FROM Charity;    " + Environment.NewLine +
                        "DELETE FROM sqlite_sequence where name='Charity';" + Environment.NewLine;
            }
        }

        public List<Charity> Charity_SelectAll()
        {
            return App.db.DBConn.Table<Charity>().ToList();
        }
        public List<Charity> Charity_FilterName(string name)
        {
            return App.db.DBConn.Table<Charity>().Where(v => v.CharityName.Equals(name)).ToList();
        }

        public List<Charity> Charity_FilterProvince(int province)
        {
            return App.db.DBConn.Table<Charity>().Where(v => v.ProvinceID == province).ToList();
        }
        public List<Charity> Charity_FilterProvinceName(int province, string name)
        {
            return App.db.DBConn.Table<Charity>().Where(v => v.ProvinceID == province && v.CharityName.Equals(name)).ToList();
        }

        /// <summary>
        /// Takes city first and province second, the reverse of the column order in the filter.
        /// Callers passing positional ints must keep this order.
        /// </summary>
        public List<Charity> Charity_FilterCityProvince(int city, int province)
        {
            return App.db.DBConn.Table<Charity>().Where(v => v.ProvinceID == province && v.CityID == city ).ToList();
        }
        /// <summary>
        /// Every condition must hold: province, city and an exact CharityName match.
        /// </summary>
        public List<Charity> Charity_FilterCityProvinceName(int city, int province, string name)
        {
            return App.db.DBConn.Table<Charity>().Where(v => v.ProvinceID == province && v.CityID == city && v.CharityName.Equals(name)).ToList();
        }

        /// <summary>
        /// Reads the whole Charity table into memory and then filters with LINQ to objects. It
        /// returns the first row whose Code equals FirstDigit, or null when no row matches.
        /// </summary>
        public Charity Charity_Select(int FirstDigit)
        {
                return App.db.DBConn.Table<Charity>().ToList().Where(row => row.Code == FirstDigit).FirstOrDefault();
        }

        public async Task<List<Charity>> Charity_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Charity>().ToListAsync();
        }

        public void Charity_Insert(Charity row)
        {
            Insert(row);
        }
        public void Charity_InsertAll(List<Charity> rows)
        {
            InsertAll(rows);
        }

        public void Charity_Update(Charity row)
        {
            Update(row);
        }
        /// <summary>
        /// Same replace-all pattern as SimChargeType_UpdateAll: the delete script first, then
        /// InsertAll.
        /// </summary>
        public void Charity_UpdateAll(List<Charity> rows)
        {
            App.db.DBConn.Execute(Charity_Truncate);
            InsertAll(rows);
        }
        public void Dispose()
        {
        }
    }
  
    /// <summary>
    /// Has no truncate script. Its bulk update only updates existing rows and never clears the
    /// table.
    /// </summary>
    public class Credits : CDataObject<Credit>, IDisposable
    {
        public List<Credit> Credit_SelectAll()
        {
            return App.db.DBConn.Table<Credit>().ToList();
        }
        public async Task<List<Credit>> Credit_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Credit>().ToListAsync();
        }

        public void Credit_Insert(Credit row)
        {
            Insert(row);
        }
        public void Credit_InsertAll(List<Credit> rows)
        {
            InsertAll(rows);
        }

        public void Credit_Update(Credit row)
        {
            Update(row);
        }
        public void Credit_UpdateAll(List<Credit> rows)
        {
            // Delegates to the base UpdateAll, so rows missing from the list stay in the table.
            UpdateAll(rows);
        }


        public void Dispose()
        {
        }
    }

  

}

/*
 * Reads and writes City rows in the local SQLite database. Lookups query the shared App.db
 * connections, either synchronously through DBConn or asynchronously through DBConnAsync, while
 * inserts and updates are handed to the inherited CDataObject methods. Dispose is empty, so a
 * using block around this class releases nothing.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace AlteDor
{
    public class Cities : CDataObject<City>, IDisposable
    {
        public List<City> Cities_SelectAll()
        {
            return App.db.DBConn.Table<City>().ToList();                
        }
        
        public async Task<List<City>> Cities_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<City>().ToListAsync();
        } 
        //................................................  
        public int Cities_GetCityID(string name)
        {
            // The Where is part of the table query, so the name filter runs in the database. If
            // several cities share the name, only the first one returned is used.
            List<City> cities = App.db.DBConn.Table<City>().Where(v => v.Name.Equals(name)).ToList();
            if (cities.Count > 0)
            { 
                return cities[0].CityID;
            }
            else
            {
                // -1 marks a name with no match, so callers must check for it before using the
                // result as an ID.
                return -1;
            }
        }

        //................................................
        public List<City> Cities_SelectByProvinceID(int pId)
        {
            // An unknown province ID gives an empty list rather than an error.
            return App.db.DBConn.Table<City>().Where(v => v.ProvinceID == pId).ToList();
        }


        //......................................
        public void Cities_Insert(City row)
        {
            Insert(row);
        }


        public void Cities_InsertAll(List<City> rows)
        {
            InsertAll(rows);
        }
        //......................................
        public void Cities_Update(City row)
        {
            Update(row);
        }


        public void Cities_UpdateAll(List<City> rows)
        {
            UpdateAll(rows);
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Reads and writes Province rows through the shared App.db connections and the inherited
 * CDataObject<Province> members, and looks up a province's ID by its exact name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace AlteDor
{
    public class Provinces: CDataObject<Province>,IDisposable
    {

        public List<Province> Provinces_SelectAll()
        {
            return App.db.DBConn.Table<Province>().ToList();
        }
      
       public async Task<List<Province>> Provinces_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Province>().ToListAsync();
        }


       

       


        /// <summary>
        /// Returns the ProvinceID of the first row whose Name equals name exactly, or -1 when no
        /// row does. An unknown name gives -1, so callers must check the result before using it as
        /// a key.
        /// </summary>
        public int Provinces_GetProvinceID(string name)
        {
            List<Province> rows = App.db.DBConn.Table<Province>().Where(v => v.Name.Equals(name)).ToList();

            if (rows.Count > 0)
            {
                return rows[0].ProvinceID;
            }
            return -1;
        }
      
       
        public void Provinces_Insert(Province row)
        {
            this.Insert(row);
        }

        public void Provinces_InsertAll(List<Province> rows)
        {
            this.InsertAll(rows);
        }

        public void Provinces_Update(Province row)
        {
            this.Update(row);
        }

        public void Provinces_UpdateAll(List<Province> rows)
        {
            this.UpdateAll(rows);
        }
       
        public void Dispose()
        {
        }

    }
}

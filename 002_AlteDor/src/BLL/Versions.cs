/*
 * Reads and updates the local SQLite Version table, where each row ties one TbVersionID to an
 * IsUpdated flag. Every check method follows the same path. It loads all Version rows through the
 * synchronous App.db.DBConn connection, filters them in memory for one Version.TbVersion value,
 * and returns the first match's IsUpdated, or true when no row matches. Writes go through the
 * Insert, InsertAll, Update and UpdateAll members inherited from CDataObject<Version>.
 * Version_Update_ByID uses the same lookup before it calls Update.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Version = AlteDor.DTO.Version;

namespace AlteDor.BLL
{
    public class Versions : CDataObject<Version>, IDisposable
    {
        public List<Version> Version_SelectAll()
        {
            // Returns every row with no filter, and an empty table gives an empty list.
            return App.db.DBConn.Table<Version>().ToList();
        }
        #region "Async"
        public async Task<List<Version>> Version_SelectAllAsync()
        {
            // Runs the same query as Version_SelectAll, but on the async connection
            // App.db.DBConnAsync, so callers can await it without blocking.
            return await App.db.DBConnAsync.Table<Version>().ToListAsync();
        }

        #endregion

        public bool Version_Check_MessageTypes()
        {
            // The first ToList materialises the whole table, so the Where filter runs over objects
            // in memory rather than in SQL. If several rows share the id, only the first one read
            // decides the result.
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.MessageTypes).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                // A missing row is reported as true, the same answer as a row whose IsUpdated is
                // true.
                return true;
            }
        }
        /// <summary>
        /// This works like Version_Check_MessageTypes and differs only in the TbVersion value.
        /// Every check below down to DepositInterestRate repeats the same pattern.
        /// </summary>
        public bool Version_Check_Messages()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.Messages).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_Check_LogKinds()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.LogKinds).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_Check_Provinces()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.Provinces).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_check_Cities()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.Cities).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_check_Branches()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.Branches).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_check_SimCardChargeTypes()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.SimCardChargeTypes).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_check_Charities()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.Charities).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public bool Version_check_DepositInterestRate()
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == (int)Version.TbVersion.DepositInterestRate).ToList();
            if (list.Count > 0)
            {
                return list[0].IsUpdated;
            }
            else
            {
                return true;
            }
        }

        public void Version_Insert(Version row)
        {
            Insert(row);
        }

        public void Version_InsertAll(List<Version> rows)
        {
            InsertAll(rows);
        }

        public void Version_Update(Version row)
        {
            Update(row);
        }

        public void Version_UpdateAll(List<Version> rows)
        {
            UpdateAll(rows);
        }

        /// <summary>
        /// Finds the row by TbVersionID, sets its IsUpdated flag and writes it back with Update. If
        /// no row has that id, nothing is inserted and the call does nothing. For example,
        /// Version_Update_ByID((int)Version.TbVersion.Cities, false) makes a later
        /// Version_check_Cities return false, as long as a Cities row exists.
        /// </summary>
        public void Version_Update_ByID(int id, bool isUpdated)
        {
            List<Version> list = App.db.DBConn.Table<Version>().ToList().Where(v => v.TbVersionID == id).ToList();
            if (list.Count > 0)
            {
                list[0].IsUpdated = isUpdated;
                Update(list[0]);

            }
        }

        #region "IDisposable"

        public void Dispose()
        {
        }

        #endregion
    }
}

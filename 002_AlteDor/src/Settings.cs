/*
 * Stores app preferences as name/value string rows in the Setting table on the shared App.db
 * connection. Each Setting_Select method queries rows by SettingName, takes the first match and
 * falls back to a default when there is no row or its Value is null or empty. The fallbacks are a
 * DPI-scaled system size for the font, the literal text "null" for customer code and connection,
 * and an empty string for the rest. The matching Setting_Update methods build a fresh Setting with
 * a fixed SettingID and the same name and pass it to the inherited Update. Reads go by name and
 * writes carry an ID, so the two agree only when the stored row has that name and ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using AlteDor;
using AlteDor.Utility.Interfaces;
using SQLite;

namespace AlteDor
{
    public class Settings : CDataObject<Setting>, IDisposable
    {
        public List<Setting> Setting_SelectAll()
        {
            return App.db.DBConn.Table<Setting>().ToList<Setting>();
        }

        public double Setting_SelectFont()
        {
            // Only rows named font are returned; if several exist, the first in query order is
            // used.
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("font")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                // A Value that is not a number in the current culture makes Double.Parse throw.
                return Double.Parse(rows[0].Value.ToString());
            }
            else
            {
                // With no stored font, the Small named size for a Label is scaled by the value the
                // IGetDpi service returns; for example, a Small size of 14 and a factor of 2 give
                // 28.
                IGetDpi dpiService = DependencyService.Get<IGetDpi>();
                var dpi = dpiService.getDpi();
                return Device.GetNamedSize(NamedSize.Small, typeof(Label)) * dpi;
            }
        }

        public string Setting_SelectCustomerCode()
        {
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("CustomerCode")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                return rows[0].Value.ToString();
            }
            else
            {
                // The fallback is the four-letter string "null", not a null reference, so a caller
                // checking for null will not detect a missing code this way.
                return "null";
            }
        }

        public string Setting_SelectConnection()
        {
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("connection")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                return rows[0].Value.ToString();
            }
            else
            {
                // Same text fallback as for the customer code; Setting_Update_Connection stores
                // only net or sms.
                return "null";
            }
        }

        public string Setting_SelectHelp()
        {
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("BelroroHelp")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                return rows[0].Value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public string Setting_SelectVersionCode()
        {
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("VersionCode")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                return rows[0].Value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public string Setting_SelectVersionName()
        {
            var rows = (from row in App.db.DBConn.Table<Setting>()
                        where row.SettingName.Equals("VersionName")
                        select row).ToList<Setting>();
            if (rows.Count > 0 && !String.IsNullOrEmpty(rows[0].Value))
            {
                return rows[0].Value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public async Task<List<Setting>> Setting_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Setting>().ToListAsync();
        }

        public void Setting_Insert(Setting row)
        {
            this.Insert(row);
        }

        public void Setting_InsertAll(List<Setting> rows)
        {
            this.InsertAll(rows);
        }

        public void Setting_Update_Font(double fontSize)
        {
            // SettingID 1 is paired with the name font, and the value is written with the current
            // culture's number format, matching the parse in Setting_SelectFont.
            Setting setting = new Setting();
            setting.SettingID = 1;
            setting.SettingName = "font";
            setting.Value = fontSize.ToString();
            // The new object carries name and value together; no existing row is read first.
            this.Update(setting);
        }

        public void Setting_Update_Connection(string str)
        {
            Setting setting = new Setting();
            setting.SettingID = 2;
            setting.SettingName = "connection";
            // Only "net" or "sms" are kept. Any other input leaves the stored row as it is. A null
            // str throws.
            if (str.Equals("net") || str.Equals("sms"))
            {
                setting.Value = str;
                this.Update(setting);
            }
        }

        public void Setting_Update_Help(string str)
        {
            // IDs 3 to 6 follow the same pattern, and str is passed through unchecked, null
            // included.
            Setting setting = new Setting();
            setting.SettingID = 3;
            setting.SettingName = "BelroroHelp";
            setting.Value = str;
            this.Update(setting);
        }

        public void Setting_Update_VersionCode(string str)
        {
            Setting setting = new Setting();
            setting.SettingID = 4;
            setting.SettingName = "VersionCode";
            setting.Value = str;
            this.Update(setting);
        }

        public void Setting_Update_VersionName(string str)
        {
            Setting setting = new Setting();
            setting.SettingID = 5;
            setting.SettingName = "VersionName";
            setting.Value = str;
            this.Update(setting);
        }

        public void Setting_Update_CustomerCode(string customerCode)
        {
            Setting setting = new Setting();
            setting.SettingID = 6;
            setting.SettingName = "CustomerCode";
            // ToString on a string returns the same string, and a null customerCode throws here.
            setting.Value = customerCode.ToString();
            this.Update(setting);
        }

        public void Setting_Update(Setting row)
        {
            this.Update(row);
        }

        public void Setting_UpdateAll(List<Setting> rows)
        {
            this.UpdateAll(rows);
        }

        public void Dispose()
        {

        }

    }
}

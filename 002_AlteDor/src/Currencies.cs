/*
 * Reads cached currency rates from the local SQLite table and turns them into display rows with
 * formatted amounts and image sources. It decides whether the cache is stale by comparing the
 * stored date string of the first row with today's. When the table is empty or unreadable, the
 * date methods fall back to a default answer rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    /// <summary>
    /// Data access for the Currency table. Reads use App.db's synchronous or asynchronous
    /// connection; writes call Insert, InsertAll, Update and UpdateAll on this instance.
    /// </summary>
    public class Currencies : CDataObject<Currency>, IDisposable
    {
        public List<Currency> Currency_SelectAll()
        {
            return App.db.DBConn.Table<Currency>().ToList();
        }

        public async Task<List<Currency>> Currency_SelectAllAsync()
        {
            return await App.db.DBConnAsync.Table<Currency>().ToListAsync();
        }

        /// <summary>
        /// Each value is printed through ToString and parsed as a long before CUtility.SetCurrency
        /// formats it, so a rate must print as a whole number or the exception leaves the method.
        /// ShamsiDate is not copied.
        /// </summary>
        public async Task<List<HCurrency>> HCurrency_SelectAllAsync()
        {
            List<HCurrency> lst_HCurrency = new List<HCurrency>();

            List<Currency> lst_Currency = await App.db.DBConnAsync.Table<Currency>().ToListAsync();

            foreach (var item in lst_Currency)
            {
                lst_HCurrency.Add(new HCurrency()
                {
                    Category = item.Category,
                    CurrencyID = item.CurrencyID,
                    CurrencyName = item.CurrencyName,
                    CurrencyValue = string.Format("{0} {1}", CUtility.SetCurrency(long.Parse(item.CurrencyValue.ToString())), "ریال"),
                    Image = CUtility.Byte2ImageSource(item.Image)
                });
            }
            return lst_HCurrency;
        }

        public bool IsNeedToUpdate()
        {
            try
            {
                List<Currency> lst_Currency = Currency_SelectAll();
                // Slashes are stripped and both dates are compared as integers, which orders them
                // correctly only while both strings share the same digit layout. Only the first
                // row's date is checked. An empty table, a null date or a parse failure lands in
                // the catch, which reports that an update is needed.
                if (Int32.Parse(lst_Currency[0].ShamsiDate.Replace("/", "")) < Int32.Parse(CTimeUtility.FncToPersian(DateTime.Now).Replace("/", "")))
                    return true;
                else
                    return false;
            }
            catch
            {
                return true;
            }
        }

        public string LastUpdateDate_Select()
        {
            try
            {
                // On an empty table FirstOrDefault returns null and reading ShamsiDate throws, so
                // the catch answers with today's date string instead.
                return App.db.DBConn.Table<Currency>().FirstOrDefault().ShamsiDate;
            }
            catch
            {
                return CTimeUtility.FncToPersian(DateTime.Now);
            }
        }

        public void Currency_Insert(Currency row)
        {
            this.Insert(row);
        }

        public void Currency_InsertAll(List<Currency> rows)
        {
            this.InsertAll(rows);
        }

        public void Currency_Update(Currency row)
        {
            this.Update(row);
        }

        public void Currency_UpdateAll(List<Currency> rows)
        {
            this.UpdateAll(rows);
        }

        #region IDisposable Support
        public void Dispose()
        {

        }
        #endregion
    }
}

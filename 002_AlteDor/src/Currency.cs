/*
 * Defines Currency, the stored row with a numeric rate, raw image bytes and a date string. It also
 * defines HCurrency, the display form that Currencies builds with text amounts and an image
 * source.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    [Table("Currency")]
    public class Currency
    {
        [PrimaryKey, AutoIncrement]
        public int CurrencyID { get; set; }
        public string CurrencyName { get; set; }
        public double CurrencyValue { get; set; }
        public byte[] Image { get; set; }
        public string Category { get; set; }
        public string ShamsiDate { get; set; }
    }

    /// <summary>
    /// Its CurrencyValue holds already formatted text, not a number.
    /// </summary>
    public class HCurrency
    {
        [PrimaryKey, AutoIncrement]
        public int CurrencyID { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencyValue { get; set; }
        public ImageSource Image { get; set; }
        public string Category { get; set; }
        public string ShamsiDate { get; set; }
    }
}

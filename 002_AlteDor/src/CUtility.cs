/*
 * Small static helpers: turning a byte array into an Xamarin.Forms ImageSource, formatting a long
 * as a grouped number without a currency symbol, and reversing a string.
 */
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace AlteDor
{
    public class CUtility
    {
        public static ImageSource Byte2ImageSource(byte[] bytes)
        {
            try
            {
                // A null array gives a null ImageSource instead of an exception, so an Image bound
                // to it shows nothing.
                if (bytes == null)
                {
                    return null;
                }


                // FromStream stores a factory, so a new MemoryStream over the same array is made
                // each time the lambda runs.
                return ImageSource.FromStream(() => (new MemoryStream(bytes)));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the invariant currency format with no decimals and strips the generic currency sign
        /// and parentheses. For example, 1234567 gives "1,234,567", and -1234 gives "1,234".
        /// </summary>
        public static string SetCurrency(long value)
        {
            NumberFormatInfo currencyInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            currencyInfo.NumberGroupSeparator = ",";
            currencyInfo.CurrencyDecimalDigits = 0;
            return value.ToString("C", currencyInfo).Replace("(", "").Replace("¤", "").Replace(")", "");


        }

        public static string Reverse(string s)
        {
            // Reverses the UTF-16 chars of s. An empty string gives an empty string.
            char[] chars = s.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}

// Stand-in for the PersianCalendarPlus package's PerCalPlus (Gregorian <-> Persian solar dates), with the three
// methods the app calls, over System.Globalization.PersianCalendar. Digits are always Latin (0-9).
using System;
using System.Globalization;

namespace PersianCalendarPlus
{
    public static class PerCalPlus
    {
        private static readonly PersianCalendar Calendar = new PersianCalendar();

        /// <summary>
        /// Month names, Farvardin first, spelt as in the app's DatePickerPersian.months, whose
        /// getMonthCode reads them back.
        /// </summary>
        private static readonly string[] MonthNames =
        {
            "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
            "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند"
        };

        /// <summary>
        /// Weekday names in DayOfWeek order, Sunday first. None holds a '-' or a space, which the
        /// long format uses as separators ("سه‌شنبه" is joined with a zero-width non-joiner).
        /// </summary>
        private static readonly string[] DayNames =
        {
            "یکشنبه", "دوشنبه", "سه\u200Cشنبه", "چهارشنبه", "پنجشنبه", "جمعه", "شنبه"
        };

        /// <summary>
        /// The Persian date as "yyyy/MM/dd", month and day two digits: 2024-07-30 gives "1403/05/09".
        /// </summary>
        public static string GregorianDateToPersian(this DateTime date)
        {
            return Calendar.GetYear(date).ToString("D4", CultureInfo.InvariantCulture) + "/"
                + Calendar.GetMonth(date).ToString("D2", CultureInfo.InvariantCulture) + "/"
                + Calendar.GetDayOfMonth(date).ToString("D2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The Persian date as "weekday - day monthname - year", day without a leading zero:
        /// 2024-07-30 gives "سه‌شنبه - 9 مرداد - 1403".
        /// </summary>
        public static string GregorianDateToPersianLong(DateTime date)
        {
            return DayNames[(int)Calendar.GetDayOfWeek(date)] + " - "
                + Calendar.GetDayOfMonth(date).ToString(CultureInfo.InvariantCulture) + " "
                + MonthNames[Calendar.GetMonth(date) - 1] + " - "
                + Calendar.GetYear(date).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Midnight at the start of the given Persian day (Kind Unspecified). Throws
        /// ArgumentOutOfRangeException for a day that does not exist.
        /// </summary>
        public static DateTime PersianDateToGregorian(int year, int month, int day)
        {
            return Calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
        }
    }
}

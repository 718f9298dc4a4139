using PersianCalendarPlus;
using System;

namespace AlteDor
{
    /// <summary>
    /// ابزار تبدیل تاریخ و زمان
    /// </summary>
    public interface ITimeUtility
    {
        #region Convert dates
        /// <summary>
        /// تبدیل تاریخ شمسی به میلادی
        /// </summary>
        DateTime FncToGregorian(string PersianDate);
        /// <summary>
        /// تبدیل تاریخ شمسی به میلادی
        /// </summary>
        DateTime FncToGregorian(int PersianYear, int PersianMonth, int PersianDay);
        /// <summary>
        /// تبدیل تاریخ میلادی به شمسی
        /// </summary>
        string FncToPersian(DateTime GregorianDate);
        /// <summary>
        /// تبدیل تاریخ میلادی به شمسی
        /// </summary>
        string FncToPersian(DateTime GregorianDate, CEnums.DateFormat Format);
        /// <summary>
        /// Get Persian Day name
        /// </summary>
        string FncDayNamePersian(DateTime date);
        /// <summary>
        /// Get Persian Day name
        /// </summary> 
        string FncDayNamePersian(int Index);
        /// <summary>
        /// Get Persian Month name
        /// </summary> 
        string FncMonthNamePersian(DateTime date);
        /// <summary>
        /// Get Persian Month name
        /// </summary>
        string FncMonthNamePersian(int Index);
        /// <summary>
        /// دریافت روز های هفته براساس  تقویم شمسی
        /// </summary>
        int FncDaysOfWeekPersian(DateTime date);
        /// <summary>
        /// Get number of days in Persian year
        /// </summary>
        int FncDaysOfYearPersian(DateTime date);
        /// <summary>
        /// دریافت روز های هفته براساس  تقویم میلادی
        /// </summary>
        int FncDaysOfWeekGregorian(DateTime date);
        /// <summary>
        /// Get enum of days number day week
        /// </summary>
        int FncDaysOfWeekGregorian(DayOfWeek value);

        /// <summary>
        /// Inverse of the int overload above: maps a number back to a DayOfWeek.
        /// </summary>
        DayOfWeek FncDaysOfWeekGregorian(int value);
        /// <summary>
        /// Get number of days in year
        /// </summary>
        int FncDaysOfYearGregorian(DateTime date);
        /// <summary>
        /// Get number of days in persian month
        /// </summary>
        int FncDaysOfMonthPersian(DateTime date);
        /// <summary>
        /// Get number of days in gregaorian month
        /// </summary>
        int FncDaysOfMonthGregorian(DateTime date);
        /// <summary>
        /// Get number of days into specified month and year
        /// </summary>
        int FncDaysInMonthPersian(int Year, int Month);
        /// <summary>
        /// Get persian month
        /// </summary>
        int FncMonthOfYearPersian(DateTime date);
        /// <summary>
        /// Get gregaorian month
        /// </summary> 
        int FncMonthOfYearGregorian(DateTime date);
        /// <summary>
        /// Persian year of the given Gregorian date.
        /// </summary>
        int FncToPersianYear(DateTime date);
        /// <summary>
        /// Persian month number of the given Gregorian date.
        /// </summary>
        int FncToPersianMonth(DateTime date); 
         
        #endregion
    }

    /// <summary>
    /// میزان امنیت رمز عبور
    /// </summary>
    public enum PasswordScore
    {
        /// <summary>
        /// Zero means nothing was entered; the other scores rise by one each step, so they can be
        /// compared as numbers.
        /// </summary>
        Blank = 0,
        VeryWeak = 1,
        Weak = 2,
        Medium = 3,
        Strong = 4,
        /// <summary>
        /// Highest score; the scale runs from 0 to 5.
        /// </summary>
        VeryStrong = 5
    }
}

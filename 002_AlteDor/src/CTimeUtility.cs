/*
 * A static facade over date conversion between the Persian and Gregorian calendars. Each method
 * looks up the ITimeUtility implementation registered with the Xamarin.Forms DependencyService on
 * every call and passes its arguments through unchanged, returning that result directly. No
 * conversion, validation or caching happens here, so ranges, formats and errors are whatever the
 * registered implementation defines. Callers can therefore use these methods from shared code,
 * while the calendar work is done by the implementation registered for the running platform.
 */
using System;
using Xamarin.Forms;

namespace AlteDor
{
    public static class CTimeUtility
    {

        /// <summary>
        /// Takes the whole Persian date as one string, whose expected layout is set by the
        /// registered implementation.
        /// </summary>
        public static DateTime FncToGregorian(string P_PersianDate)
        {
            return DependencyService.Get<ITimeUtility>().FncToGregorian(P_PersianDate);
        }

        /// <summary>
        /// Takes the Persian date as separate year, month and day numbers instead of a string.
        /// </summary>
        public static DateTime FncToGregorian(int P_PersianYear, int P_PersianMonth, int P_PersianDay)
        {
            return DependencyService.Get<ITimeUtility>().FncToGregorian(P_PersianYear,P_PersianMonth,P_PersianDay);
        }

        public static string FncToPersian(DateTime P_GregorianDate)
        {
            return DependencyService.Get<ITimeUtility>().FncToPersian(P_GregorianDate);
        }

        /// <summary>
        /// P_Format picks one of the CEnums.DateFormat layouts. The overload without it leaves the
        /// layout to the implementation.
        /// </summary>
        public static string FncToPersian(DateTime P_GregorianDate, CEnums.DateFormat P_Format)
        {
            return DependencyService.Get<ITimeUtility>().FncToPersian(P_GregorianDate, P_Format);
        }

        public static string FncDayNamePersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDayNamePersian(P_Date);
        }

        /// <summary>
        /// Takes a day index instead of a date. The valid range of the index is set by the
        /// implementation.
        /// </summary>
        public static string FncDayNamePersian(int P_Index)
        {
            return DependencyService.Get<ITimeUtility>().FncDayNamePersian(P_Index);
        }

        public static string FncMonthNamePersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncMonthNamePersian(P_Date);
        }

        public static string FncMonthNamePersian(int P_Index)
        {
            return DependencyService.Get<ITimeUtility>().FncMonthNamePersian(P_Index);
        }
        /// <summary>
        /// Persian counterpart of FncDaysOfWeekGregorian(DateTime), returning a number rather than
        /// a name.
        /// </summary>
        public static int FncDaysOfWeekPersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfWeekPersian(P_Date);
        }

        public static int FncDaysOfYearPersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfYearPersian(P_Date);
        }

        public static int FncDaysOfWeekGregorian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfWeekGregorian(P_Date);
        }

        /// <summary>
        /// This overload and the next one convert in opposite directions, DayOfWeek to int and int
        /// to DayOfWeek. Both use the same implementation, so a round trip depends on that
        /// implementation's numbering.
        /// </summary>
        public static int FncDaysOfWeekGregorian(DayOfWeek P_Value)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfWeekGregorian(P_Value);
        }

        public static DayOfWeek FncDaysOfWeekGregorian(int P_Value)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfWeekGregorian(P_Value);
        }

        public static int FncDaysOfYearGregorian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfYearGregorian(P_Date);
        }

        /// <summary>
        /// Takes a date, unlike FncDaysInMonthPersian, which takes a Persian year and month
        /// directly.
        /// </summary>
        public static int FncDaysOfMonthPersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfMonthPersian(P_Date);
        }

        public static int FncDaysOfMonthGregorian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysOfMonthGregorian(P_Date);
        }

        public static int FncDaysInMonthPersian(int P_Year, int P_Month)
        {
            return DependencyService.Get<ITimeUtility>().FncDaysInMonthPersian(P_Year, P_Month);
        }

        public static int FncMonthOfYearPersian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncMonthOfYearPersian(P_Date);
        }

        public static int FncMonthOfYearGregorian(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncMonthOfYearGregorian(P_Date);
        }

        /// <summary>
        /// This and FncToPersianMonth return single Persian calendar parts of a Gregorian DateTime
        /// as integers.
        /// </summary>
        public static int FncToPersianYear(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncToPersianYear(P_Date);
        }

        public static int FncToPersianMonth(DateTime P_Date)
        {
            return DependencyService.Get<ITimeUtility>().FncToPersianMonth(P_Date);
        }







    }
}

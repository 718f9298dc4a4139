/*
 * Two nested enums: units for date intervals, and the output formats passed to
 * CTimeUtility.FncToPersian.
 */
namespace AlteDor
{
    public class CEnums
    {
        public enum DateInterval
        {
            Millisecond,
            Second,
            Minute,
            Hour,
            Day
        }

        public enum DateFormat
        {
            yymmdd,
            yyyymmdd,
            DDddMMyyyy,
            PWDPMY
        }
    }
}

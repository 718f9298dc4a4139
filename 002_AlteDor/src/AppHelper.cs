/*
 * Holds one app-wide, settable IFastCellCache reference, which is null until assigned.
 */
using TwinTechs.Controls; 

namespace AlteDor
{
    public static class AppHelper
    {
        public static IFastCellCache FastCellCache { get; set; }
    }
}

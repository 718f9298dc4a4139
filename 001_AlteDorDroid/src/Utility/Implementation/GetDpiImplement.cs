/*
 * Gives the shared code a ratio that undoes the user's font scaling.
 */
using AlteDor.Utility.Interfaces;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.GetDpiImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    class GetDpiImplement : IGetDpi
    {


        public float getDpi()
        {

            var display = Android.App.Application.Context.Resources.DisplayMetrics;
            var density = display.Density;
            var scaledDensity = display.ScaledDensity;

            // ScaledDensity is Density times the font scale, so density 2.0 and scaled density 2.6
            // return about 0.77.
            return density / scaledDensity;
        }
    }
}

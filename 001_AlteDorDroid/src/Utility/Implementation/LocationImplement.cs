using AlteDor.Droid.Utility.Services;
using Xamarin.Forms;
using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.LocationImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    /// <summary>
    /// Returns a two-element array of latitude then longitude, read once from a new
    /// GpsTrackerService.
    /// </summary>
    class LocationImplement : ILocation
    {
        GpsTrackerService gps;
        public double[] request()
        {

            // Index 0 holds latitude and index 1 holds longitude.
            double[] location = new double[2];

            gps = new GpsTrackerService(Android.App.Application.Context);

            // check if GPS enabled     
            if (gps.canGetLocation())
            {

                location[0] = gps.getLatitude();
                location[1] = gps.getLongitude();
            }
            else
            {
                // can't get location
                location[0] = 0d;
                // When no location can be read, both entries are 0, which callers receive as the
                // coordinates 0,0.
                location[1] = 0d;
            }

            // Tracking is stopped on both branches before returning.
            gps.stopUsingGPS();

            return location;

        }



    }
}

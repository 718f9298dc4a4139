namespace AlteDor.Droid.Utility.Services
{
    using System;

    using Android.Content;
    using Android.Locations;
    using Android.OS;
    using Android.App;

    /// <summary>
    /// This is created directly with a context rather than started by Android. The constructor
    /// queries location straight away.
    /// </summary>
    public class GpsTrackerService : Service, ILocationListener

    {
        Context mContext;

        // Flag for GPS status
        bool isGPSEnabled;

        // Flag for network status
        bool isNetworkEnabled;

        // Flag for whether a location can be obtained
        bool canGetLocations;

        // Location
        Location location;

        // Latitude
        double latitude;

        // Longitude
        double longitude;

        // How many Meters until update is triggers
        static long MIN_DISTANCE_CHANGE_FOR_UPDATES = 10; // 10 meters

        // How many milliseconds until update is triggers
        static long MIN_TIME_BW_UPDATES = 1000 * 60 * 1; // 1 minute

        // Declaring a Location Manager
        LocationManager locationManager;

        public GpsTrackerService(Context context)
        {
            this.mContext = context;
            getLocation();
        }

        public Android.Locations.Location getLocation()
        {
            try
            {

                this.locationManager = (LocationManager)this.mContext.GetSystemService(Android.Content.Context.LocationService);

                // Getting GPS status
                this.isGPSEnabled = this.locationManager.IsProviderEnabled(LocationManager.GpsProvider);

                // Getting network status
                this.isNetworkEnabled = this.locationManager.IsProviderEnabled(LocationManager.NetworkProvider);

                // This is the only place canGetLocations is set, so once true it stays true for
                // this instance.
                if (this.isGPSEnabled || this.isNetworkEnabled)
                {
                    this.canGetLocations = true;

                    // First try to get location via Network
                    if (this.isNetworkEnabled)
                    {
                        // Updates come at most every 60000 ms and after 10 m of movement. The
                        // listener callbacks below are empty, so the stored location changes only
                        // when getLocation runs again.
                        this.locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, MIN_TIME_BW_UPDATES,
                            MIN_DISTANCE_CHANGE_FOR_UPDATES, this);
                        if (this.locationManager != null)
                        {
                            this.location = this.locationManager.GetLastKnownLocation(LocationManager.NetworkProvider);
                            if (this.location != null)
                            {
                                this.latitude = this.location.Latitude;
                                this.longitude = this.location.Longitude;

                            }
                        }
                    }

                    // GPS is tried only when the network provider gave no last known fix.
                    if (this.isGPSEnabled && this.location == null)
                    {
                        this.locationManager.RequestLocationUpdates(LocationManager.GpsProvider, MIN_TIME_BW_UPDATES,
                            MIN_DISTANCE_CHANGE_FOR_UPDATES, this);
                        if (this.locationManager != null)
                        {
                            this.location = this.locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
                            if (this.location != null)
                            {
                                this.latitude = this.location.Latitude;
                                this.longitude = this.location.Longitude;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // eat this, if cannot find location returns nulls.
            }

            // This is null when both providers are off, no last known fix exists, or an exception
            // was caught.
            return this.location;
        }

        /// <summary>
        /// Stop using GPS listener. 
        /// Calling this method will stop using GPS in your app.
        /// </summary>
        public void stopUsingGPS()
        {
            // Does nothing if the location manager was never obtained.
            if (this.locationManager != null)
            {
                this.locationManager.RemoveUpdates(this);
            }
        }

        /// <summary>
        /// Function to get latitude
        /// </summary>
        /// <returns>
        /// The get latitude.
        /// </returns>
        public double getLatitude()
        {
            // With no fix, this returns the last cached value, which starts at 0.
            if (this.location != null)
            {
                this.latitude = this.location.Latitude;
            }

            return this.latitude;
        }

        /// <summary>
        /// Function to get longitude
        /// </summary>
        /// <returns>
        /// The get longitude.
        /// </returns>
        public double getLongitude()
        {
            // With no fix, this returns the last cached value, which starts at 0.
            if (this.location != null)
            {
                this.longitude = this.location.Longitude;
            }

            return this.longitude;
        }

        /// <summary>
        /// Function to check GPS/wifi enabled
        /// </summary>
        /// <returns>
        /// The can get location.
        /// </returns>
        public bool canGetLocation()
        {
            return this.canGetLocations;
        }

        /// <summary>
        /// Function to show settings alert dialog
        /// On pressing Settings button will lauch Settings Options.
        /// </summary>
        public void showSettingsAlert()
        {
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.mContext);

            // Setting Dialog Title
            alertDialog.SetTitle("GPS is settings");

            // Setting Dialog Message
            alertDialog.SetMessage("GPS is not enabled. Do you want to go to settings menu?");

            // On pressing Settings button
            alertDialog.SetPositiveButton(
                "Settings",
                (senderAlert, args) =>
                    {
                        // Opens the system screen where the user can turn location providers on.
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);

                        this.mContext.StartActivity(intent);
                    });

            // on pressing cancel button
            alertDialog.SetNegativeButton("Cancel", (senderAlert, args) => { });

            // Showing Alert Message
            alertDialog.Show();
        }

        /// <summary>
        /// Binding isn't supported, so null is returned.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }


        public void OnLocationChanged(Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }
    }
}

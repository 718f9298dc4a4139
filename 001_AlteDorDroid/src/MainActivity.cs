/*
 * Starts the Forms app. It forces an English locale, initialises the dialog library, registers the
 * Android services with DependencyService and sets the shared cell cache before Forms.Init. It
 * then records the screen size in density-independent units on App, loads App with a local
 * database path and starts MqttService from a background task.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using AlteDor.Droid;
using Xamarin.Forms;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Net;
using Java.Lang;
using System.Threading.Tasks;
using TwinTechs.Controls;
using Acr.UserDialogs;
using TwinTechsLib;
using AlteDor;

[assembly: Dependency(typeof(IConfigs))]
[assembly: Dependency(typeof(DataStore))]
[assembly: Dependency(typeof(Register))]

namespace AlteDor.Droid
{
    [Activity(Label = "همراه بانک نمونه", Icon = "@drawable/icon", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsApplicationActivity
    {
        public const string HOCKEYAPP_APPID = "YOUR_HOCKEYAPP_APP_ID";
        /// <summary>
        /// Log tag built from the app name and this class name.
        /// </summary>
        private static readonly string TAG = GlobalConfigs.Configs.AppName + typeof(MainActivity).Name;
        public static Context mContext;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Static, so other code can reach the running activity.
            mContext = this;
            getDeviceName();
            // Applied before Forms.Init and LoadApplication, so resources and formatting load with
            // the "en" locale.
            changeLocale();
            UserDialogs.Init(this);

            DependencyService.Register<Configs>();
            DependencyService.Register<DataStore>();
            DependencyService.Register<Register>();
            AppHelper.FastCellCache = FastCellCache.Instance;
            // Must follow the registrations and precede LoadApplication, which needs Forms
            // initialised.
            Forms.Init(this, bundle);

            int dwidth = Resources.DisplayMetrics.WidthPixels;
            float density = Resources.DisplayMetrics.Density;
            // Pixels to dp, for example 1080 px at density 3 gives (1080 - 0.5) / 3 ≈ 359.8.
            double width = (dwidth - 0.5f) / density;
            App.ScreenWidth = width;

            int dheight = Resources.DisplayMetrics.HeightPixels;
            double height = (dheight - 0.5f) / density;
            App.ScreenHeight = height;

            // App gets AlteDorDB.db3, a different file name from the one Configs.DbPath builds.
            var path = FileAccessHelper.GetLocalFilePath("AlteDorDB.db3");
            LoadApplication(new App(path));
            // Started off the UI thread with the application context, as the boot receiver also
            // does.
            new Task(() =>
            {


                var intent = new Intent(Android.App.Application.Context, typeof(MqttService));
                Android.App.Application.Context.StartService(intent);

              
            }).Start();


        }



        protected override void OnResume()
        {
            base.OnResume();
        }
        private void changeLocale()
        {

            // Also replaces the Java default locale, which affects number and date formatting
            // across the process.
            Java.Util.Locale myLocale = new Java.Util.Locale("en");
            Java.Util.Locale.Default = myLocale;

            Android.Content.Res.Configuration conf = BaseContext.Resources.Configuration;
            conf.Locale = myLocale;
            BaseContext.Resources.UpdateConfiguration(conf, BaseContext.Resources.DisplayMetrics);
        }
        public string getDeviceName()
        {
            string manufacturer = Android.OS.Build.Manufacturer;
            string model = Android.OS.Build.Model;
            // Only the model is returned.
            return model;
        }
    }
}

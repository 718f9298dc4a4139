/*
 * A launcher activity that keeps no history shows the logo, then starts a thread-pool timer whose
 * callback counts ticks in a SplashTimerState shared through the timer's state argument. On the
 * fifth tick it opens MainActivity and disposes of the timer.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Graphics;
using System.Threading;

namespace AlteDor.Droid
{
    [Activity(Theme = "@style/Theme.Splash2", Icon = "@drawable/icon", MainLauncher = true, NoHistory = true,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ImageView imageView = new ImageView(this);
            imageView.SetPadding(50, 100, 50, 100);
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView.SetImageResource(Resource.Drawable.altedor_logo);
            SetContentView(imageView);
            SplashTimerState s = new SplashTimerState();

            TimerCallback tcb = CheckStatus;
            // A due time of 0 fires the first tick at once and then every 100 ms, so the fifth
            // tick, which opens MainActivity, comes about 400 ms after creation.
            System.Threading.Timer stateTimer = new System.Threading.Timer(tcb, s, 0, 100);
            s.timer = stateTimer;
        }

        private void CheckStatus(Object state)
        {
            ((SplashTimerState)state).counter++;
            // The check is for equality, so a tick already queued when the timer is disposed
            // pushes the counter to 6 and does nothing more.
            if (((SplashTimerState)state).counter == 5)
            {
                StartActivity(typeof(MainActivity));
                ((SplashTimerState)state).timer.Dispose();
                ((SplashTimerState)state).timer = null;
            }
        }
    }
    /// <summary>
    /// State passed to every timer callback: the counter holds the tick count, and timer lets the
    /// callback dispose of the timer that is calling it.
    /// </summary>
    class SplashTimerState
    {
        public int counter = 0;
        public System.Threading.Timer timer;
    }
}

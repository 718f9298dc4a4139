using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using AlteDor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AlteDor.Tests
{
    // Acting on the running app as a user does: on its main thread, through the pages' own controls.
    public static class Ui
    {
        public static RecordingUserDialogs Dialogs => (RecordingUserDialogs)UserDialogs.Instance;

        public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        /// <summary>The page in view: the top modal page, else the top of the navigation stack.</summary>
        public static Page Top => MainThread.Run(() => Navigation.Navigation.ModalStack.LastOrDefault() ?? Navigation.CurrentPage);

        public static T WaitForPage<T>() where T : Page
        {
            AppFixture.WaitFor(() => Top is T);
            return (T)Top;
        }

        public static T Find<T>(Element page, string name) where T : Element => MainThread.Run(() => page.FindByName<T>(name));

        /// <summary>The elements under root, depth first (call it on the main thread).</summary>
        public static IEnumerable<Element> Descendants(Element root) =>
            ((IElementController)root).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The element under root whose AutomationId is id: the XAML names some controls only by the handler they run.</summary>
        public static T ByAutomationId<T>(Element root, string id) where T : Element =>
            MainThread.Run(() => Descendants(root).OfType<T>().First(e => e.AutomationId == id));

        /// <summary>Whether the view and every element above it are visible.</summary>
        public static bool Shown(VisualElement view) => MainThread.Run(() =>
        {
            for (Element e = view; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        });

        public static void Type(Entry entry, string text) => MainThread.Run(() => entry.Text = text);

        public static void Click(Button button) => MainThread.Run(() => ((IButtonController)button).SendClicked());

        /// <summary>Taps a view through its tap recognizers.</summary>
        public static void Tap(View view) => MainThread.Run(() =>
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        });

        /// <summary>Waits for a dialog of kind T (Acr's) that satisfies match, shown after the call started.</summary>
        public static T WaitForDialog<T>(Func<T, bool> match = null) where T : class
        {
            T found = null;
            AppFixture.WaitFor(() => (found = Dialogs.Shown.OfType<T>().LastOrDefault(d => match == null || match(d))) != null);
            return found;
        }

        /// <summary>Waits for an alert (Acr's Alert or the page's DisplayAlert) whose message contains text.</summary>
        public static void WaitForAlert(string text)
        {
            AppFixture.WaitFor(() => Dialogs.Shown.OfType<AlertShown>().Any(a => a.Message?.Contains(text) == true)
                || Xamarin.Forms.Platform.Android.Dialogs.Shown.OfType<Xamarin.Forms.Internals.AlertArguments>().Any(a => a.Message?.Contains(text) == true));
        }

        /// <summary>Waits until the main thread has no work waiting or running.</summary>
        public static void Settle() => AppFixture.WaitFor(() => !MainThread.Busy);

        /// <summary>Back to the main page, logged out, with no dialog kept.</summary>
        public static void Reset()
        {
            Settle();
            MainThread.Run(async () =>
            {
                while (Navigation.Navigation.ModalStack.Count > 0)
                    await Navigation.Navigation.PopModalAsync();
                await Navigation.PopToRootAsync();
            });
            AppFixture.WaitFor(() => Top is pgMain2);
            Settle();
            MainThread.Run(() => ViewModels.appViewModel.LoginStatus = false);
            // no tile waits for a login any more
            typeof(pgMain2).GetField("menuIsClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Navigation.RootPage, false);
            YaghutWebservice.SessionID = string.Empty;
            YaghutWebservice.CustomerCode = string.Empty;
            Dialogs.Clear();
            lock (Xamarin.Forms.Platform.Android.Dialogs.Shown) Xamarin.Forms.Platform.Android.Dialogs.Shown.Clear();
        }

        /// <summary>Logs in on the main page with its username and password entries and its login button.</summary>
        public static void LogIn(string username = "ali", string password = "Ali@12345")
        {
            var main = (pgMain2)Navigation.RootPage;
            Type(Find<AdvEntry>(main, "usernameEntry"), username);
            Type(Find<AdvEntry>(main, "passwordEntry"), password);
            Click(Find<Button>(main, "btn_Login"));
            // and until the login has opened the page of the tile that asked for it (it then clears pendingItem)
            AppFixture.WaitFor(() => ViewModels.appViewModel.LoginStatus && main.pendingItem == 0, 20);
        }
    }
}

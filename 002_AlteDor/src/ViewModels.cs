/*
 * Keeps one shared instance of each view model in static fields, created once before the class is
 * first used. Every page reading ViewModels therefore works on the same objects, and
 * ErrorsViewModel reaches AppViewModel through it.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SQLite;

namespace AlteDor
{
    public static class ViewModels
    {
        public static TransferDepositViewModel transferDepositViewModel = new TransferDepositViewModel();
        public static TransferCardsViewModel transferCardsViewModel = new TransferCardsViewModel();
        public static AppViewModel appViewModel = new AppViewModel();
        public static PayLoanViewModel payLoanViewModel = new PayLoanViewModel();
        public static ErrorsViewModel errorsViewModel = new ErrorsViewModel();
        public static ControlsViewModel controlsViewModel = new ControlsViewModel();
    }
}

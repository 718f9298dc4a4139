/*
 * Wraps Acr.UserDialogs behind static helpers for toasts, success and error flashes, loading
 * indicators, alerts, confirm and prompt dialogs, an action sheet and an image message. They
 * supply Persian default texts and button labels when the caller passes none. Toast and InfoToast
 * fill missing texts from the event type, using the private strings at the end of the class.
 * ActionSheetAsync stores the picked item in the static _result field, and ActionSheet returns
 * that field after awaiting it.
 */
namespace AlteDor
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using AlteDor.Mobile;
    using AlteDor.Utility.Classes;
    using AlteDor.Utility.Interfaces;
    using Xamarin.Forms;

    public static class CDialog
    {
        /// <summary>
        /// Replaced on every Toast call; it holds only the most recent toast's settings.
        /// </summary>
        private static ToastConfig ToastConf;
        /// <summary>
        /// Written by ActionSheetAsync and read back by ActionSheet right after the await.
        /// </summary>
        private static string _result;

        public static void Toast(ToastEvent @event, string P_Description = null, string P_Title = null, int P_Duration = 0)
        {
            // A null description is filled with a fixed Persian sentence chosen by event type.
            if (P_Description == null)
            {
                switch (@event)
                {
                    case ToastEvent.Error:
                        P_Description = "خطا در انجام عملیات";
                        break;
                    case ToastEvent.Info:
                        P_Description = "اطلاعات بیشتر";
                        break;
                    case ToastEvent.Success:
                        P_Description = "عملیات با موفقیت انجام شد";
                        break;
                    case ToastEvent.Warn:
                        P_Description = "هشدار";
                        break;
                }
            }
            // A null title comes from the private Success, Info, Error and Warn fields.
            if (P_Title == null)
            {
                switch (@event)
                {
                    case ToastEvent.Error:
                        P_Title = Error;
                        break;
                    case ToastEvent.Info:
                        P_Title = Info;
                        break;
                    case ToastEvent.Success:
                        P_Title = Success;
                        break;
                    case ToastEvent.Warn:
                        P_Title = Warn;
                        break;
                }
            }
            ToastConf = new ToastConfig(@event, P_Title, P_Description);
            // Config sets static colour properties on ToastConfig, so they apply to every toast,
            // not just this one.
            Config();
            // Zero means the default of 2 seconds; P_Duration 5 gives a 5-second toast.
            ToastConf.Duration = TimeSpan.FromSeconds(P_Duration == 0 ? 2 : P_Duration);
            UserDialogs.Instance.Toast(ToastConf);
        }

        public static async Task ActionSheetAsync(List<string> lst_Items, string Title)
        {
            // The caller's list is changed in place: every deposit number from HDeposit is
            // appended after the items already in it.
            HDeposit hDeposit = new HDeposit();
            var deposits = hDeposit.GetItems();
            foreach (var item in deposits)
            {
                lst_Items.Add(item.depositNumber);
            }

            // Two fixed Persian labels precede the item array, and whichever entry the user picks
            // is stored in _result.
            _result = await UserDialogs.Instance.ActionSheetAsync(Title, "تایید", "انصراف", lst_Items.ToArray());
        }

        public static async Task<string> ActionSheet(List<string> lst_Items, string Title)
        {

            await CDialog.ActionSheetAsync(lst_Items, Title);
            return _result;
        }

        public static void Alert(string P_Message, string P_Title = null)
        {
            // A null title becomes an empty string.
            UserDialogs.Instance.Alert(P_Message, P_Title ?? string.Empty, "تایید");
        }

        public static void InfoToast(ToastEvent @event = ToastEvent.Info, string P_Message = null, int P_Duration = 0)
        {
            if (P_Message == null)
            {
                switch (@event)
                {
                    case ToastEvent.Error:
                        P_Message = Error;
                        break;
                    case ToastEvent.Info:
                        P_Message = Info;
                        break;
                    case ToastEvent.Success:
                        P_Message = Success;
                        break;
                    case ToastEvent.Warn:
                        P_Message = Warn;
                        break;
                }
            }
            // Error and Warn go through ShowError and everything else through ShowSuccess.
            // Durations are in milliseconds: 0 gives 2000, and 3 gives 3000.
            if (@event == ToastEvent.Error || @event == ToastEvent.Warn)
                UserDialogs.Instance.ShowError(P_Message, P_Duration == 0 ? 2000 : P_Duration * 1000);
            else
                UserDialogs.Instance.ShowSuccess(P_Message, P_Duration == 0 ? 2000 : P_Duration * 1000);
        }

        public static void ManualLoading(string P_Message = null)
        {
            // Passing no message hides the indicator; any message shows it or replaces its text.
            if (P_Message == null)
                UserDialogs.Instance.HideLoading();
            else
                UserDialogs.Instance.ShowLoading(P_Message);
        }

        /// <summary>
        /// With a message this shows a loading indicator rather than a success flash, so
        /// ManualLoading() must hide it later.
        /// </summary>
        public static void SuccessLoading(string P_Message = null)
        {
            if (P_Message == null)
                UserDialogs.Instance.ShowSuccess("عملیات با موفقیت انجام شد", 3000);
            else
                UserDialogs.Instance.ShowLoading(P_Message);
        }

        public static Task<bool> confirmDialog(string message = null, string title = null)
        {
            ConfirmConfig conf = new ConfirmConfig();
            conf.SetOkText("تایید");
            conf.SetCancelText("انصراف");
            if (title != null)
                conf.SetTitle(title);
            if (message != null)
                conf.SetMessage(message);
            return UserDialogs.Instance.ConfirmAsync(conf);
        }

        public static async Task<bool> promptDialog(string message = null, string title = null)
        {
            PromptConfig promptConf = new PromptConfig();
            // The prompt cannot be cancelled, so the only button is the OK label set below.
            promptConf.IsCancellable=false;
            promptConf.SetOkText("تایید");
            if (title != null)
                promptConf.SetTitle(title);
            if (message != null)
                promptConf.SetMessage(message);

            var response = await UserDialogs.Instance.PromptAsync(promptConf);
            // Only the OK flag is returned; the text the user typed is not passed back.
            return response.Ok;
        }

        private static void Config()
        {
            ToastConfig.ErrorTextColor = System.Drawing.Color.Red;
            ToastConfig.SuccessTextColor = System.Drawing.Color.Green;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and it returns before the image is
        /// shown.
        /// </summary>
        public async static void showImage(string title, string message, string codePeygiri, bool isOk, int time = 5000)
        {
            #region private

            string image = string.Empty;
            string messageNaghl = "جزئیات تراکنش در بایگانی قابل مشاهده است";

            if (isOk)
                image = "ic_Ok.png";
            else
                image = "ic_error.png";

            // Any non-empty code is copied through the platform IAddToClipboard service, the
            // "DontShowInfo" marker included.
            if (!string.IsNullOrEmpty(codePeygiri))
            {
                IAddToClipboard clipboard = DependencyService.Get<IAddToClipboard>();
                clipboard.add(codePeygiri);
            }
            // The "DontShowInfo" marker blanks the archive note, leaving the message body without
            // it.
            if ((!string.IsNullOrEmpty(codePeygiri)) && (codePeygiri.Equals("DontShowInfo")))
            {
                messageNaghl = "";
            }

            Splat.IBitmap bitmap = await Splat.BitmapLoader.Current.LoadFromResource(image, null, null);

            // The text reads title, blank line, message, blank line, note; time is in
            // milliseconds.
            UserDialogs.Instance.ShowImage(bitmap, title + "\n\n" + message + "\n\n" + messageNaghl, time);

            #endregion
        }

        /// <summary>
        /// Default titles and messages shared by Toast and InfoToast.
        /// </summary>
        private static string Success = "موفقیت";
        private static string Info = "اطلاعات بیشتر";
        private static string Error = "خطا";
        private static string Warn = "هشدار";
    }
}

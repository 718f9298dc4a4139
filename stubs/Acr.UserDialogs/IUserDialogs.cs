// Stand-in for Acr.UserDialogs' IUserDialogs: only the members the app calls.
using System.Threading.Tasks;
using Splat;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ActionSheet(ActionSheetConfig config);

        // Completes with the text of the button picked (cancel, destructive or one of buttons).
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, string[] buttons);

        void Alert(string message, string title, string okText);

        void Toast(ToastConfig config);

        void ShowLoading(string title);

        void HideLoading();

        void ShowSuccess(string message, int timeoutMillis);

        void ShowError(string message, int timeoutMillis);

        void ShowImage(IBitmap image, string message, int timeoutMillis);

        Task<bool> ConfirmAsync(ConfirmConfig config);

        Task<PromptResult> PromptAsync(PromptConfig config);
    }
}

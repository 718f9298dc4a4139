// Stand-in for the phone's dialog service behind Acr.UserDialogs' UserDialogs.Instance: there is
// no screen, so every dialog shown is kept, in order, in Shown. Action sheets, confirms and prompts
// are answered on their config (ActionSheetConfig.Pick, ConfirmConfig.Answer, PromptConfig.Answer).
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;

namespace Acr.UserDialogs
{
    public sealed class RecordingUserDialogs : IUserDialogs
    {
        private readonly object _lock = new object();
        private readonly List<object> _shown = new List<object>();
        private string _loadingText;

        internal RecordingUserDialogs()
        {
        }

        // Everything shown, oldest first: ActionSheetConfig, AlertShown, ToastConfig, LoadingShown,
        // SuccessShown, ErrorShown, ImageShown, ConfirmConfig and PromptConfig objects. A copy; read it with OfType<T>().
        public IReadOnlyList<object> Shown
        {
            get
            {
                lock (_lock)
                {
                    return _shown.ToArray();
                }
            }
        }

        // The text of the loading indicator now on screen, or null when none is.
        public string LoadingText
        {
            get
            {
                lock (_lock)
                {
                    return _loadingText;
                }
            }
        }

        // Forgets everything shown and hides the loading indicator; a dialog still open stays
        // answerable through the config the test already holds.
        public void Clear()
        {
            lock (_lock)
            {
                _shown.Clear();
                _loadingText = null;
            }
        }

        public void ActionSheet(ActionSheetConfig config)
        {
            config.Open();
            Keep(config);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, string[] buttons)
        {
            var answer = new TaskCompletionSource<string>();
            var config = new ActionSheetConfig();
            config.Title = title;
            if (cancel != null)
                config.SetCancel(cancel, () => answer.TrySetResult(cancel));
            if (destructive != null)
                config.SetDestructive(destructive, () => answer.TrySetResult(destructive));
            foreach (var button in buttons ?? new string[0])
            {
                config.Add(button, () => answer.TrySetResult(button));
            }
            ActionSheet(config);
            return answer.Task;
        }

        public void Alert(string message, string title, string okText)
        {
            Keep(new AlertShown(message, title, okText));
        }

        public void Toast(ToastConfig config)
        {
            Keep(config);
        }

        public void ShowLoading(string title)
        {
            lock (_lock)
            {
                _shown.Add(new LoadingShown(title));
                _loadingText = title ?? string.Empty;
            }
        }

        public void HideLoading()
        {
            lock (_lock)
            {
                _loadingText = null;
            }
        }

        public void ShowSuccess(string message, int timeoutMillis)
        {
            Keep(new SuccessShown(message, timeoutMillis));
        }

        public void ShowError(string message, int timeoutMillis)
        {
            Keep(new ErrorShown(message, timeoutMillis));
        }

        public void ShowImage(IBitmap image, string message, int timeoutMillis)
        {
            Keep(new ImageShown(image, message, timeoutMillis));
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var answer = config.Open();
            Keep(config);
            return answer;
        }

        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var answer = config.Open();
            Keep(config);
            return answer;
        }

        private void Keep(object dialog)
        {
            lock (_lock)
            {
                _shown.Add(dialog);
            }
        }
    }
}

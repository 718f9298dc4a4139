// Stand-in for Acr.UserDialogs' PromptConfig and PromptResult: the texts of a prompt; once shown by
// PromptAsync, a test answers it with Answer(true) for OK or Answer(false) for cancel.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class PromptConfig
    {
        private readonly object _lock = new object();
        private TaskCompletionSource<PromptResult> _answer;

        public bool IsCancellable { get; set; }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string OkText { get; private set; }

        public PromptConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public PromptConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public PromptConfig SetOkText(string text)
        {
            OkText = text;
            return this;
        }

        // Completes the task PromptAsync returned. Throws when the prompt is not open, or when
        // cancelling a prompt that is not IsCancellable (it has no cancel button).
        public void Answer(bool ok)
        {
            TaskCompletionSource<PromptResult> answer;
            lock (_lock)
            {
                if (_answer == null)
                    throw new InvalidOperationException("The prompt '" + Title + "' is not open (never shown, or already answered).");
                if (!ok && !IsCancellable)
                    throw new InvalidOperationException("The prompt '" + Title + "' is not cancellable.");
                answer = _answer;
                _answer = null;
            }
            answer.SetResult(new PromptResult(ok));
        }

        internal Task<PromptResult> Open()
        {
            lock (_lock)
            {
                if (_answer != null)
                    throw new InvalidOperationException("The prompt '" + Title + "' is already open.");
                _answer = new TaskCompletionSource<PromptResult>();
                return _answer.Task;
            }
        }
    }

    public class PromptResult
    {
        internal PromptResult(bool ok)
        {
            Ok = ok;
        }

        public bool Ok { get; }
    }
}

// Stand-in for Acr.UserDialogs' ConfirmConfig: the texts of a yes/no dialog; once shown by
// ConfirmAsync, a test answers it with Answer(true) for OK or Answer(false) for cancel.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        private readonly object _lock = new object();
        private TaskCompletionSource<bool> _answer;

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string OkText { get; private set; }

        public string CancelText { get; private set; }

        public ConfirmConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ConfirmConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public ConfirmConfig SetOkText(string text)
        {
            OkText = text;
            return this;
        }

        public ConfirmConfig SetCancelText(string text)
        {
            CancelText = text;
            return this;
        }

        // Completes the task ConfirmAsync returned. Throws when the dialog is not open.
        public void Answer(bool ok)
        {
            TaskCompletionSource<bool> answer;
            lock (_lock)
            {
                if (_answer == null)
                    throw new InvalidOperationException("The confirm '" + Title + "' is not open (never shown, or already answered).");
                answer = _answer;
                _answer = null;
            }
            answer.SetResult(ok);
        }

        internal Task<bool> Open()
        {
            lock (_lock)
            {
                if (_answer != null)
                    throw new InvalidOperationException("The confirm '" + Title + "' is already open.");
                _answer = new TaskCompletionSource<bool>();
                return _answer.Task;
            }
        }
    }
}

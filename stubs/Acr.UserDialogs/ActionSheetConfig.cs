// Stand-in for Acr.UserDialogs' ActionSheetConfig: the sheet's title and options; once shown, a
// test picks an option by its text with Pick, which closes the sheet and runs the option's Action.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Acr.UserDialogs
{
    public class ActionSheetConfig
    {
        private readonly List<ActionSheetOption> _options = new List<ActionSheetOption>();
        private bool _open;

        public string Title { get; set; }

        // The Add entries, in the order added.
        public IReadOnlyList<ActionSheetOption> Options => _options.ToArray();

        // Null when not set.
        public ActionSheetOption Cancel { get; private set; }

        // Null when not set.
        public ActionSheetOption Destructive { get; private set; }

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ActionSheetConfig SetCancel(string text, Action action = null)
        {
            Cancel = new ActionSheetOption(text, action);
            return this;
        }

        public ActionSheetConfig SetDestructive(string text, Action action = null)
        {
            Destructive = new ActionSheetOption(text, action);
            return this;
        }

        public ActionSheetConfig Add(string text, Action action)
        {
            _options.Add(new ActionSheetOption(text, action));
            return this;
        }

        // Picks the first option with this text, looking at Options, then Destructive, then Cancel;
        // closes the sheet and runs the option's Action (none when it was set with null).
        // Throws when the sheet is not open or has no option with this text.
        public void Pick(string text)
        {
            var all = _options.Concat(new[] { Destructive, Cancel }).Where(o => o != null).ToList();
            var option = all.FirstOrDefault(o => o.Text == text);
            if (option == null)
                throw new ArgumentException("The action sheet '" + Title + "' has no option '" + text + "'; it has: "
                    + string.Join(" | ", all.Select(o => "'" + o.Text + "'")), nameof(text));
            lock (_options)
            {
                if (!_open)
                    throw new InvalidOperationException("The action sheet '" + Title + "' is not open (never shown, or already picked).");
                _open = false;
            }
            option.Action?.Invoke();
        }

        internal void Open()
        {
            lock (_options)
            {
                _open = true;
            }
        }
    }

    public sealed class ActionSheetOption
    {
        internal ActionSheetOption(string text, Action action)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; }

        internal Action Action { get; }
    }
}

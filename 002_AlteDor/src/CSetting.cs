/*
 * Reads and writes two integer font-size preferences through the Plugin.Settings store.
 */
using System.Collections.Generic;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace AlteDor
{
    /// <summary>
    ///     ISettings Wrapper with default values and keys
    /// </summary>
    public static class CSetting
    {
        /// <summary>
        /// These keys name the stored entries, so renaming one makes the getter fall back to its
        /// default for existing users.
        /// </summary>
        private const string TextFontSizeKey = "TextFont_Size";
        private const string TextEntryKey = "TextEntryFont_Size";

        private static readonly int FontSizeDefault = 18;
        private static readonly int TextEntryFontSizeDefault = 10;

        /// <summary>
        /// Returns 18 until a value has been set. After that it returns the stored value, which
        /// persists across app runs.
        /// </summary>
        public static int TextFontSize
        {
            get { return AppSettings.GetValueOrDefault(TextFontSizeKey, FontSizeDefault); }
            set { AppSettings.AddOrUpdateValue(TextFontSizeKey, value); }
        }

        /// <summary>
        /// Returns 10 until a value has been set under the TextEntryKey entry.
        /// </summary>
        public static int TextEntryFontSize
        {
            get { return AppSettings.GetValueOrDefault(TextEntryKey, TextEntryFontSizeDefault); }
            set { AppSettings.AddOrUpdateValue(TextEntryKey, value); }
        }

        /// <summary>
        /// Resolved on each access rather than stored, so the properties always use the current
        /// CrossSettings instance.
        /// </summary>
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }
    }
}

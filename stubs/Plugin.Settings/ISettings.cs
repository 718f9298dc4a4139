// Stand-in for Xam.Plugins.Settings' ISettings (Plugin.Settings.Abstractions), with the two methods the app calls.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// The value saved under key, or defaultValue when nothing has been saved under it.
        /// </summary>
        int GetValueOrDefault(string key, int defaultValue);

        /// <summary>
        /// Saves value under key, replacing any earlier value.
        /// </summary>
        void AddOrUpdateValue(string key, int value);
    }
}

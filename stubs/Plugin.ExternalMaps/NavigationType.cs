// Stand-in for Xam.Plugin.ExternalMaps' NavigationType (Plugin.ExternalMaps.Abstractions), with the one value the
// app uses.
namespace Plugin.ExternalMaps.Abstractions
{
    public enum NavigationType
    {
        Default
    }
}

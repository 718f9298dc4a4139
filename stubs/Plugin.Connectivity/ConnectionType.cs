// Stand-in for Xam.Plugin.Connectivity's ConnectionType (Plugin.Connectivity.Abstractions). The app only names the
// type, so it has no values, and the stand-in reports no connection kinds.
namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
    }
}

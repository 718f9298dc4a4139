// Stand-in for Xam.Plugin.ExternalMaps' CrossExternalMaps (opening the device's map app at a place). There is no map
// app here: NavigateTo keeps each request in CrossExternalMaps.Current.Requests, where a test reads it.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        private static readonly MapLauncher current = new MapLauncher();

        public static MapLauncher Current
        {
            get { return current; }
        }
    }

    public sealed class MapLauncher
    {
        private readonly List<MapRequest> requests = new List<MapRequest>();

        internal MapLauncher()
        {
        }

        /// <summary>
        /// Every request made so far, oldest first. A test may Clear() it.
        /// </summary>
        public List<MapRequest> Requests
        {
            get { return requests; }
        }

        /// <summary>
        /// Keeps the request in Requests and reports that the map was opened.
        /// </summary>
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            lock (requests)
            {
                requests.Add(new MapRequest(name, latitude, longitude, navigationType));
            }

            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// One call of NavigateTo, as it was made.
    /// </summary>
    public sealed class MapRequest
    {
        internal MapRequest(string name, double latitude, double longitude, NavigationType navigationType)
        {
            Name = name;
            Latitude = latitude;
            Longitude = longitude;
            NavigationType = navigationType;
        }

        public string Name { get; }

        public double Latitude { get; }

        public double Longitude { get; }

        public NavigationType NavigationType { get; }
    }
}

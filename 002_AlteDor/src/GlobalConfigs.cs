namespace AlteDor
{
    /// <summary>
    /// One shared instance, created on the first read of Configs. Protected setters keep the values
    /// fixed outside this class and its subclasses.
    /// </summary>
    public class GlobalConfigs
    {
        #region Singleton
        protected static GlobalConfigs configs;
        public static GlobalConfigs Configs
        {
            get { return configs ?? (configs = new GlobalConfigs()); }
        }

        #endregion

        // universal constants
        public string AppName { get; protected set; }
        public string AppTitle { get; protected set; }

        // app variables
        public string ServerIP { get; protected set; }
        public string Username { get; protected set; }
        public string Password { get; protected set; }

        // mqtt constants
        public int MqttPort { get; protected set; }

        // The server that ALTEDOR_SERVER names (a host on this machine); null when not set.
        private readonly string server;


        protected GlobalConfigs()
        {
            //put default values here...
            Username = "";
            Password = "";
            server = System.Environment.GetEnvironmentVariable("ALTEDOR_SERVER");
            ServerIP = server ?? "203.0.113.13";
            MqttPort = 1883;
            AppName = "Starfish.Mobile";
            // This empty title is copied as the Title of every message view model in
            // MainPageViewModel.
            AppTitle = "";
        }

        /// <summary>
        /// The address called for url: with ALTEDOR_SERVER set, the same path on that server.
        /// </summary>
        public string Url(string url)
        {
            return server == null ? url : "http://" + server + new System.Uri(url).PathAndQuery;
        }
    }
}

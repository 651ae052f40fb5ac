/*
 * Holds the application's options as one LiteDB document keyed by Id. Most options are bool
 * switches, alongside a preset name string and two int values.
 */
namespace belrovex.models
{
    class _settings
    {
        [LiteDB.BsonId]
        public int Id { get; set; }
        public bool EnableVatsim { get; set; }
        public bool EnableLiveweather { get; set; }
        public bool EnableWeatherPreset { get; set; }
        public bool EnableFPSClouds { get; set; }
        public string WeatherPreset { get; set; }
        /// <summary>
        /// WeatherUpdate and CloudTransitionRate are ints with no unit fixed here. A new instance
        /// has both at 0 and every bool false.
        /// </summary>
        public int WeatherUpdate { get; set; }
        public int CloudTransitionRate { get; set; }
        public bool EnableLog { get; set; }
        public bool EnableSounds { get; set; }
        public bool EnableAutoUpdate { get; set; }
        public bool InitialStartup { get; set; }
        public bool EnableCelcius { get; set; }
        public bool EnableFollowAircraft { get; set; }
        public bool EnableImmediateWeatherLoad { get; set; }
        public bool EnablePersistentWeatherLoad { get; set; }
        public bool EnableAerosol { get; set; }
        public bool EnableExports { get; set; }
        public bool Readonly { get; set; }
    }
}

/*
 * Runs a background loop that connects to the simulator, reads the aircraft's position, fetches
 * live or preset weather through download and injects it, then refreshes winds aloft every few
 * seconds until the next fetch is due. The public settings are read again on each pass. Data moves
 * through the shared static globalsettings: GetAircraftPosition writes the position there, the
 * download calls run after it, and the inject helpers read the values back. StartWeatherEngine
 * must come before EndWeatherEngine, which cancels the loop and closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using valrovel.functions;

namespace valrovel
{
    /// <summary>
    /// The weather engine. StartWeatherEngine connects to the simulator and, every WeatherUpdate
    /// minutes, downloads the weather for the aircraft's position (or the next step of a preset)
    /// through download.cs and injects it; between downloads it keeps the winds aloft in step
    /// with the aircraft's altitude.
    /// </summary>
    public class valrovel
    {
        // Seconds between two winds aloft updates while waiting for the next download
        private const int WindUpdateSeconds = 5;

        /// <summary>
        /// Created by RunWeatherEngine on each run and closed by EndWeatherEngine.
        /// </summary>
        private simconnect.simconnect mySim;
        private download myDown;
        private errorhandling myError;
        private CancellationTokenSource myStop;
        /// <summary>
        /// Preset step counter, reset to 0 on each run and raised before each preset download, so
        /// the first request asks for step 1 and the second for step 2.
        /// </summary>
        private int myStep;

        /// <summary>
        /// When false, the preset branch runs instead and uses WeatherPreset.
        /// </summary>
        public bool EnableLiveWeather { get; set; }
        public bool EnableWeatherPreset { get; set; }
        public string WeatherPreset { get; set; }
        /// <summary>
        /// Minutes between downloads; zero or a negative value puts the next download right after a
        /// single wind update.
        /// </summary>
        public int WeatherUpdate { get; set; }
        public int CloudTransitionRate { get; set; }
        public bool EnableInstantWeatherLoad { get; set; }
        public bool EnablePersistentWeatherLoad { get; set; }
        public bool EnableFPSImprovement { get; set; }
        public bool EnableAerosol { get; set; }
        public bool EnableStartupSnow { get; set; }

        /// <summary>
        /// Handed on to globalsettings._SerialKey, which download.cs sends with each request.
        /// </summary>
        public string SerialKey
        {
            get { return globalsettings._SerialKey; }
            set { globalsettings._SerialKey = value; }
        }

        /// <summary>
        /// Replaced by each live download and passed to the wind updates until the next one.
        /// </summary>
        public List<models._Weather> LiveWeatherData { get; private set; } = new List<models._Weather>();
        public List<models._PresetWeather> PresetWeatherData { get; private set; } = new List<models._PresetWeather>();

        public event EventHandler GoStart;
        public event EventHandler GoWait;
        public event EventHandler GoInject;
        public event EventHandler GoComplete;
        public event EventHandler GoActive;

        // Starts the weather cycle in the background and returns at once
        public void StartWeatherEngine()
        {
            // A fresh token source for each start; cancelling it ends the while loop and also
            // aborts a pending Task.Delay.
            myStop = new CancellationTokenSource();
            CancellationToken token = myStop.Token;
            // The task is not awaited, so errors are reported through errorhandling inside
            // RunWeatherEngine, and every Go event fires on a thread-pool thread rather than the
            // caller's.
            Task.Run(() => RunWeatherEngine(token));
        }

        // Stops the weather cycle and closes the simulator connection
        public void EndWeatherEngine()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                if (myStop != null)
                {
                    // Cancelling first makes the loop stop at its next check or delay; Close then
                    // ends the simulator connection.
                    myStop.Cancel();
                }
                if (mySim != null)
                {
                    mySim.Close();
                }
            }
            catch (Exception err)
            {
                myError = new errorhandling();
                myError.SetErrorHandling("valrovel.cs", "EndWeatherEngine()", err.ToString());
            }
        }

        private async Task RunWeatherEngine(CancellationToken token)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Fires before the connection is opened, so listeners hear of the start even if
                // Open throws.
                GoStart?.Invoke(this, EventArgs.Empty);

                mySim = new simconnect.simconnect();
                mySim.Open("valrovel");
                myDown = new download();
                myStep = 0;
                // Limits startup snow to the first pass of this run.
                bool bFirst = true;

                while (!token.IsCancellationRequested)
                {
                    GetAircraftPosition();
                    if (EnableLiveWeather)
                    {
                        if (bFirst && EnableStartupSnow)
                        {
                            // For live weather the snow is fetched on its own before the main
                            // download, while the preset branch derives it from PresetWeatherData
                            // after its download.
                            await myDown.GetSnowLive();
                            InjectSnow();
                        }
                        LiveWeatherData = await myDown.GetLiveWeatherAPI();
                    }
                    else
                    {
                        myStep++;
                        PresetWeatherData = await myDown.GetPresetWeatherAPI(WeatherPreset, myStep);
                        if (bFirst && EnableStartupSnow)
                        {
                            myDown.GetSnowPreset(PresetWeatherData);
                            InjectSnow();
                        }
                    }
                    // Skips the injection if EndWeatherEngine was called while a download was
                    // awaited; the exception lands in the silent catch below.
                    token.ThrowIfCancellationRequested();

                    // GoWait fires before the injection and the other three right after it, in
                    // this fixed order, once per download.
                    GoWait?.Invoke(this, EventArgs.Empty);
                    mySim.Inject("weather", GetWeatherValues(), GetLoadOptions());
                    GoInject?.Invoke(this, EventArgs.Empty);
                    GoComplete?.Invoke(this, EventArgs.Empty);
                    GoActive?.Invoke(this, EventArgs.Empty);
                    bFirst = false;

                    // Winds aloft follow the aircraft until the next download is due
                    DateTime dtNext = DateTime.Now.AddMinutes(WeatherUpdate);
                    // The do-while runs at least once, so even with WeatherUpdate 0 there is one
                    // 5-second wind update between downloads; with WeatherUpdate 15 it runs
                    // roughly 180 times (15 × 60 / 5), less the time each pass takes.
                    do
                    {
                        await Task.Delay(WindUpdateSeconds * 1000, token);
                        GetAircraftPosition();
                        if (EnableLiveWeather)
                        {
                            // Reuses the list kept from the last download; the pressure and wind
                            // values sent below are read from globalsettings after this call.
                            myDown.GetWindTempAloftLive(LiveWeatherData);
                        }
                        else
                        {
                            myDown.GetWindTempAloftPreset(PresetWeatherData);
                        }
                        // Only the pressure and the three wind values are sent between downloads,
                        // under the "winds" key, with the same load options as the full injection.
                        mySim.Inject("winds", new Dictionary<string, string>
                        {
                            { "Press", globalsettings.Press },
                            { "WindDir", globalsettings.WindDir },
                            { "WindSpd", globalsettings.WindSpd },
                            { "WindGust", globalsettings.WindGust }
                        }, GetLoadOptions());
                    }
                    while (DateTime.Now < dtNext);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception err)
            {
                myError = new errorhandling();
                // Any other failure, such as a failed Open or download, ends the loop for good,
                // and StartWeatherEngine must be called again.
                myError.SetErrorHandling("valrovel.cs", "RunWeatherEngine()", err.ToString());
            }
        }

        // Reads the aircraft's position from the simulator into globalsettings
        private void GetAircraftPosition()
        {
            simconnect.aircraft myPlane = mySim.GetAircraft();
            // InvariantCulture keeps a period as the decimal separator, so 47.5 becomes "47.5" and
            // never "47,5", whatever the thread's culture.
            globalsettings.Latitude = myPlane.Latitude.ToString(CultureInfo.InvariantCulture);
            globalsettings.Longitude = myPlane.Longitude.ToString(CultureInfo.InvariantCulture);
            globalsettings.Altitude = myPlane.Altitude.ToString(CultureInfo.InvariantCulture);
            globalsettings.AboveGround = myPlane.AboveGround.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sends the snow values left in globalsettings by the snow call that comes just before
        /// each use.
        /// </summary>
        private void InjectSnow()
        {
            mySim.Inject("snow", new Dictionary<string, string>
            {
                { "WxType", globalsettings.WxType },
                { "Rate", globalsettings.Rate },
                { "Snow", globalsettings.Snow }
            }, GetLoadOptions());
        }

        // The weather that download.cs left in globalsettings
        private Dictionary<string, string> GetWeatherValues()
        {
            // Built anew on each call, so it carries the globalsettings values of the current
            // pass.
            return new Dictionary<string, string>
            {
                { "Icao", globalsettings.Icao }, { "Press", globalsettings.Press }, { "Metar", globalsettings.Metar },
                { "Snow", globalsettings.Snow }, { "WxType", globalsettings.WxType }, { "Rate", globalsettings.Rate },
                { "CAPE", globalsettings.CAPE }, { "LI", globalsettings.LI },
                { "Cld0", globalsettings.Cld0 }, { "CldCov0", globalsettings.CldCov0 },
                { "Cld1", globalsettings.Cld1 }, { "CldCov1", globalsettings.CldCov1 },
                { "Cld2", globalsettings.Cld2 }, { "CldCov2", globalsettings.CldCov2 },
                { "Vis", globalsettings.Vis }, { "VCTS", globalsettings.VCTS },
                { "Temp", globalsettings.Temp }, { "Dew", globalsettings.Dew },
                { "WindDir", globalsettings.WindDir }, { "WindSpd", globalsettings.WindSpd }, { "WindGust", globalsettings.WindGust }
            };
        }

        private Dictionary<string, string> GetLoadOptions()
        {
            // bool.ToString yields "True" or "False", and CloudTransitionRate is formatted in the
            // thread's culture, which RunWeatherEngine sets to en-US.
            return new Dictionary<string, string>
            {
                { "CloudTransitionRate", CloudTransitionRate.ToString() },
                { "InstantWeatherLoad", EnableInstantWeatherLoad.ToString() },
                { "PersistentWeatherLoad", EnablePersistentWeatherLoad.ToString() },
                { "FPSImprovement", EnableFPSImprovement.ToString() },
                { "Aerosol", EnableAerosol.ToString() }
            };
        }
    }
}

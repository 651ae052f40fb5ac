/*
 * Runs whole weather cycles of the valrovel engine: the test writes the aircraft position to
 * simposition.txt beside the test host, starts the engine and waits on a semaphore released by
 * GoComplete before ending it. What the engine sent is read from the static
 * simconnect.simconnect.Injections list, counted before each start so that only the new entries
 * are checked. The assembly attribute turns off parallel test runs, which the shared file and list
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests.valrovel
{
    /// <summary>
    /// Whole weather cycles through valrovel.valrovel, with the simulator stand-in and the
    /// weather-service stand-in on 127.0.0.1.
    /// </summary>
    public class enginetests
    {
        /// <summary>
        /// Space-separated values; the third is the altitude in feet that picks the winds band.
        /// </summary>
        internal static void SetPosition(string sPosition)
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "simposition.txt"), sPosition);
        }

        /// <summary>
        /// Every event appends its name to the list, and GoComplete also releases the semaphore
        /// once per finished cycle.
        /// </summary>
        private static global::valrovel.valrovel NewEngine(List<string> events, Semaphore completed)
        {
            global::valrovel.valrovel myWx = new global::valrovel.valrovel();
            myWx.CloudTransitionRate = 7;
            myWx.EnableInstantWeatherLoad = true;
            myWx.EnableAerosol = true;
            myWx.SerialKey = "TEST-KEY";
            myWx.GoStart += (s, e) => events.Add("Start");
            myWx.GoWait += (s, e) => events.Add("Wait");
            myWx.GoInject += (s, e) => events.Add("Inject");
            myWx.GoComplete += (s, e) => { events.Add("Complete"); completed.Release(); };
            myWx.GoActive += (s, e) => events.Add("Active");
            return myWx;
        }

        [Fact]
        public void LiveCycleInjectsTheNearestStationsWeather()
        {
            SetPosition("36.10 -115.20 7500 5300");
            List<string> events = new List<string>();
            // Starts with no count, so WaitOne blocks until the first GoComplete; 100 is the most
            // releases it can hold.
            Semaphore completed = new Semaphore(0, 100);
            int iBefore = simconnect.simconnect.Injections.Count;
            global::valrovel.valrovel myWx = NewEngine(events, completed);
            myWx.EnableLiveWeather = true;
            myWx.EnableStartupSnow = true;
            myWx.WeatherUpdate = 15;

            myWx.StartWeatherEngine();
            // WaitOne returns false after 30 seconds, which fails the test instead of letting it
            // hang.
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(30)));
            myWx.EndWeatherEngine();

            // Only the first four events are checked; any later ones are ignored.
            Assert.Equal(new[] { "Start", "Wait", "Inject", "Complete" }, events.Take(4));
            Assert.Equal("KLAS", myWx.LiveWeatherData.Single().Icao);
            List<simconnect.injection> sent = simconnect.simconnect.Injections.Skip(iBefore).ToList();
            // The snow injection comes first because EnableStartupSnow is set.
            Assert.Equal(new[] { "snow", "weather" }, sent.Select(i => i.Kind).Take(2));
            Dictionary<string, string> wx = sent[1].Values;
            Assert.Equal("KLAS", wx["Icao"]);
            Assert.Equal("1012", wx["Press"]);
            // Three layers, one in each band, pass through unchanged
            Assert.Equal(new[] { "4000", "3", "12000", "5", "25000", "7" }, new[] { wx["Cld0"], wx["CldCov0"], wx["Cld1"], wx["CldCov1"], wx["Cld2"], wx["CldCov2"] });
            // 7500 ft takes the 850 mb wind of the station
            Assert.Equal(new[] { "210", "18", "0" }, new[] { wx["WindDir"], wx["WindSpd"], wx["WindGust"] });
            Assert.Equal("7", sent[1].Options["CloudTransitionRate"]);
            Assert.Equal("True", sent[1].Options["InstantWeatherLoad"]);
            // PersistentWeatherLoad is never set in NewEngine, so its default is sent as "False".
            Assert.Equal("False", sent[1].Options["PersistentWeatherLoad"]);
            Assert.Equal("True", sent[1].Options["Aerosol"]);
        }

        [Fact]
        public void PresetCycleStepsThroughThePresetWithWindsInBetween()
        {
            SetPosition("33.43 -112.01 7500 6400");
            List<string> events = new List<string>();
            Semaphore completed = new Semaphore(0, 100);
            int iBefore = simconnect.simconnect.Injections.Count;
            global::valrovel.valrovel myWx = NewEngine(events, completed);
            myWx.EnableWeatherPreset = true;
            myWx.WeatherPreset = "TSTORM";
            // The test waits for two completed cycles below, one for each preset step it checks.
            myWx.WeatherUpdate = 0;

            myWx.StartWeatherEngine();
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.True(completed.WaitOne(TimeSpan.FromSeconds(30)));
            myWx.EndWeatherEngine();

            // The second cycle has moved the preset on to step 2.
            Assert.Equal("2", myWx.PresetWeatherData.Single().Presetstep);
            List<simconnect.injection> sent = simconnect.simconnect.Injections.Skip(iBefore).ToList();
            Assert.Equal(new[] { "weather", "winds", "weather" }, sent.Select(i => i.Kind).Take(3));
            Assert.StartsWith("PRST 131200Z", sent[0].Values["Metar"]);
            Assert.Equal(new[] { "4000", "2", "0", "0" }, new[] { sent[0].Values["Cld0"], sent[0].Values["CldCov0"], sent[0].Values["Cld1"], sent[0].Values["CldCov1"] });
            // Between downloads the wind is interpolated between 850 mb (200/15) and 700 mb (210/20)
            Assert.Equal("205", sent[1].Values["WindDir"]);
            // Direction 205 lies halfway between 200 and 210, and speed 18 is the halfway value
            // 17.5 between 15 and 20, rounded.
            Assert.Equal("18", sent[1].Values["WindSpd"]);
            Assert.StartsWith("PRST 131300Z", sent[2].Values["Metar"]);
            Assert.Equal(new[] { "3000", "3", "12000", "6" }, new[] { sent[2].Values["Cld0"], sent[2].Values["CldCov0"], sent[2].Values["Cld1"], sent[2].Values["CldCov1"] });
            Assert.Equal("0", sent[2].Values["VCTS"]);
        }
    }
}

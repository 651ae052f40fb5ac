/*
 * Drives the engine from a console: the arguments choose live or preset weather, and the
 * properties and event handlers are set before StartWeatherEngine. The main thread then blocks on
 * a ManualResetEvent that GoComplete sets. After completion or a 30-second timeout, it prints the
 * engine's weather data and every injection the simconnect class recorded, then calls
 * EndWeatherEngine.
 */
using System;
using System.Threading;

namespace example
{
    /// <summary>
    /// Does the host program's part: sets the engine's properties, prints its events, waits for
    /// the first download and injection, prints them and ends the engine.
    /// Run: mono example.exe [PRESETCODE]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ManualResetEvent evComplete = new ManualResetEvent(false);
            valrovel.valrovel myWx = new valrovel.valrovel();
            // No argument means live weather. Any argument switches to preset mode with the first
            // one as the preset code; for example, "example.exe X1" gives EnableLiveWeather false
            // and WeatherPreset "X1". Further arguments are ignored.
            myWx.EnableLiveWeather = args.Length == 0;
            myWx.EnableWeatherPreset = args.Length > 0;
            myWx.WeatherPreset = args.Length > 0 ? args[0] : null;
            myWx.WeatherUpdate = 15;
            myWx.CloudTransitionRate = 5;
            myWx.EnableInstantWeatherLoad = true;
            myWx.EnablePersistentWeatherLoad = false;
            myWx.EnableFPSImprovement = false;
            myWx.EnableAerosol = true;
            myWx.EnableStartupSnow = true;
            myWx.SerialKey = "EXAMPLE-KEY";

            myWx.GoStart += (s, e) => Console.WriteLine("Starting");
            myWx.GoWait += (s, e) => Console.WriteLine("Injecting");
            myWx.GoInject += (s, e) => Console.WriteLine("Finalizing");
            // This is the only handler that does more than print: it releases the wait in Main.
            myWx.GoComplete += (s, e) => { Console.WriteLine("Completed"); evComplete.Set(); };
            myWx.GoActive += (s, e) => Console.WriteLine("Active");

            myWx.StartWeatherEngine();
            // WaitOne returns false on timeout, and the program still goes on to print whatever
            // data exists.
            if (!evComplete.WaitOne(TimeSpan.FromSeconds(30)))
            {
                Console.WriteLine("No weather within 30 s: is the weather-service stand-in running?");
            }
            Thread.Sleep(500);

            // The branch follows the mode chosen from the arguments and reads the matching data
            // list.
            if (myWx.EnableLiveWeather)
            {
                foreach (valrovel.models._Weather d in myWx.LiveWeatherData)
                {
                    Console.WriteLine("Live weather: " + d.Icao + " " + d.Airport + ", " + d.Dist + " km: " + d.Metar);
                }
            }
            else
            {
                foreach (valrovel.models._PresetWeather d in myWx.PresetWeatherData)
                {
                    Console.WriteLine("Preset weather: " + d.Presetcode + " step " + d.Presetstep + ": " + d.Metar);
                }
            }

            foreach (simconnect.injection i in simconnect.simconnect.Injections)
            {
                Console.WriteLine("Simulator received " + i.Kind + ":");
                foreach (var v in i.Values) Console.WriteLine("  " + v.Key + " = " + v.Value);
                foreach (var o in i.Options) Console.WriteLine("  option " + o.Key + " = " + o.Value);
            }

            myWx.EndWeatherEngine();
        }
    }
}

/*
 * Two service calls that leave their results as side effects: GetLiveWeather copies the returned
 * weather into many globalsettings fields for other code to read, and GetExportFile saves the
 * export body to disk. Both build their URL from globalsettings.WxServiceUrl and the serial key,
 * so those must be set first. Both log failures through errorhandling rather than throwing, and
 * GetLiveWeather also reports success in its return value.
 */
using Newtonsoft.Json;
using belrovex.models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace belrovex.functions
{
    /// <summary>
    /// Fetches the current weather of globalsettings.Icao into globalsettings, and the weather
    /// export into the TELRETIA folder.
    /// </summary>
    class download
    {
        /// <summary>
        /// Shared by all instances of this class, so connections are reused across calls.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        errorhandling myErr;

        // Current weather of globalsettings.Icao into the globalsettings weather fields
        public async Task<bool> GetLiveWeather()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            bool bValid = false;
            try
            {
                // globalsettings.Icao selects the station, and the response is read as a JSON
                // array of weather records.
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/currentweather?prodkey=" + globalsettings.SerialKey + "&icao=" + globalsettings.Icao;
                List<_weatherdataapi> wxlist = JsonConvert.DeserializeObject<List<_weatherdataapi>>(await client.GetStringAsync(sWebUrl));
                // A body of null deserializes to null and leaves the result false. An empty array
                // also leaves it false, since bValid is set only inside the loop.
                if (wxlist != null)
                {
                    // Every entry overwrites the same globals, so the last one is kept
                    foreach (_weatherdataapi e in wxlist)
                    {
                        // Fields are copied one by one, so a field absent from the response
                        // arrives as its default and still overwrites the earlier global value.
                        globalsettings.Airport = e.airport;
                        globalsettings.Latitude = e.latitude;
                        globalsettings.Longitude = e.longitude;
                        globalsettings.Press = e.press;
                        globalsettings.Metar = e.metar;
                        globalsettings.MetarDate = e.metardate;
                        globalsettings.MetarTime = e.metartime;
                        globalsettings.Taf = e.taf;
                        globalsettings.WxType = e.wxtype;
                        globalsettings.Rate = e.rate;
                        globalsettings.CAPE = e.cape;
                        globalsettings.LI = e.LI;
                        globalsettings.Cld0 = e.cld0;
                        globalsettings.CldCov0 = e.cldcov0;
                        globalsettings.Cld1 = e.cld1;
                        globalsettings.CldCov1 = e.cldcov1;
                        globalsettings.Cld2 = e.cld2;
                        globalsettings.CldCov2 = e.cldcov2;
                        globalsettings.Vis = e.vis;
                        globalsettings.Temp = e.temp;
                        globalsettings.Dew = e.dew;
                        globalsettings.WindDir = e.wnddir;
                        globalsettings.WindSpd = e.wndspd;
                        globalsettings.WindGust = e.wndgust;
                        globalsettings.VCTS = e.vcts;
                        globalsettings.Upr1000 = e.upr1000;
                        globalsettings.Upr925 = e.upr925;
                        globalsettings.Upr850 = e.upr850;
                        globalsettings.Upr700 = e.upr700;
                        globalsettings.Upr500 = e.upr500;
                        globalsettings.Upr400 = e.upr400;
                        globalsettings.Upr300 = e.upr300;
                        globalsettings.Upr250 = e.upr250;
                        globalsettings.Upr200 = e.upr200;
                        globalsettings.Upr150 = e.upr150;
                        globalsettings.Upr100 = e.upr100;
                        // A true result means at least one entry was copied.
                        bValid = true;
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("download.cs", "GetLiveWeather()", ex.ToString());
            }
            return bValid;
        }

        // Weather export of the service into the TELRETIA folder; runs on the export worker
        public void GetExportFile()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/export?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty);
                // Blocks this thread until the body arrives. GetAwaiter().GetResult() rethrows the
                // original exception rather than an AggregateException, so the log shows the real
                // error.
                string sExport = client.GetStringAsync(sWebUrl).GetAwaiter().GetResult();

                // The fixed subfolder is joined under the configured folder. For example, C:\Sim
                // gives C:\Sim\TELRETIA 6\TELRETIA Weather Force.
                string sFolder = globalsettings.TELRETIAFolder + "\\" + @"TELRETIA 6\TELRETIA Weather Force";
                if (!Directory.Exists(sFolder))
                {
                    // CreateDirectory also creates any missing intermediate folders.
                    Directory.CreateDirectory(sFolder);
                }
                // The body is written exactly as received, replacing any previous wxexport.json.
                File.WriteAllText(sFolder + "\\wxexport.json", sExport);
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("download.cs", "GetExportFile()", ex.ToString());
            }
        }
    }
}

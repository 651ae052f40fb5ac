/*
 * Fetches live or preset weather from a web service as JSON, keeps the parsed records in static
 * lists and copies each record's values into the shared globalsettings fields that the rest of the
 * program reads. The two main calls, GetLiveWeatherAPI and GetPresetWeatherAPI, download through
 * GetLiveWeatherData or GetPresetWeatherData, save the raw list to a JSON file in the folder from
 * GetFolder, then sort cloud layers into low, middle and high slots and choose winds for the
 * current height. The lighter calls refresh only snow fields, or pressure and winds, from a list
 * the caller already holds, interpolating winds between two pressure levels. Every public method
 * sets the thread culture to en-US first, so Convert reads '.' as the decimal point, and catches
 * its own exceptions, logging them through errorhandling instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json;
using System.Globalization;

namespace valrovel.functions
{
    /// <summary>
    /// Download results live in static fields shared by all instances, so a list fetched through
    /// one instance is what every other instance returns or processes next.
    /// </summary>
    class download
    {
        // Network Transfer Variables
        static HttpClient client = new HttpClient();
        /// <summary>
        /// Holds the last list parsed by GetLiveWeatherData; a failed request leaves it untouched,
        /// so a failure returns the previous successful result, or this empty list before the first
        /// success.
        /// </summary>
        static List<models._Weather> wxdata = new List<models._Weather>();
        /// <summary>
        /// The list GetLiveWeatherAPI and GetSnowLive loop over; after each download it refers to
        /// the same list object that wxdata holds.
        /// </summary>
        static List<models._Weather> wxinfo = new List<models._Weather>();
        /// <summary>
        /// Holds the last list parsed by GetPresetWeatherData and is returned again when a later
        /// preset request fails.
        /// </summary>
        static List<models._PresetWeather> wxpresetdata = new List<models._PresetWeather>();
        /// <summary>
        /// The preset list GetPresetWeatherAPI loops over and returns; after each download it
        /// refers to the same object as wxpresetdata.
        /// </summary>
        static List<models._PresetWeather> wxpresets = new List<models._PresetWeather>();

        private System.Data.DataView dvData;
        private System.Data.DataSet dsData;
        /// <summary>
        /// Replaced with a new errorhandling object in each catch block just before logging.
        /// </summary>
        private errorhandling myError;
        /// <summary>
        /// Recreated by every GetFolder call.
        /// </summary>
        private folder myFolder;

        //****************** Live Weather Call***********************************
        public async Task<List<models._Weather>> GetLiveWeatherAPI()
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************

            try
            {
                // The download swallows its own errors, so this always yields a list: on failure
                // it is the previous download, which is then processed again, or the empty initial
                // list, which leaves every global as it was.
                wxinfo = await GetLiveWeatherData();

                // The JSON file is written before any global is set, so if serializing or writing
                // fails the catch below is reached and none of the globals for this download
                // change.
                string sJson = JsonConvert.SerializeObject(wxinfo.ToArray());
                // File.WriteAllText replaces any earlier locationweather.json; the file name is
                // appended to the folder path with a leading backslash.
                System.IO.File.WriteAllText(GetFolder() + @"\locationweather.json", sJson);

                // Each record overwrites the same global fields, so when the service returns
                // several records only the last one's values remain.
                foreach (models._Weather m in wxinfo)
                {
                    //***********************Location Information******************
                    globalsettings.Icao = m.Icao;

                    //***********************Pressure******************
                    globalsettings.Press = m.Press;

                    //***********************Metar String******************
                    globalsettings.Metar = m.Metar;

                    //***********************Snow Depth******************
                    globalsettings.Snow = m.Snow;

                    //***********************Cloud Layers******************
                    globalsettings.Cld0 = m.Cld0;
                    // Raw layers are copied first; the branches below may overwrite them, and
                    // where ConvertCloudLevelsv2 matches none of its cases these raw values stay
                    // in place.
                    globalsettings.CldCov0 = m.CldCov0;
                    globalsettings.Cld1 = m.Cld1;
                    globalsettings.CldCov1 = m.CldCov1;
                    globalsettings.Cld2 = m.Cld2;
                    globalsettings.CldCov2 = m.CldCov2;

                    //Special Cases on Elevated Lightning and VCTS
                    //***********************Weather Type***********************
                    globalsettings.WxType = m.WxType;
                    bool bLTG = false;
                    bool bVCTS = false;
                    // The METAR is only searched when the ICAO field itself contains neither
                    // token; otherwise both flags stay false and the normal cloud handling below
                    // runs.
                    if (!globalsettings.Icao.Contains("LTG") && !globalsettings.Icao.Contains("VCTS"))
                    {
                        // String.Contains is case-sensitive and matches anywhere in the text, so
                        // 'LTG' or 'VCTS' inside a longer group of the METAR also sets the flag.
                        bLTG = m.Metar.Contains("LTG");
                        bVCTS = m.Metar.Contains("VCTS");
                    }
                    // Any lightning or VCTS mention forces weather type 4 and rebuilds the cloud
                    // layers, whatever type the service reported.
                    if (bLTG || bVCTS)
                    {
                        globalsettings.WxType = "4";
                        // Random.Next excludes its upper bound, so Next(1, 3) yields 1 or 2 and
                        // Next(2500, 4000) yields 2500 to 3999.
                        Random myrand = new Random();
                        // With no lowest base reported, a low layer of cover 1 or 2 at 2500 to
                        // 3999, an empty middle slot, and a high layer of cover 5 to 7 at 19000 to
                        // 24999 are generated.
                        if (m.Cld0 == "0")
                        {
                            globalsettings.CldCov0 = myrand.Next(1, 3).ToString();
                            globalsettings.Cld0 = myrand.Next(2500, 4000).ToString();
                            globalsettings.Rate = "0"; // Always Set to 0 for VCTS condition
                            globalsettings.CldCov1 = "0";
                            globalsettings.Cld1 = "0";
                            globalsettings.CldCov2 = myrand.Next(5, 8).ToString();
                            globalsettings.Cld2 = myrand.Next(19000, 25000).ToString();
                        }
                        else
                        {
                            // Convert.ToInt32 throws FormatException on non-numeric text, which
                            // ends the whole loop through the outer catch; a null base reads as 0
                            // and goes to ConvertCloudLevelsv2.
                            if (Convert.ToInt32(m.Cld0) >= 10000)
                            {
                                // When the lowest reported base is 10000 or above, a random low
                                // layer of cover 1 or 2 at 2500 to 5999 is put under it and the
                                // reported layers move up one slot: lowest into the middle slot,
                                // second into the high slot.
                                globalsettings.CldCov0 = myrand.Next(1, 3).ToString();
                                globalsettings.Cld0 = myrand.Next(2500, 6000).ToString();
                                globalsettings.Rate = "0";
                                globalsettings.CldCov1 = m.CldCov0;
                                globalsettings.Cld1 = m.Cld0;
                                // With no second reported layer, the high slot keeps the raw third
                                // layer copied earlier.
                                if (m.Cld1 != "0")
                                {
                                    globalsettings.CldCov2 = m.CldCov1;
                                    globalsettings.Cld2 = m.Cld1;
                                }
                            }
                            else if (Convert.ToInt32(m.Cld0) < 10000)
                            {
                                // A lowest base under 10000 keeps the reported layers, grouped
                                // into slots by ConvertCloudLevelsv2, with no random layer added.
                                ConvertCloudLevelsv2(m.Cld0, m.CldCov0, m.Cld1, m.CldCov1, m.Cld2, m.CldCov2);
                            }
                        }
                    }
                    else
                    {
                        // Reached only when no thunderstorm token was found; weather types 5 and 3
                        // replace all reported layers with fixed values.
                        if (globalsettings.WxType == "5" || globalsettings.WxType == "3") // Cb or Snow
                        {
                            // With these arguments ConvertCloudLevels sees two nonzero bases,
                            // -1800 and -1600, matches neither of its two-layer special cases and
                            // writes them unchanged: cover 8 at -1800, cover 8 at -1600 and an
                            // empty high slot.
                            ConvertCloudLevels("-1800", "8", "-1600", "8", "0", "0");
                        }
                        else if (globalsettings.WxType == "6" && Convert.ToInt32(globalsettings.Cld0) >= 10000)
                        {
                            // Type 6 with a lowest base of 10000 or above gets the same low-layer
                            // insertion as the thunderstorm case, but WxType stays 6.
                            Random myrand = new Random();

                            globalsettings.CldCov0 = myrand.Next(1, 3).ToString();
                            globalsettings.Cld0 = myrand.Next(2500, 6000).ToString();
                            globalsettings.CldCov1 = m.CldCov0;
                            globalsettings.Cld1 = m.Cld0;
                            if (m.Cld1 != "0")
                            {
                                globalsettings.CldCov2 = m.CldCov1;
                                globalsettings.Cld2 = m.Cld1;
                            }

                        }
                        else
                        {
                            Random myrand = new Random();

                            // Types 1 and 2 with no lowest base get a low layer at 1500 to 2499
                            // and a high layer at 19000 to 24999; Next(7, 8) can only return 7, so
                            // both covers are always 7.
                            if ((globalsettings.Cld0 == null || globalsettings.Cld0 == "0") && (globalsettings.WxType == "1" || globalsettings.WxType == "2"))
                            {
                                globalsettings.CldCov0 = myrand.Next(7, 8).ToString();
                                globalsettings.Cld0 = myrand.Next(1500, 2500).ToString();
                                globalsettings.CldCov1 = "0";
                                globalsettings.Cld1 = "0";
                                globalsettings.CldCov2 = myrand.Next(7, 8).ToString();
                                globalsettings.Cld2 = myrand.Next(19000, 25000).ToString();
                            }
                            else if ((globalsettings.Cld0 == null || globalsettings.Cld0 == "0") && (globalsettings.WxType == "4"))
                            {
                                // Type 4 with no lowest base gets cover 4 or 5 at 2500 to 4499 and
                                // a high layer of cover 4 to 6 at 19000 to 24999.
                                globalsettings.CldCov0 = myrand.Next(4, 6).ToString();
                                globalsettings.Cld0 = myrand.Next(2500, 4500).ToString();
                                globalsettings.CldCov1 = "0";
                                globalsettings.Cld1 = "0";
                                globalsettings.CldCov2 = myrand.Next(4, 7).ToString();
                                globalsettings.Cld2 = myrand.Next(19000, 25000).ToString();
                            }
                            else
                            {
                                // Every other case groups the reported layers into the low, middle
                                // and high slots through ConvertCloudLevelsv2.
                                ConvertCloudLevelsv2(m.Cld0, m.CldCov0, m.Cld1, m.CldCov1, m.Cld2, m.CldCov2);
                            }
                        }
                    }

                    //***********************Temperature*********************
                    globalsettings.Temp = m.Temp;

                    //***********************Dew Point***********************
                    globalsettings.Dew = m.Dew;

                    //***********************Rain / Snow Rate****************
                    globalsettings.Rate = m.Rate;

                    //***********************CAPE / LI ***********************
                    globalsettings.CAPE = m.CAPE;
                    globalsettings.LI = m.LI;

                    //***********************Visibility (Fog)***********************
                    globalsettings.Vis = m.Vis;

                    //***********************VC TS**************************
                    globalsettings.VCTS = m.VCTS;


                    //***********************Winds Aloft*************************
                    int intAlt = 0;

                    // Height above ground is used while it is under 1000, otherwise Altitude; both
                    // are text parsed under the en-US culture set at the top of the method.
                    if (Convert.ToDouble(globalsettings.AboveGround) < 1000)
                    {
                        // Convert.ToInt32 rounds to the nearest integer with ties to even, so an
                        // AboveGround of 999.6 gives 1000, which misses the surface band and goes
                        // to the 1000 band below.
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.AboveGround));
                    }
                    else
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.Altitude));
                    }

                    // Each band reads one upper-level string; a band whose string is null, or a
                    // height below -3000, falls through every later test to the final else and the
                    // surface wind.
                    if (intAlt >= -3000 && intAlt < 1000)
                    {
                        // 3000 Feet Below Sea Level to 1000 Feet AGL (special guage case)
                        if (String.IsNullOrEmpty(m.WndDir) == true)
                        {
                            // An empty surface direction becomes '000' in this band only; the
                            // final else branch copies it as received.
                            globalsettings.WindDir = "000";
                        }
                        else
                        {
                            globalsettings.WindDir = m.WndDir;
                        }
                        
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                    else if (intAlt >= 1000 && intAlt < 2500 && m.Upr1000 != null)
                    {
                        // An empty but non-null level string passes this test, and
                        // ConvertWindsTempsAloft then changes nothing, so the winds from the
                        // previous update remain.
                        ConvertWindsTempsAloft(m.Upr1000);
                    }
                    else if (intAlt >= 2500 && intAlt < 5000  && m.Upr925 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr925);
                    }
                    else if (intAlt >= 5000 && intAlt < 10000 && m.Upr850 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr850);
                    }
                    else if (intAlt >= 10000 && intAlt < 18000 && m.Upr700 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr700);
                    }
                    else if (intAlt >= 18000 && intAlt < 24000 && m.Upr500 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr500);
                    }
                    else if (intAlt >= 24000 && intAlt < 30000 && m.Upr400 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr400);
                    }
                    else if (intAlt >= 30000 && intAlt < 34000 && m.Upr300 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr300);
                    }
                    else if (intAlt >= 34000 && intAlt < 39000 && m.Upr250 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr250);
                    }
                    else if (intAlt >= 39000 && intAlt < 44000 && m.Upr200 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr200);
                    }
                    else if (intAlt >= 44000 && intAlt < 53000 && m.Upr150 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr150);
                    }
                    else if (intAlt >= 53000 && m.Upr100 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr100);
                    }
                    else
                    {
                        // The FSX system has a bad habit of defaulting the wind direction to 70 degrees at 8,000 feet
                        // which is a problem when set to 98 degrees. so we must completely initilaize the system to a 
                        // few hundred feet airspeed
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }


                }
            }
            catch (Exception err)
            {
                // Exceptions from the file write, number conversion or string slicing stop
                // processing part-way, so the globals can hold a mix of this record's and older
                // values; the error is logged and not rethrown.
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetLiveWeatherAPI()", err.ToString());
            }

            // Returns the shared static list, which has the element type GetWindTempAloftLive
            // takes; after a failure it may be a previous download's list.
            return wxinfo;
        }

        //****************** Get Preset Weather Call***********************************
        public async Task<List<models._PresetWeather>> GetPresetWeatherAPI(string _Code, int _Counter)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Preset code and step are passed to GetPresetWeatherData; on a failed request the
                // previous preset list is processed again.
                wxpresets = await GetPresetWeatherData(_Code, _Counter);

                string sJson = JsonConvert.SerializeObject(wxpresets.ToArray());
                // Written before any global changes, as in the live call, so a write failure
                // leaves all globals untouched.
                System.IO.File.WriteAllText(GetFolder() + @"\presetweather.json", sJson);

                // Unlike the live call there is no thunderstorm check and no generated layers: raw
                // layers are copied, VCTS is cleared and the layers are then regrouped by
                // ConvertCloudLevelsv2.
                foreach (models._PresetWeather m in wxpresets)
                {
                    //***********************Location Information******************
                    globalsettings.Icao = m.Icao;

                    //***********************Pressure******************
                    globalsettings.Press = m.Press;

                    //***********************Metar String******************
                    globalsettings.Metar = m.Metar;

                    //***********************Weather Type***********************
                    globalsettings.WxType = m.Wxtype;

                    //***********************Cloud Layers******************
                    globalsettings.CldCov0 = m.Cldcov0;
                    globalsettings.Cld0 = m.Cld0;
                    globalsettings.CldCov1 = m.Cldcov1;
                    globalsettings.Cld1 = m.Cld1;
                    globalsettings.CldCov2 = m.Cldcov2;
                    globalsettings.Cld2 = m.Cld2;

                    //***********************Temperature*********************
                    globalsettings.Temp = m.Temp;

                    //***********************Dew Point***********************
                    globalsettings.Dew = m.Dew;

                    //***********************Snow Depth******************
                    globalsettings.Snow = m.Snow;

                    //***********************Rain / Snow Rate****************
                    globalsettings.Rate = m.Rate;

                    //***********************Visibility (Fog)***********************
                    globalsettings.Vis = m.Vis;

                    //***********************VC TS**************************
                    globalsettings.VCTS = "0";

                    //***********************Cloud Layers************************
                    ConvertCloudLevelsv2(m.Cld0, m.Cldcov0, m.Cld1, m.Cldcov1, m.Cld2, m.Cldcov2);

                    //***********************Winds Aloft*************************
                    int intAlt = 0;

                    // Height selection matches the live call: AboveGround while under 1000,
                    // otherwise Altitude, rounded to a whole number.
                    if (Convert.ToDouble (globalsettings.AboveGround) < 1000)
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble (globalsettings.AboveGround));
                    }
                    else
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.Altitude));
                    }

                    // Same band table as the live call, except that here an empty surface
                    // direction is copied as is rather than replaced with '000'.
                    if (intAlt >= -3000 && intAlt < 1000)
                    {
                        // 3000 Feet Below Sea Level to 1000 Feet AGL (special guage case)
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                    else if (intAlt >= 1000 && intAlt < 2500 && m.Upr1000 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr1000);
                    }
                    else if (intAlt >= 2500 && intAlt < 5000  && m.Upr925 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr925);
                    }
                    else if (intAlt >= 5000 && intAlt < 10000 && m.Upr850 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr850);
                    }
                    else if (intAlt >= 10000 && intAlt < 18000 && m.Upr700 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr700);
                    }
                    else if (intAlt >= 18000 && intAlt < 24000 && m.Upr500 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr500);
                    }
                    else if (intAlt >= 24000 && intAlt < 30000 && m.Upr400 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr400);
                    }
                    else if (intAlt >= 30000 && intAlt < 34000 && m.Upr300 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr300);
                    }
                    else if (intAlt >= 34000 && intAlt < 39000 && m.Upr250 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr250);
                    }
                    else if (intAlt >= 39000 && intAlt < 44000 && m.Upr200 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr200);
                    }
                    else if (intAlt >= 44000 && intAlt < 53000 && m.Upr150 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr150);
                    }
                    else if (intAlt >= 53000 && m.Upr100 != null)
                    {
                        ConvertWindsTempsAloft(m.Upr100);
                    }
                    else
                    {
                        // The FSX system has a bad habit of defaulting the wind direction to 70 degrees at 8,000 feet
                        // which is a problem when set to 98 degrees. so we must completely initilaize the system to a 
                        // few hundred feet airspeed
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                }
            }
            catch (Exception err)
            {
                // Logged under GetPresetWeatherAPI(); the method still returns wxpresets, which
                // may be from an earlier call.
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetPresetWeatherAPI()", err.ToString());
            }

            // The returned list can be handed to GetSnowPreset and GetWindTempAloftPreset, which
            // take this element type, to refresh parts of the globals without another download.
            return wxpresets;
        }

        //****************** Fast Snow Update for Live Weather Call***********************************
        public async Task GetSnowLive()
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Fetches a full live record again but copies only weather type, rate and snow
                // depth; clouds and winds keep what the last full update set, and the JSON file is
                // not rewritten.
                wxinfo = await GetLiveWeatherData();

                foreach (models._Weather m in wxinfo)
                {
                    // WxType is taken as reported here, so a type 4 forced in GetLiveWeatherAPI by
                    // a lightning or VCTS mention is replaced by the service's own type.
                    globalsettings.WxType = m.WxType;
                    globalsettings.Rate = m.Rate;
                    globalsettings.Snow = m.Snow;
                }
            }
            catch (Exception err)
            {
                // The log entry uses the label GetSnowConditions(), the same one GetSnowPreset
                // logs under.
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetSnowConditions()", err.ToString());
            }
        }

        //****************** Fast Snow Update for Preset Weather Call***********************************
        public void GetSnowPreset(List<models._PresetWeather> _Data)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Works only on the list passed in and makes no request; a null list throws inside
                // the try and is logged.
                foreach (models._PresetWeather m in _Data)
                {
                    // As in the other loops, the last record of the list decides the final values.
                    globalsettings.WxType = m.Wxtype;
                    globalsettings.Rate = m.Rate;
                    globalsettings.Snow = m.Snow;
                }
            }
            catch (Exception err)
            {
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetSnowConditions()", err.ToString());
            }
        }

        //****************** Winds Aloft for Live Weather Call***********************************
        public void GetWindTempAloftLive(List<models._Weather> _Data)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Works from a list already downloaded and refreshes only pressure and winds, so
                // winds can be chosen again as the height changes without a new request.
                foreach (models._Weather m in _Data)
                {
                    //***********************Pressure******************
                    globalsettings.Press = m.Press;

                    //***********************Winds Aloft*************************
                    int intAlt = 0;

                    if (Convert.ToDouble(globalsettings.AboveGround) < 1000)
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.AboveGround));
                    }
                    else
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.Altitude));
                    }

                    // Below 1000 the surface wind is copied as received, including an empty
                    // direction.
                    if (intAlt >= -3000 && intAlt < 1000)
                    {
                        // 3000 Feet Below Sea Level to 1000 Feet AGL (special guage case)
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                    else if (intAlt >= 1000 && intAlt < 2500 &&  m.Upr925 != "" && m.Upr1000 != "")
                    {
                        // Between 1000 and 2499 the wind is interpolated from the 1000 and 925
                        // levels, taken to stand for 1000 and 2500; later bands test only the
                        // lower level's string, and if the upper one is empty the parsing in
                        // ConvertWindsTempsAloftv2 fails and its catch leaves the winds as they
                        // were.
                        ConvertWindsTempsAloftv2(m.Upr1000, m.Upr925, "1000", "2500", globalsettings.Altitude);
                    }
                    else if (intAlt >= 2500 && intAlt < 5000 && m.Upr925 != "")
                    {
                        // Position inside the band is measured with globalsettings.Altitude
                        // against the band's edge values, each band pairing its level with the
                        // next higher one.
                        ConvertWindsTempsAloftv2(m.Upr925, m.Upr850, "2500", "5000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 5000 && intAlt < 10000 && m.Upr850 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr850, m.Upr700, "5000", "10000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 10000 && intAlt < 18000 && m.Upr700 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr700, m.Upr500, "10000", "18000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 18000 && intAlt < 24000  && m.Upr500 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr500, m.Upr400, "18000", "24000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 24000 && intAlt < 30000 && m.Upr400 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr400, m.Upr300, "24000", "30000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 30000 && intAlt < 34000 && m.Upr300 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr300, m.Upr250, "30000", "34000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 34000 && intAlt < 39000 && m.Upr250 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr250, m.Upr200, "34000", "39000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 39000 && intAlt < 44000 && m.Upr200 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr200, m.Upr150, "39000", "44000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 44000 && intAlt < 53000 && m.Upr150 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr150, m.Upr100, "44000", "53000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 53000 && m.Upr100 != "")
                    {
                        // From 53000 up there is no higher level to pair with, so the 100 level is
                        // applied directly and gust is set to 0.
                        ConvertWindsTempsAloft(m.Upr100);
                    }
                    else
                    {
                        // The FSX system has a bad habit of defaulting the wind direction to 70 degrees at 8,000 feet
                        // which is a problem when set to 98 degrees. so we must completely initilaize the system to a 
                        // few hundred feet airspeed
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                }
            }
            catch (Exception err)
            {
                // Logged under the label GetWindTempAlertv3(), which GetWindTempAloftPreset uses
                // as well.
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetWindTempAlertv3()", err.ToString());
            }
        }

        //****************** Winds Aloft for Preset Weather Call***********************************
        public void GetWindTempAloftPreset(List<models._PresetWeather> _Data)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Same band table and interpolation as GetWindTempAloftLive, reading the preset
                // record type instead.
                foreach (models._PresetWeather m in _Data)
                {
                    //***********************Pressure******************
                    globalsettings.Press = m.Press;

                    //***********************Winds Aloft*************************
                    int intAlt = 0;
                    if (Convert.ToDouble(globalsettings.AboveGround) < 1000)
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.AboveGround));
                    }
                    else
                    {
                        intAlt = Convert.ToInt32(Convert.ToDouble(globalsettings.Altitude));
                    }

                    if (intAlt >= -3000 && intAlt < 1000)
                    {
                        // 3000 Feet Below Sea Level to 1000 Feet AGL (special guage case)
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                    else if (intAlt >= 1000 && intAlt < 2500 && m.Upr925 != "" && m.Upr1000 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr1000, m.Upr925, "1000", "2500", globalsettings.Altitude);
                    }
                    else if (intAlt >= 2500 && intAlt < 5000 && m.Upr925 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr925, m.Upr850, "2500", "5000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 5000 && intAlt < 10000 && m.Upr850 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr850, m.Upr700, "5000", "10000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 10000 && intAlt < 18000 && m.Upr700 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr700, m.Upr500, "10000", "18000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 18000 && intAlt < 24000 && m.Upr500 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr500, m.Upr400, "18000", "24000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 24000 && intAlt < 30000 && m.Upr400 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr400, m.Upr300, "24000", "30000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 30000 && intAlt < 34000 && m.Upr300 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr300, m.Upr250, "30000", "34000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 34000 && intAlt < 39000 && m.Upr250 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr250, m.Upr200, "34000", "39000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 39000 && intAlt < 44000 && m.Upr200 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr200, m.Upr150, "39000", "44000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 44000 && intAlt < 53000 && m.Upr150 != "")
                    {
                        ConvertWindsTempsAloftv2(m.Upr150, m.Upr100, "44000", "53000", globalsettings.Altitude);
                    }
                    else if (intAlt >= 53000 && m.Upr100 != "")
                    {
                        ConvertWindsTempsAloft(m.Upr100);
                    }
                    else
                    {
                        // The FSX system has a bad habit of defaulting the wind direction to 70 degrees at 8,000 feet
                        // which is a problem when set to 98 degrees. so we must completely initilaize the system to a 
                        // few hundred feet airspeed
                        globalsettings.WindDir = m.WndDir;
                        globalsettings.WindSpd = m.WndSpd;
                        globalsettings.WindGust = m.WndGust;
                    }
                }
            }
            catch (Exception err)
            {
                myError = new errorhandling();
                myError.SetErrorHandling("download.cs", "GetWindTempAlertv3()", err.ToString());
            }
        }


        /// <summary>
        /// Pads a one-character value to two characters with a leading zero: '5' becomes '05',
        /// while '12' or an empty string comes back unchanged and null throws
        /// NullReferenceException.
        /// </summary>
        private string SetValueLength(string strVal)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            if (strVal.Length == 1)
            {
                strVal = "0" + strVal;
            }
            return strVal;
        }

        /// <summary>
        /// Builds a new folder object on every call and returns its path, used as the directory for
        /// both JSON files written above.
        /// </summary>
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }

        /// <summary>
        /// Reads one level string split on '|': the first three characters of the first field are
        /// the direction and the rest the speed, so '27045|...' gives direction '270' and speed
        /// '45'. Gust is always set to 0. An empty string changes nothing; a string with no '|' or
        /// a first field shorter than five characters throws to the caller's catch.
        /// </summary>
        private void ConvertWindsTempsAloft(string strVal)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            if (strVal != "")
            {
                string[] strSA = strVal.Split('|');

                string sDir = strSA[0].Substring(0, 3);
                string sSpd;

                // Only a first field of exactly six characters has a three-digit speed, so
                // '270105' gives '105'; any other length reads two digits.
                if (strSA[0].Length == 6)
                {
                    sSpd = strSA[0].Substring(3, 3);
                }
                else
                {
                    sSpd = strSA[0].Substring(3, 2);
                }

                string sTemp = strSA[1];

                globalsettings.WindDir = sDir;
                globalsettings.WindSpd = sSpd;
                globalsettings.WindGust = "0";
            }
        }

        /// <summary>
        /// Interpolates direction and speed linearly between two level strings parsed as in
        /// ConvertWindsTempsAloft; strAlt1 and strAlt2 are the heights the two levels stand for and
        /// strAlt is the current height. Results are rounded and stored as text in WindDir and
        /// WindSpd, gust is left as it was, and any failure is swallowed by the empty catch.
        /// </summary>
        private void ConvertWindsTempsAloftv2(string strVal1, string strVal2, string strAlt1, string strAlt2, string strAlt)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            try
            {
                // Both strings are split and sliced before any global is written, so a malformed
                // second string fails before WindDir changes.
                string[] strSA1 = strVal1.Split('|');
                string[] strSA2 = strVal2.Split('|');

                string sDir1 = strSA1[0].Substring(0, 3);
                string sSpd1;

                if (strSA1[0].Length == 6)
                {
                    sSpd1 = strSA1[0].Substring(3, 3);
                }
                else
                {
                    sSpd1 = strSA1[0].Substring(3, 2);
                }

                string sTemp1 = strSA1[1];

                string sDir2 = strSA2[0].Substring(0, 3);
                string sSpd2;

                if (strSA2[0].Length == 6)
                {
                    sSpd2 = strSA2[0].Substring(3, 3);
                }
                else
                {
                    sSpd2 = strSA2[0].Substring(3, 2);
                }

                string sTemp2 = strSA2[1];

                float fSeg;
                float fVal2;
                float fVal1;

                float fAlt1 = Convert.ToSingle(strAlt1);
                float fAlt2 = Convert.ToSingle(strAlt2);
                float fAlt = Convert.ToSingle(strAlt);

                fVal1 = Convert.ToSingle(sDir1);
                fVal2 = Convert.ToSingle(sDir2);

                // Linear interpolation between the two bands: the result equals fVal1 at strAlt1
                // and fVal2 at strAlt2. Example: directions 270 at "5000" and 290 at "10000",
                // altitude 7500 gives fSeg 250 and 270 + 2500/250 = 280.
                fSeg = (fAlt2 - fAlt1) / (fVal2 - fVal1);
                // When both values are equal, fSeg divides by zero and becomes infinity in float
                // arithmetic, 1 / fSeg is 0 and the result is simply fVal1, with no exception; a
                // height outside the two edges extrapolates past them.
                float fResult = -1 * ((1 / fSeg * (fAlt1 - fAlt)) - fVal1);

                // Convert.ToInt32 on a float rounds to the nearest whole number with ties to even,
                // so 280.5 gives '280'.
                globalsettings.WindDir = (Convert.ToInt32(fResult)).ToString();

                // If the speed fields fail to convert, the catch leaves WindDir already updated
                // and WindSpd from before.
                fVal1 = Convert.ToSingle(sSpd1);
                fVal2 = Convert.ToSingle(sSpd2);

                fSeg = (fAlt2 - fAlt1) / (fVal2 - fVal1);
                fResult = -1 * ((1 / fSeg * (fAlt1 - fAlt)) - fVal1);

                globalsettings.WindSpd = (Convert.ToInt32(fResult)).ToString();

                fVal1 = Convert.ToSingle(sTemp1);
                fVal2 = Convert.ToSingle(sTemp2);

                fSeg = (fAlt2 - fAlt1) / (fVal2 - fVal1);
                fResult = -1 * ((1 / fSeg * (fAlt1 - fAlt)) - fVal1);
            }
            catch
            { }
        }

        /// <summary>
        /// Places up to three layer bases into the low, middle and high slots without merging,
        /// keyed on which bases are nonzero and on the 10000 and 19000 limits. Bases and covers are
        /// all converted first, so a non-numeric cover throws FormatException even when its layer
        /// is not moved, and null reads as 0.
        /// </summary>
        private void ConvertCloudLevels(string sCld0, string sCldCov0, string sCld1, string sCldCov1, string sCld2, string sCldCov2)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            int iCld0 = Convert.ToInt32(sCld0);
            int iCld1 = Convert.ToInt32(sCld1);
            int iCld2 = Convert.ToInt32(sCld2);

            int iCldCov0;
            int iCldCov1;
            int iCldCov2;

            iCldCov0 = Convert.ToInt32(sCldCov0);
            iCldCov1 = Convert.ToInt32(sCldCov1);
            iCldCov2 = Convert.ToInt32(sCldCov2);

            // Exactly one base, the lowest, is set. A lone base from 10000 to 18999 goes to the
            // middle slot and one at 19000 or above to the high slot; for example base '12000'
            // cover '3' ends as middle slot 12000 cover 3 with the others 0, while a base under
            // 10000 is copied as given.
            if (iCld0 != 0 && iCld1 == 0 & iCld2 == 0)
            {
                //**************************ONE CLOUD LAYER SHIP DATA************************
                //**************************ONE CLOUD LAYER SHIP DATA************************
                if (iCld0 >= 10000 && iCld0 < 19000)
                {
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 >= 19000)
                {
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov0;
                    globalsettings.Cld2 = sCld0;
                }
                else
                {
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = sCldCov1;
                    globalsettings.Cld1 = sCld1;
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
            }
            else if (iCld0 != 0 && iCld1 != 0 && iCld2 == 0)
            {
                //**************************TWO CLOUD LAYER SHIP DATA************************
                //**************************TWO CLOUD LAYER SHIP DATA************************
                if (iCld0 >= 10000 && iCld0 < 19000 && iCld1 >= 10000 && iCld1 < 19000)
                {
                    // When both of two bases lie in 10000 to 18999 they shift up one slot, leaving
                    // the low slot empty.
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else if (iCld0 < 10000 && iCld1 > 19000)
                {
                    // A low base with a second base strictly above 19000 keeps the low layer and
                    // moves the second to the high slot; a second base of exactly 19000 falls to
                    // the copy-as-given case.
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else
                {
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = sCldCov1;
                    globalsettings.Cld1 = sCld1;
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
            }
            else
            {
                //**************************ANY 3 LAYER CONDITIONS**************************
                //**************************ANY 3 LAYER CONDITIONS**************************
                globalsettings.CldCov0 = sCldCov0;
                globalsettings.Cld0 = sCld0;
                globalsettings.CldCov1 = sCldCov1;
                globalsettings.Cld1 = sCld1;
                globalsettings.CldCov2 = sCldCov2;
                globalsettings.Cld2 = sCld2;
            }

        }

        /// <summary>
        /// Sorts up to three layer bases into fixed slots by height, low below 10000, middle 10000
        /// to 18999 and high 19000 and above, merging layers that land in the same slot: the merged
        /// layer keeps the lower base and the largest cover. It expects bases in rising order with
        /// unused layers as 0 at the end. If the lowest base is 0, or no branch matches, no global
        /// is written and the caller's earlier values stay.
        /// </summary>
        private void ConvertCloudLevelsv2(string sCld0, string sCldCov0, string sCld1, string sCldCov1, string sCld2, string sCldCov2)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************
            int iCld0 = Convert.ToInt32(sCld0);
            int iCld1 = Convert.ToInt32(sCld1);
            int iCld2 = Convert.ToInt32(sCld2);

            int iCldCov0;
            int iCldCov1;
            int iCldCov2;

            iCldCov0 = Convert.ToInt32(sCldCov0);
            iCldCov1 = Convert.ToInt32(sCldCov1);
            iCldCov2 = Convert.ToInt32(sCldCov2);

            // A single layer moves to the slot its height belongs to and the other two slots are
            // cleared; for example base '21000' cover '5' becomes high slot 21000 cover 5, with
            // low and middle 0.
            if (iCld0 != 0 && iCld1 == 0 & iCld2 == 0)
            {
                //**************************ONE CLOUD LAYER COMBINED DATA************************
                if (iCld0 < 10000)
                {
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 >= 10000 && iCld0 < 19000)
                {
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 >= 19000)
                {
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov0;
                    globalsettings.Cld2 = sCld0;
                }

            }
            else if (iCld0 != 0 && iCld1 != 0 && iCld2 == 0)
            {
                //**************************TWO CLOUD LAYER COMBINED DATA************************
                //**************************TWO CLOUD LAYER COMBINED DATA************************
                if (iCld0 < 10000 && iCld1 < 10000)
                {
                    // Two low layers merge: bases '3000' and '6000' with covers '3' and '6' give
                    // low slot base 3000 cover 6, with the other slots cleared.
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 < 10000 && (iCld1 >= 10000 && iCld1 < 19000))
                {
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = sCldCov1;
                    globalsettings.Cld1 = sCld1;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 < 10000 && iCld1 >= 19000)
                {
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else if (iCld0 >= 10000 && iCld0 < 19000 && (iCld1 >= 10000 && iCld1 < 19000))
                {
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 >= 10000 && iCld0 < 19000 && iCld1 >= 19000)
                {
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else if (iCld0 >= 19000 && iCld1 >= 19000)
                {
                    // Two high layers merge into the high slot with the lower base and the larger
                    // cover; low and middle are cleared.
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov0;
                    globalsettings.Cld2 = sCld0;
                }
            }
            else if (iCld0 != 0 && iCld1 != 0 && iCld2 != 0)
            {

                //**************************ANY 3 LAYER CONDITIONS**************************
                if (iCld0 < 10000 && iCld1 < 10000 && iCld2 < 10000)
                {
                    // Three low layers collapse to one: bases 2000, 4000 and 8000 with covers 2, 5
                    // and 3 give low slot base 2000 cover 5.
                    sCldCov0 = new[] { iCldCov0, iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 < 10000 && iCld1 < 10000 && (iCld2 >= 10000 && iCld2 < 19000))
                {
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
                else if (iCld0 < 10000 && iCld1 < 10000 && iCld2 >= 19000)
                {
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
                else if (iCld0 < 10000 && (iCld1 >= 10000 && iCld1 < 19000) && (iCld2 >= 10000 && iCld2 < 19000))
                {
                    // The two middle layers merge into the middle slot with the larger cover; the
                    // low layer is kept as given and the high slot cleared.
                    sCldCov1 = new[] { iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = sCldCov1;
                    globalsettings.Cld1 = sCld1;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 < 10000 && (iCld1 >= 10000 && iCld1 < 19000) && iCld2 >= 19000)
                {
                    // Each layer already sits in its own band, so all three are written unchanged.
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = sCldCov1;
                    globalsettings.Cld1 = sCld1;
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
                else if (iCld0 < 10000 && iCld1 >= 19000 && iCld2 >= 19000)
                {
                    sCldCov1 = new[] { iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = sCldCov0;
                    globalsettings.Cld0 = sCld0;
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else if (iCld0 >= 10000 && iCld0 < 19000 && iCld1 >= 10000 && iCld1 < 19000 && iCld2 >= 10000 && iCld2 < 19000)
                {
                    // All three in the middle band merge into the middle slot with the lowest base
                    // and the largest of the three covers.
                    sCldCov0 = new[] { iCldCov0, iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = "0";
                    globalsettings.Cld2 = "0";
                }
                else if (iCld0 >= 10000 && iCld0 < 19000 && iCld1 >= 10000 && iCld1 < 19000 && iCld2 >= 19000)
                {
                    sCldCov0 = new[] { iCldCov0, iCldCov1 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = sCldCov2;
                    globalsettings.Cld2 = sCld2;
                }
                else if (iCld0 >= 10000 && iCld0 < 19000 && iCld1 >= 19000 && iCld2 >= 19000)
                {
                    // The low slot is cleared, the middle layer stays, and the two high layers
                    // merge with the lower of their two bases and the larger cover.
                    sCldCov1 = new[] { iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = sCldCov0;
                    globalsettings.Cld1 = sCld0;
                    globalsettings.CldCov2 = sCldCov1;
                    globalsettings.Cld2 = sCld1;
                }
                else if (iCld0 >= 19000 && iCld1 >= 19000 && iCld2 >= 19000)
                {
                    sCldCov0 = new[] { iCldCov0, iCldCov1, iCldCov2 }.Max().ToString();
                    globalsettings.CldCov0 = "0";
                    globalsettings.Cld0 = "0";
                    globalsettings.CldCov1 = "0";
                    globalsettings.Cld1 = "0";
                    globalsettings.CldCov2 = sCldCov0;
                    globalsettings.Cld2 = sCld0;
                }
            }
        }
        /// <summary>
        /// Requests current weather for globalsettings.Latitude and Longitude with a GET to the
        /// service's currentweather endpoint and parses the JSON text into weather records. Any
        /// exception, including a failed request or text that does not parse, is swallowed without
        /// logging, and the previous contents of wxdata are returned instead.
        /// </summary>
        private static async Task<List<models._Weather>> GetLiveWeatherData()
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************

            try
            {
                string sLat = globalsettings.Latitude;
                string sLont = globalsettings.Longitude;

                string sWebUrl = globalsettings.WxServiceUrl + "/wxapi/api/currentweather?prodkey=" + globalsettings._SerialKey + "&lat=" + sLat + "&lont=" + sLont;

                // client is the single static HttpClient shared by every request in this class.
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // A successful parse points wxdata at a new list; the old list object is not
                    // changed, so a list handed out earlier keeps its records.
                    wxdata = JsonConvert.DeserializeObject<List<models._Weather>>(results);

                }
            }
            catch (Exception)
            {

            }

            return wxdata;
        }


        //****************** Get Preset Weather ***********************************
        private static async Task<List<models._PresetWeather>> GetPresetWeatherData(string _PresetName, int _Counter)
        {
            //*************************************************************
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //*************************************************************

            try
            {
                // Same endpoint as the live request, but with presetname and presetstep in place
                // of the coordinates; _Counter is sent as its decimal text, so 3 becomes '3'.
                string sWebUrl = globalsettings.WxServiceUrl + "/wxapi/api/currentweather?prodkey=" + globalsettings._SerialKey + "&presetname=" + _PresetName + "&presetstep=" + _Counter.ToString();
                
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // As with wxdata, a failed request or parse leaves wxpresetdata as it was, and
                    // that earlier list is returned.
                    wxpresetdata = JsonConvert.DeserializeObject<List<models._PresetWeather>>(results);
                    
                }
            }
            catch (Exception)
            {

            }

            return wxpresetdata;
        }
    }
}

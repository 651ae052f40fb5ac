/*
 * Keeps application options in a LiteDB file and fills the preset table from a REST service.
 * GetSettings copies the stored record into the static globalsettings fields, and SetSettings
 * writes those fields back, so values move from the database to globalsettings in one and the
 * other way in the other. SetInitialStartup and SetWeatherInjectionMode each rewrite only part of
 * the record. SetWeatherPresetList reads the local preset count, awaits the web list and rebuilds
 * the table when the counts differ. Each method opens and disposes the database within its own
 * call and reports exceptions through errorhandling instead of throwing them.
 */
using LiteDB;
using Newtonsoft.Json;
using belrovex.models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable CA1416

namespace belrovex.functions
{
    /// <summary>
    /// Reads and writes the single settings record (Id 1) in norviro.db next to the executable and
    /// keeps the weather preset table in step with the web service.
    /// </summary>
    class settings
    {
        private int iDBCount;
        private int iDVCount;
        DataSet dsData;
        DataView dvData;
        /// <summary>
        /// A single HttpClient is shared by every instance of this class, so connections are reused
        /// across calls instead of being opened per request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// The static list is shared across instances and overwritten on each fetch; it holds the
        /// last list the service returned.
        /// </summary>
        static List<_weatherpresetlistapi> wxlist = new List<_weatherpresetlistapi>();
        folder myFolder;
        errorhandling myErr;

        // Get saved db settings
        public void GetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Each method opens its own connection to the file beside the executable and
                // releases it when the using block ends.
                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    var colSet = db.GetCollection<_settings>("settings", BsonAutoId.Int32);
                    // When no record with Id 1 exists, set is null, the next line throws and the
                    // catch logs it; globalsettings then keeps the values it already held.
                    var set = colSet.Find(x => x.Id == 1).FirstOrDefault();
                    globalsettings.InitialStartup = set.InitialStartup;
                    globalsettings.CloudTransitionRate = set.CloudTransitionRate;
                    globalsettings.EnableAutoUpdates = set.EnableAutoUpdate;
                    globalsettings.EnableCelcius = set.EnableCelcius;
                    globalsettings.EnableLiveWeather = set.EnableLiveweather;
                    globalsettings.EnableImmediateWeatherLoad = set.EnableImmediateWeatherLoad;
                    globalsettings.EnableWeatherPreset = set.EnableWeatherPreset;
                    globalsettings.EnablePresistentWeatherLoad = set.EnablePersistentWeatherLoad;
                    globalsettings.EnableLog = set.EnableLog;
                    globalsettings.EnableSounds = set.EnableSounds;
                    globalsettings.EnableVatsim = set.EnableVatsim;
                    globalsettings.WeatherUpdate = set.WeatherUpdate;
                    globalsettings.EnableFollowAircraft = set.EnableFollowAircraft;
                    globalsettings.EnableAerosol = set.EnableAerosol;
                    globalsettings.EnableExports = set.EnableExports;
                    globalsettings.EnableFPSClouds = set.EnableFPSClouds;
                    globalsettings.WeatherPreset = set.WeatherPreset;
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settings.cs", "InitialStartup", ex.ToString());
            }
        }

        // Update db settings
        public void SetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    var colSet = db.GetCollection<_settings>("settings", BsonAutoId.Int32);
                    // The record is read first and then every field listed here is overwritten
                    // from globalsettings, so after the update the stored record matches
                    // globalsettings for all of them.
                    var set = colSet.Find(x => x.Id == 1).FirstOrDefault();
                    set.EnableAutoUpdate = globalsettings.EnableAutoUpdates;
                    set.EnableCelcius = globalsettings.EnableCelcius;
                    set.CloudTransitionRate = globalsettings.CloudTransitionRate;
                    set.EnableLiveweather = globalsettings.EnableLiveWeather;
                    set.EnableImmediateWeatherLoad = globalsettings.EnableImmediateWeatherLoad;
                    set.EnableWeatherPreset = globalsettings.EnableWeatherPreset;
                    set.EnablePersistentWeatherLoad = globalsettings.EnablePresistentWeatherLoad;
                    set.EnableLog = globalsettings.EnableLog;
                    set.EnableSounds = globalsettings.EnableSounds;
                    set.EnableVatsim = globalsettings.EnableVatsim;
                    set.WeatherUpdate = globalsettings.WeatherUpdate;
                    set.InitialStartup = globalsettings.InitialStartup;
                    set.EnableFollowAircraft = globalsettings.EnableFollowAircraft;
                    set.EnableExports = globalsettings.EnableExports;
                    set.EnableAerosol = globalsettings.EnableAerosol;
                    set.EnableFPSClouds = globalsettings.EnableFPSClouds;
                    set.WeatherPreset = globalsettings.WeatherPreset;
                    // Update matches on Id, so this rewrites the existing record rather than
                    // adding a second one.
                    colSet.Update(set);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settings.cs", "SetSettings", ex.ToString());
            }
        }

        // Set Initial Startup
        public void SetInitialStartup()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    var colSet = db.GetCollection<_settings>("settings", BsonAutoId.Int32);
                    var set = colSet.Find(x => x.Id == 1).FirstOrDefault();
                    // Only InitialStartup is cleared; the remaining fields are written back
                    // exactly as they were read.
                    set.InitialStartup = false;
                    colSet.Update(set);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settings.cs", "UpdateInitialSetup", ex.ToString());
            }
        }

        // Update EnableLiveweather - setting
        public void SetWeatherInjectionMode()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    var colSet = db.GetCollection<_settings>("settings", BsonAutoId.Int32);
                    var set = colSet.Find(x => x.Id == 1).FirstOrDefault();
                    // The two flags are stored as opposites: live weather on turns the preset off,
                    // and live weather off turns the preset on. Only the database changes here;
                    // globalsettings.EnableWeatherPreset is left as it was.
                    if (globalsettings.EnableLiveWeather)
                    {
                        set.EnableLiveweather = true;
                        set.EnableWeatherPreset = false;
                    }
                    else
                    {
                        set.EnableLiveweather = false;
                        set.EnableWeatherPreset = true;
                    }
                    colSet.Update(set);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settings.cs", "SetWeatherSituation()", ex.ToString());
            }
        }

        // Update Weatherpreset list
        public async Task<bool> SetWeatherPresetList()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                iDBCount = 0;

                // Local DB setup
                using (var myDB = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    // This first connection only counts rows and is closed before the await, so
                    // the database file is not held open during the web request.
                    var presets = myDB.GetCollection<_presets>("presets", BsonAutoId.Int32);
                    var results = presets.FindAll();
                    iDBCount = results.Count();
                }

                // Checks DB agaisnt API for changes
                wxlist = await GetWeatherPresetListApi();

                // Only updates Weatherpreset list if local number does not match API number.
                if (wxlist.Count() != iDBCount)
                {
                    // Only the row count is compared. With 12 local rows and 14 from the service,
                    // the table is emptied and the 14 rows are inserted. A list of the same length
                    // with changed contents leaves the table untouched.
                    using (var myDB = new LiteDatabase(GetFolder() + "\\norviro.db"))
                    {
                        var presets = myDB.GetCollection<_presets>("presets", BsonAutoId.Int32);
                        // Rows are inserted without ids, and the collection's Int32 auto-id
                        // setting assigns them.
                        presets.DeleteAll();
                        foreach (var row in wxlist)
                        {
                            // Convert.ToInt32 turns the service's active value into the stored
                            // integer; a value it cannot convert throws and is logged by the catch
                            // below.
                            presets.Insert(new _presets { PresetCode = row.presetcode, PresetName = row.presetname, PresetDesc = row.presetdesc, FlightCond = row.flightcond, Active = Convert.ToInt32(row.active) });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settings.cs", "SetWeatherPreset()", ex.ToString());
            }
            // true is returned on every path, including after a logged failure, so the result does
            // not tell callers whether the table changed.
            return true;
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }

        // Get weatherpreset list from web service (REST)
        private static async Task<List<_weatherpresetlistapi>> GetWeatherPresetListApi()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The serial key is escaped for the query string, and a null key becomes an empty
                // value instead of throwing.
                string sWebUrl = globalsettings.ApiUrl + "/norviroapi/api/weatherpresets?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty);
                // GetStringAsync throws for a non-success status code as well as for network
                // failures.
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // Transform json string into list objects
                    wxlist = JsonConvert.DeserializeObject<List<_weatherpresetlistapi>>(results);
                }
            }
            catch (Exception)
            {
                // The failure goes to SetWeatherPresetList, which logs it and leaves the local
                // preset table as it is.
                throw;
            }
            return wxlist;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using belrovex.functions;
using belrovex.models;
using LiteDB;
using Newtonsoft.Json;
using Xunit;

namespace tests.belrovex
{
    /// <summary>
    /// The program's functions with fresh databases beside the executable and the
    /// weather-service stand-in on 127.0.0.1.
    /// </summary>
    public class functionstests
    {
        /// <summary>
        /// Static and readonly, so the folder is looked up once and shared by all tests; every
        /// database, backup and log path below is built from it.
        /// </summary>
        private static readonly string sFolder = new folder().GetFolder();

        public functionstests()
        {
            // The airport data file ships beside the executable, which under the test runner is
            // the test host
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "airports.xml"), sFolder + "/airports.xml", true);
            // Runs after the copy so airports.xml is already in place; the profile test calls it
            // again and expects no saved profile afterwards.
            new database().CreateInitialDataBase();
            globalsettings.SerialKey = "TEST-KEY";
            // The "N" format gives 32 hex digits without hyphens; a new id per test keeps
            // favourites stored on the service by one test out of another's list, which is queried
            // by userid.
            globalsettings.ServerUserID = "U" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Assumes each single-record collection keeps its record at id 1; FindById returns null
        /// when there is none, which the NotNull asserts rely on.
        /// </summary>
        private static T Record<T>(string sFile, string sCollection)
        {
            // The using closes the database before returning, so the code under test can open the
            // same file afterwards.
            using (var db = new LiteDatabase(sFolder + "/" + sFile))
            {
                return db.GetCollection<T>(sCollection).FindById(1);
            }
        }

        [Fact]
        public async Task DatabasesAreCreatedAndAirportsLoaded()
        {
            Assert.True(Record<_settings>("norviro.db", "settings").EnableLiveweather);
            Assert.NotNull(Record<_security>("rexwxforce.db", "security"));
            Assert.NotNull(Record<_users>("rexwxforce.db", "users"));

            // Loading twice and still counting six airports shows that a repeated load adds no
            // duplicates.
            new database().LoadAirports();
            new database().LoadAirports();
            using (var db = new LiteDatabase(sFolder + "/rexwxforce.db"))
            {
                var colAirports = db.GetCollection<_airports>("airports");
                Assert.Equal(6, colAirports.Count());
                Assert.Equal("Miami International", colAirports.FindOne(x => x.Icao == "KMIA").Airport);
                // Every airport that search and add-favourite offer has weather on the service
                foreach (_airports airport in colAirports.FindAll().ToList())
                {
                    globalsettings.Icao = airport.Icao;
                    // Clearing Airport first means the assert can only pass if GetLiveWeather set
                    // it for this ICAO, not if a value is left over from the previous pass of the
                    // loop.
                    globalsettings.Airport = null;
                    await new download().GetLiveWeather();
                    Assert.Equal(airport.Airport, globalsettings.Airport);
                }
            }
        }

        [Fact]
        public void SettingsAreLoadedSavedAndTheInjectionModeKept()
        {
            var settings = new settings();
            settings.GetSettings();
            // 15 and live weather on are the values a freshly created settings record gives back.
            Assert.Equal(15, globalsettings.WeatherUpdate);
            Assert.True(globalsettings.EnableLiveWeather);

            globalsettings.WeatherUpdate = 30;
            globalsettings.EnableCelcius = true;
            globalsettings.EnableExports = true;
            globalsettings.WeatherPreset = "TSTORM";
            settings.SetSettings();
            // The globals are blanked before reading, so the asserts prove that the values came
            // from the database and not from memory.
            globalsettings.WeatherUpdate = 0;
            globalsettings.EnableCelcius = false;
            globalsettings.EnableExports = false;
            globalsettings.WeatherPreset = null;
            settings.GetSettings();
            Assert.Equal(30, globalsettings.WeatherUpdate);
            Assert.True(globalsettings.EnableCelcius);
            Assert.True(globalsettings.EnableExports);
            Assert.Equal("TSTORM", globalsettings.WeatherPreset);

            globalsettings.EnableLiveWeather = false;
            // Storing live weather off makes the saved record show the preset flag on, so the two
            // flags are checked together.
            settings.SetWeatherInjectionMode();
            _settings set = Record<_settings>("norviro.db", "settings");
            Assert.False(set.EnableLiveweather);
            Assert.True(set.EnableWeatherPreset);

            settings.SetInitialStartup();
            Assert.False(Record<_settings>("norviro.db", "settings").InitialStartup);
        }

        [Fact]
        public async Task PresetListIsKeptInStepWithTheService()
        {
            Assert.True(await new settings().SetWeatherPresetList());
            using (var db = new LiteDatabase(sFolder + "/norviro.db"))
            {
                var presets = db.GetCollection<_presets>("presets").FindAll().ToList();
                // OrderBy makes the comparison independent of the order in which the presets were
                // stored.
                Assert.Equal(new[] { "SNOWFALL", "TSTORM" }, presets.Select(x => x.PresetCode).OrderBy(x => x));
                Assert.All(presets, x => Assert.Equal(1, x.Active));
            }

            // An unreachable service leaves the local presets as they are
            using (var db = new LiteDatabase(sFolder + "/norviro.db"))
            {
                // A preset the service does not list; it must survive the offline sync below.
                db.GetCollection<_presets>("presets").Insert(new _presets { PresetCode = "LOCAL", Active = 1 });
            }
            string sConfig = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            // The Replace only matches this exact attribute text; any difference in quoting or
            // spacing leaves the URL unchanged in the copied config.
            File.WriteAllText(sConfig, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("\"ApiUrl\" value=\"http://127.0.0.1:5180\"", "\"ApiUrl\" value=\"http://127.0.0.1:9\""));
            // The second domain reads the copied configuration file, so only its code sees port 9
            // while this domain keeps the working ApiUrl.
            AppDomain offline = AppDomain.CreateDomain("offline", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = sConfig });
            // Wait blocks until the sync has finished inside the other domain, so the domain is
            // not unloaded while the call is still running.
            offline.DoCallBack(() => new settings().SetWeatherPresetList().Wait());
            AppDomain.Unload(offline);
            using (var db = new LiteDatabase(sFolder + "/norviro.db"))
            {
                // LOCAL is still present and the two service presets are unchanged, so a failed
                // download neither clears nor rewrites the list.
                Assert.Equal(new[] { "LOCAL", "SNOWFALL", "TSTORM" }, db.GetCollection<_presets>("presets").FindAll().Select(x => x.PresetCode).OrderBy(x => x));
            }
        }

        [Fact]
        public async Task UpdateCheckFindsThePublishedBuild()
        {
            Assert.True(await new updates().GetAppUpdate());
            Assert.Equal("6.0.2023.0301", globalsettings.UpdateBuildNumber);
            Assert.Equal("http://127.0.0.1:5180/downloads/setup.exe", globalsettings.DownloadUrl);
            Assert.False(globalsettings.ReqBetaCode);
        }

        [Fact]
        public async Task TrialCheckIsRefusedAndReadsAsExpired()
        {
            Assert.True(await new security().CheckDemoVersion());
            Assert.True(Record<_security>("rexwxforce.db", "security").DemoVersion);
        }

        [Fact]
        public void ProfilesAreSavedAndValidated()
        {
            security sec = new security();
            string sId = globalsettings.ServerUserID;
            globalsettings.UserName = "pilot";
            globalsettings.Email = "pilot@example.com";
            sec.SaveLocalProfile();
            sec.SaveDatabaseProfile();

            // The validators have to restore these values, and the flag is reset so that a true
            // result can only come from the call.
            globalsettings.ServerUserID = null;
            globalsettings.UserName = null;
            globalsettings.LocalValidProfile = false;
            sec.ValidateLocalProfile();
            Assert.True(globalsettings.LocalValidProfile);
            Assert.Equal(sId, globalsettings.ServerUserID);
            Assert.Equal("pilot", globalsettings.UserName);

            globalsettings.ServerUserID = null;
            globalsettings.Email = null;
            globalsettings.LocalValidProfile = false;
            // The database check sets the same LocalValidProfile flag as the local check and
            // restores Email instead of UserName.
            sec.ValidateDatabaseProfile();
            Assert.True(globalsettings.LocalValidProfile);
            Assert.Equal(sId, globalsettings.ServerUserID);
            Assert.Equal("pilot@example.com", globalsettings.Email);

            // A database without a profile is not valid
            new database().CreateInitialDataBase();
            // Runs against the database just recreated above, which holds no profile.
            sec.ValidateDatabaseProfile();
            Assert.False(globalsettings.LocalValidProfile);
        }

        [Fact]
        public async Task LiveWeatherOfTheIcaoFillsGlobalsettings()
        {
            globalsettings.Icao = "KMIA";
            Assert.True(await new download().GetLiveWeather());
            Assert.Equal("Miami International", globalsettings.Airport);
            Assert.Equal("25.7959", globalsettings.Latitude);
            Assert.Equal("1", globalsettings.VCTS);
            Assert.Equal(new[] { "12000", "4", "25000", "6" }, new[] { globalsettings.Cld0, globalsettings.CldCov0, globalsettings.Cld1, globalsettings.CldCov1 });
            // The upper wind stays a raw string; split the way weathertests shows, "15015|19"
            // reads as direction 150, speed 15 and temperature 19.
            Assert.Equal("15015|19", globalsettings.Upr850);
        }

        [Fact]
        public void ExportFileIsWrittenUnderTheTelretiaFolder()
        {
            // A new temporary folder per run; GetExportFile creates the two subfolders below it.
            globalsettings.TELRETIAFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            new download().GetExportFile();
            string sExport = File.ReadAllText(Path.Combine(globalsettings.TELRETIAFolder, "TELRETIA 6", "TELRETIA Weather Force", "wxexport.json"));
            Assert.Equal(6, JsonConvert.DeserializeObject<_weatherdataapi[]>(sExport).Length);
        }

        [Fact]
        public async Task FavoriteAirportsAreDeletedOneAndAll()
        {
            HttpClient client = new HttpClient();
            using (var db = new LiteDatabase(sFolder + "/rexwxforce.db"))
            {
                foreach (string sIcao in new[] { "KLAS", "KSEA" })
                {
                    // GetStringAsync throws on a non-success status, so a refused add fails the
                    // test at this point.
                    await client.GetStringAsync("http://127.0.0.1:5180/wxforceapi/api/addfavoriteairport?prodkey=TEST-KEY&userid=" + globalsettings.ServerUserID + "&icao=" + sIcao);
                    // The favourite is also stored locally, so the deletes can be checked on the
                    // service and in the database.
                    db.GetCollection<_favairports>("favairports").Insert(new _favairports { Icao = sIcao, LinkIcao = sIcao });
                }
            }
            string sList = "http://127.0.0.1:5180/wxforceapi/api/favoriteairports?prodkey=TEST-KEY&userid=" + globalsettings.ServerUserID;

            // The weather timer writes Icao meanwhile; the airport to delete is kept apart
            globalsettings.DeleteIcao = "KLAS";
            // With Icao set to the other airport, the survival of KSEA proves that the delete
            // reads DeleteIcao and not Icao.
            globalsettings.Icao = "KSEA";
            Assert.True(await new airports().SetDeleteFavoriteAirport());
            Assert.Equal(new[] { "KSEA" }, JsonConvert.DeserializeObject<_favoriteairportapi[]>(await client.GetStringAsync(sList)).Select(x => x.icao));
            using (var db = new LiteDatabase(sFolder + "/rexwxforce.db"))
            {
                Assert.Equal(new[] { "KSEA" }, db.GetCollection<_favairports>("favairports").FindAll().Select(x => x.Icao));
            }

            Assert.True(await new airports().SetDeleteAllAirports());
            Assert.Empty(JsonConvert.DeserializeObject<_favoriteairportapi[]>(await client.GetStringAsync(sList)));
            using (var db = new LiteDatabase(sFolder + "/rexwxforce.db"))
            {
                Assert.Equal(0, db.GetCollection<_favairports>("favairports").Count());
            }
        }

        [Fact]
        public void BackupsCopyBothDatabases()
        {
            // File.Delete does nothing when the file is missing, so this works whether or not an
            // earlier backup exists.
            File.Delete(sFolder + "/backup/norviro.db");
            File.Delete(sFolder + "/backup/rexwxforce.db");
            // Only the constructor is called; creating the object is what copies both files.
            new backups();
            Assert.True(File.Exists(sFolder + "/backup/norviro.db"));
            Assert.True(File.Exists(sFolder + "/backup/rexwxforce.db"));
        }

        [Fact]
        public void ErrorsAreLoggedWithTheBuildNumber()
        {
            DateTime dtStart = DateTime.Now.AddSeconds(-1);
            string sMarker = Guid.NewGuid().ToString();
            new errorhandling().ErrorHandling("functionstests", "ErrorsAreLogged", sMarker);
            // The unique marker picks this test's log out of any earlier ones; Single throws if
            // none or more than one file contains it.
            string sLog = Directory.GetFiles(sFolder + "/log", "wxforce_*.txt").Select(File.ReadAllText).Single(x => x.Contains(sMarker));
            // The label, a tab and a space come before the value, and the expected text must match
            // that exactly.
            Assert.Contains("BUILD NO:\t " + globalsettings.BuildNumber, sLog);
            Assert.Contains("FUNCTION:\t ErrorsAreLogged", sLog);
        }
    }
}

/*
 * Two independent entry points, each opening its own LiteDatabase and closing it with using.
 * CreateInitialDataBase deletes both databases and their log files, then writes a default settings
 * row into norviro.db and default security and user rows into rexwxforce.db, along with indexes.
 * LoadAirports refills the airports collection in rexwxforce.db from airports.xml. The reset must
 * come first, because deleting rexwxforce.db also removes any loaded airports. Errors in either
 * method are logged and swallowed, so the caller gets no signal of failure.
 */
using LiteDB;
using belrovex.models;
using System;
using System.Data;
using System.IO;
using System.Threading;

namespace belrovex.functions
{
    /// <summary>
    /// Creates the two LiteDB files beside the executable with the records that settings.cs and
    /// security.cs update, and loads the airport data file into the airports collection.
    /// </summary>
    class database
    {
        DataSet dsData;
        DataView dvData;
        folder myFolder;
        errorhandling myErr;

        // Rebuilds both databases from scratch with their default records
        public void CreateInitialDataBase()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // LiteDB keeps pending writes in a -log file beside each database
                foreach (string sFile in new[] { "norviro.db", "norviro-log.db", "rexwxforce.db", "rexwxforce-log.db" })
                {
                    // File.Delete does not throw for a missing file, so a first run with nothing
                    // to delete still proceeds. A locked file throws, however, and abandons the
                    // whole rebuild.
                    File.Delete(GetFolder() + "\\" + sFile);
                }

                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    // Id is given explicitly, so the row's key is 1 rather than a value chosen by
                    // the auto-id setting.
                    var colSet = db.GetCollection<_settings>("settings", BsonAutoId.Int32);
                    colSet.Insert(new _settings
                    {
                        Id = 1,
                        InitialStartup = true,
                        EnableLiveweather = true,
                        EnableWeatherPreset = false,
                        WeatherPreset = "",
                        WeatherUpdate = 15,
                        CloudTransitionRate = 5,
                        EnableAutoUpdate = true,
                        EnableCelcius = false,
                        EnableImmediateWeatherLoad = true,
                        EnablePersistentWeatherLoad = false,
                        EnableLog = true,
                        EnableSounds = true,
                        EnableVatsim = false,
                        EnableFollowAircraft = true,
                        EnableAerosol = false,
                        EnableExports = false,
                        EnableFPSClouds = false,
                        Readonly = false
                    });
                    // Presets get only an index on PresetCode here, and the collection starts
                    // empty.
                    db.GetCollection<_presets>("presets", BsonAutoId.Int32).EnsureIndex(x => x.PresetCode);
                }

                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    // The security and users collections each start with one row keyed 1, and the
                    // user's text fields start empty.
                    db.GetCollection<_security>("security", BsonAutoId.ObjectId).Insert(new _security { Id = 1 });
                    db.GetCollection<_users>("users", BsonAutoId.ObjectId).Insert(new _users { Id = 1, ServerId = "", Username = "", Email = "", Serialkey = "" });
                    // Indexing Icao creates both airport collections ahead of any data and
                    // supports Icao filters such as the DeleteMany in airports.cs.
                    db.GetCollection<_favairports>("favairports").EnsureIndex(x => x.Icao);
                    db.GetCollection<_airports>("airports").EnsureIndex(x => x.Icao);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("database.cs", "CreateInitialDataBase()", ex.ToString());
            }
        }

        // Loads airports.xml beside the executable into the airports collection
        public void LoadAirports()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                dsData = new DataSet();
                // ReadXml infers the tables from the file, so the rows come from the table named
                // after the Airport elements.
                dsData.ReadXml(GetFolder() + "\\airports.xml");
                dvData = new DataView(dsData.Tables["Airport"]);

                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    var colAirports = db.GetCollection<_airports>("airports");
                    // Clearing first makes a reload replace the list rather than add duplicate
                    // airports.
                    colAirports.DeleteAll();
                    foreach (DataRowView row in dvData)
                    {
                        // Every field is stored as text, coordinates included. A DBNull value
                        // becomes an empty string, while a missing column throws and ends the load
                        // in the catch.
                        colAirports.Insert(new _airports
                        {
                            Icao = row["icao"].ToString(),
                            Airport = row["airport"].ToString(),
                            Latitude = row["latitude"].ToString(),
                            Longitude = row["longitude"].ToString(),
                            Elevation = row["elevation"].ToString(),
                            Country = row["country"].ToString(),
                            City = row["city"].ToString(),
                            State = row["state"].ToString()
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("database.cs", "LoadAirports()", ex.ToString());
            }
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

/*
 * Each public method first asks the web service to delete on the server, then clears the matching
 * rows in the local rexwxforce.db, and reports the service's valid flag. The user, serial key and
 * ICAO are taken from globalsettings, so callers set DeleteIcao before calling the single-airport
 * method. Any failure, from network to database, is logged through errorhandling and yields false.
 */
using LiteDB;
using Newtonsoft.Json;
using belrovex.models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace belrovex.functions
{
    /// <summary>
    /// Removes favourite airports of the user (globalsettings.ServerUserID), on the web service
    /// and from the local favairports collection.
    /// </summary>
    class airports
    {
        /// <summary>
        /// One client is shared by every instance, so repeated calls reuse its connections instead
        /// of opening new sockets each time.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        folder myFolder;
        errorhandling myErr;

        // Delete the favourite airport that globalsettings.DeleteIcao names
        public async Task<bool> SetDeleteFavoriteAirport()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            bool bValid = false;
            try
            {
                // Each value is escaped, so characters such as & or spaces cannot split the query.
                // Null becomes an empty value because EscapeDataString throws on null.
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/deletefavoriteairport?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty) + "&userid=" + Uri.EscapeDataString(globalsettings.ServerUserID ?? string.Empty) + "&icao=" + Uri.EscapeDataString(globalsettings.DeleteIcao ?? string.Empty);
                // A response body of null deserializes to null and throws here, which the catch
                // turns into false.
                bValid = JsonConvert.DeserializeObject<_uservalidapi>(await client.GetStringAsync(sWebUrl)).valid;

                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    var colfavairports = db.GetCollection<_favairports>("favairports");
                    // The local rows are removed whatever valid says; only an exception before
                    // this point leaves them in place. The match on Icao is exact, so its case
                    // must agree with how the airport was stored.
                    colfavairports.DeleteMany(x => x.Icao == globalsettings.DeleteIcao);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("airports.cs", "SetDeleteFavoriteAirport()", ex.ToString());
            }
            return bValid;
        }

        // Delete all favourite airports of the user
        public async Task<bool> SetDeleteAllAirports()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            bool bValid = false;
            try
            {
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/deleteallfavoriteairports?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty) + "&userid=" + Uri.EscapeDataString(globalsettings.ServerUserID ?? string.Empty);
                bValid = JsonConvert.DeserializeObject<_uservalidapi>(await client.GetStringAsync(sWebUrl)).valid;

                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    db.GetCollection<_favairports>("favairports").DeleteAll();
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("airports.cs", "SetDeleteAllAirports()", ex.ToString());
            }
            return bValid;
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

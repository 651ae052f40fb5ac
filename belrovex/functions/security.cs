/*
 * Keeps the user's licence profile and its validity flags in step across a profile XML file in the
 * user's Personal folder, a LiteDB database found through folder, and a remote web API. Data
 * passes through the static globalsettings members. The Validate methods load the local file or
 * the database into globalsettings. The server methods send those same values as query strings and
 * write the returned validity or demo flag into globalsettings and into record 1 of the database's
 * security collection. The Save methods write globalsettings back out, and errors are logged
 * through errorhandling instead of being thrown.
 */
using LiteDB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace belrovex.functions
{
    class security
    {
        /// <summary>
        /// One static client is shared by every instance and by all three API helpers below.
        /// </summary>
        private static HttpClient client = new HttpClient();
        private bool bValid;
        private string sFolder;
        /// <summary>
        /// dbSet and dbView hold the last profile XML parsed by ValidateLocalProfile and are
        /// replaced on each call.
        /// </summary>
        private DataView dbView;
        private DataSet dbSet;
        private errorhandling myErr;
        private folder myFolder;
        /// <summary>
        /// These static caches are what the API helpers return, so a failed request hands back the
        /// previous response, or the initial empty object or list, rather than null.
        /// </summary>
        private static List<belrovex.models._userprofileapi> userlist = new List<models._userprofileapi>();
        private static belrovex.models._userprofileapi userdata = new models._userprofileapi();
        private static belrovex.models._uservalidapi uservalid = new models._uservalidapi();
        private static belrovex.models._demoversionapi demolist = new models._demoversionapi();
        public void SaveLocalProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // ValidateLocalProfile builds this same path, so both methods must change together
                // if the location moves.
                string sFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + @"TELRETIA 6\TELRETIA Weather Force";
                if (!Directory.Exists(sFolder))
                {
                    Directory.CreateDirectory(sFolder);
                }
                // Both branches write identical content; when a profile already exists it is
                // deleted first and written again from globalsettings.
                if (!File.Exists(sFolder + "\\" + @"profile.xml"))
                {
                    using (var newvalues = new StreamWriter(sFolder + @"\profile.xml"))
                    {
                        // The DataSet/Profile layout and the serverid, username, email and
                        // serialkey element names are the table and columns that
                        // ValidateLocalProfile reads back through DataSet.ReadXml.
                        newvalues.WriteLine("<?xml version='1.0' standalone='yes'?>");
                        newvalues.WriteLine("<NewDataSet>");
                        newvalues.WriteLine("<Profile>");
                        newvalues.WriteLine("<serverid>" + globalsettings.ServerUserID + "</serverid>");
                        newvalues.WriteLine("<username>" + globalsettings.UserName + "</username>");
                        newvalues.WriteLine("<email>" + globalsettings.Email + "</email>");
                        newvalues.WriteLine("<serialkey>" + globalsettings.SerialKey + "</serialkey>");
                        newvalues.WriteLine("</Profile>");
                        newvalues.WriteLine("</NewDataSet>");
                    }
                }
                else
                {
                    File.Delete(sFolder + "\\" + @"profile.xml");
                    using (var newvalues = new StreamWriter(sFolder + @"\profile.xml"))
                    {
                        newvalues.WriteLine("<?xml version='1.0' standalone='yes'?>");
                        newvalues.WriteLine("<NewDataSet>");
                        newvalues.WriteLine("<Profile>");
                        newvalues.WriteLine("<serverid>" + globalsettings.ServerUserID + "</serverid>");
                        newvalues.WriteLine("<username>" + globalsettings.UserName + "</username>");
                        newvalues.WriteLine("<email>" + globalsettings.Email + "</email>");
                        newvalues.WriteLine("<serialkey>" + globalsettings.SerialKey + "</serialkey>");
                        newvalues.WriteLine("</Profile>");
                        newvalues.WriteLine("</NewDataSet>");
                    }
                }
                // The flag is set only after the file has been written; an exception skips it and
                // leaves its previous value.
                globalsettings.LocalValidProfile = true;
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("Profile.cs", "SaveLocalProfile()", ex.ToString());
            }
        }
        //
        // update the database
        //
        public void SaveDatabaseProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The database file is opened and disposed on every call, so nothing stays locked
                // between methods.
                using (var db = new LiteDatabase(GetFolder() + @"\rexwxforce.db"))
                {
                    ILiteCollection<models._users> profiles = db.GetCollection<models._users>("users", BsonAutoId.ObjectId);
                    // Only the record with Id 1 is updated, and no record is inserted; if it is
                    // missing, profile is null, the assignment below throws, and the catch logs it
                    // without setting LocalValidProfile.
                    models._users profile = profiles.Find(x => x.Id == 1).FirstOrDefault();
                    profile.ServerId = globalsettings.ServerUserID;
                    profile.Username = globalsettings.UserName;
                    profile.Email = globalsettings.Email;
                    profile.Serialkey = globalsettings.SerialKey;
                    profiles.Update(profile);
                }
                globalsettings.LocalValidProfile = true;
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("security.cs", "SaveDatabaseProfile()", ex.ToString());
            }
        }
        //
        // call api get static list
        //
        public async Task ValidateServerUserProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The server lookup uses the UserName, Email and SerialKey already held in
                // globalsettings, so one of the Validate methods or the user's input must fill
                // them first.
                userlist = await SetUserProfileApi();
                if (userlist != null && userlist.Count() > 0)
                {
                    // Each item overwrites ServerValidProfile, so the last item decides validity,
                    // while ServerUserID keeps the id of the last valid item; for items (valid, id
                    // A) then (not valid, id B), the profile ends invalid with ServerUserID A.
                    foreach (var item in userlist)
                    {
                        // If valid cannot be converted, the exception goes to the catch below and
                        // the database update is skipped.
                        globalsettings.ServerValidProfile = Convert.ToBoolean(item.valid);
                        if (globalsettings.ServerValidProfile == true)
                        {
                            globalsettings.ServerUserID = item.userid;
                        }
                    }
                }
                else
                {
                    globalsettings.ServerValidProfile = false;
                }
                //
                // update the settings
                //
                using (var myDB = new LiteDatabase(GetFolder() + @"\rexwxforce.db"))
                {
                    ILiteCollection<models._security> security = myDB.GetCollection<models._security>("security", BsonAutoId.ObjectId);
                    // Record 1 of the security collection persists the server and demo flags
                    // between runs; the update assumes it already exists.
                    models._security uSec = security.FindOne(x => x.Id == 1);
                    uSec.ServerValidProfile = globalsettings.ServerValidProfile;
                    security.Update(uSec);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                // Errors from this method are logged under the name GetValidUserProfile().
                myErr.ErrorHandling("security.cs", "GetValidUserProfile()", ex.ToString());
            }
        }
        //
        // get local profile
        //
        public void ValidateLocalProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string sFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + @"TELRETIA 6\TELRETIA Weather Force";
                // A missing file marks the local profile invalid and leaves the globalsettings
                // values untouched.
                if (File.Exists(sFolder + "\\" + @"profile.xml"))
                {
                    dbSet = new DataSet();
                    dbSet.ReadXml(sFolder + "\\" + @"profile.xml");
                    dbView = new DataView(dbSet.Tables["Profile"]);
                    // One Profile row is expected; if the file held several, the values of the
                    // last row would remain.
                    foreach (DataRowView row in dbView)
                    {
                        globalsettings.ServerUserID = row["serverid"].ToString();
                        globalsettings.UserName = row["username"].ToString();
                        globalsettings.Email = row["email"].ToString();
                        globalsettings.SerialKey = row["serialkey"].ToString();
                    }
                    // Only the server id decides local validity; an empty username, email or
                    // serial key still counts as valid.
                    if (string.IsNullOrEmpty(globalsettings.ServerUserID) == false)
                    {
                        globalsettings.LocalValidProfile = true;
                    }
                    else
                    {
                        globalsettings.LocalValidProfile = false;
                    }
                }
                else
                {
                    globalsettings.LocalValidProfile = false;
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                // Errors from this method are logged under the name SetUserProfile().
                myErr.ErrorHandling("security.cs", "SetUserProfile()", ex.ToString());
                // A file that cannot be read or parsed is treated the same as a missing profile.
                globalsettings.LocalValidProfile = false;
            }
        }
        //
        // get local profile
        //
        public void ValidateDatabaseProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + @"\rexwxforce.db"))
                {
                    ILiteCollection<models._users> profiles = db.GetCollection<models._users>("users", BsonAutoId.ObjectId);
                    // FirstOrDefault yields null when no record with Id 1 exists, and that case is
                    // handled below.
                    models._users profile = profiles.Find(x => x.Id == 1).FirstOrDefault();
                    if (profile != null)
                    {
                        // A record with a blank server id counts as no profile, and globalsettings
                        // keeps its previous values.
                        if (string.IsNullOrEmpty(profile.ServerId) == false)
                        {
                            globalsettings.ServerUserID = profile.ServerId;
                            globalsettings.UserName = profile.Username;
                            globalsettings.Email = profile.Email;
                            globalsettings.SerialKey = profile.Serialkey;
                            globalsettings.LocalValidProfile = true;
                        }
                        else
                        {
                            globalsettings.LocalValidProfile = false;
                        }
                    }
                    else
                    {
                        globalsettings.LocalValidProfile = false;
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("security.cs", "ValidateDatabaseProfile()", ex.ToString());
                globalsettings.LocalValidProfile = false;
            }
        }
        //
        // call api get demo version
        //
        public async Task<bool> CheckDemoVersion()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The helper returns the cached object when the request fails, so a stale result
                // can land here instead of null.
                demolist = await CheckDemoVersionApi();
                if (demolist != null)
                {
                    string sDemo = demolist.Demo;
                    // Only the exact string "0" means the full version; any other value, including
                    // null or "1", turns demo mode on.
                    if (sDemo == "0")
                    {
                        globalsettings.DemoVersion = false;
                    }
                    else
                    {
                        globalsettings.DemoVersion = true;
                    }
                }
                else
                {
                    // With no response object, the product is treated as not being a demo.
                    globalsettings.DemoVersion = false;
                }
                //
                // update the settings
                //
                using (var myDB = new LiteDatabase(GetFolder() + @"\rexwxforce.db"))
                {
                    ILiteCollection<models._security> security = myDB.GetCollection<models._security>("security", BsonAutoId.ObjectId);
                    models._security uSec = security.FindOne(x => x.Id == 1);
                    uSec.DemoVersion = globalsettings.DemoVersion;
                    security.Update(uSec);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("security.cs", "CheckDemoVersion()", ex.ToString());
                // An exception forces demo mode off, and any database write not yet reached is
                // skipped.
                globalsettings.DemoVersion = false;
            }
            // The same flag is returned and kept in globalsettings, so callers can use either one.
            return globalsettings.DemoVersion;
        }
        //
        // check with the server that the user profile is still valid
        //
        public async Task<bool> ValidateServerProfile()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The connection flag is cleared first and set again only in the catch below. The
                // helper swallows its own HTTP errors, so this flag reports exceptions raised in
                // this method, such as a failed conversion or database write.
                globalsettings.ServerConnectionIssue = false;
                uservalid = await CheckServerValidUserProfileApi();
                if(uservalid != null)
                {
                    // The response's valid value replaces the stored validity, which is then
                    // persisted below.
                    globalsettings.ServerValidProfile = Convert.ToBoolean(uservalid.valid);
                }
                else
                {
                    globalsettings.ServerValidProfile = false;
                }
                //
                // update the settings
                //
                using (var myDB = new LiteDatabase(GetFolder() + @"\rexwxforce.db"))
                {
                    ILiteCollection<models._security> security = myDB.GetCollection<models._security>("security", BsonAutoId.ObjectId);
                    models._security uSec = security.FindOne(x => x.Id == 1);
                    uSec.ServerValidProfile = globalsettings.ServerValidProfile;
                    security.Update(uSec);
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("security.cs", "CheckServerValidUserProfile()", ex.ToString());
                // Any failure here counts as an invalid server profile as well as a connection
                // issue.
                globalsettings.ServerValidProfile = false;
                globalsettings.ServerConnectionIssue = true;
            }
            return globalsettings.ServerValidProfile;
        }
        //
        // get the folder
        //
        private string GetFolder()
        {
            // A new folder object is made on each call, and the database path comes from its
            // GetFolder result.
            myFolder = new folder();
            return myFolder.GetFolder();
        }

        private static async Task<List<belrovex.models._userprofileapi>> SetUserProfileApi()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The query string is built from the current globalsettings values at the time of
                // the call.
                string sWebUrl = @"http://services.example/rexwxforceapi/api/userprofile" + "?username=" + globalsettings.UserName + "&email=" + globalsettings.Email + "&serialkey=" + globalsettings.SerialKey;
                // GetStringAsync throws for a non-success status or a network failure, and the
                // empty catch then returns the cached list unchanged.
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // The parsed list replaces the static cache, and the caller assigns the same
                    // list back into it.
                    userlist = JsonConvert.DeserializeObject<List<belrovex.models._userprofileapi>>(results);
                }
            }
            catch (Exception)
            {
            }
            return userlist;
        }

        private static async Task<belrovex.models._uservalidapi> CheckServerValidUserProfileApi()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // This request adds the server user id and validuser=true, so ServerUserID must
                // have been loaded before it runs.
                string sWebUrl = @"http://services.example/rexwxforceapi/api/userprofile" + "?userid=" + globalsettings.ServerUserID + "&email=" + globalsettings.Email + "&serialkey=" + globalsettings.SerialKey + "&validuser=true";
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // A successful response replaces the cached validity object that the caller
                    // then reads.
                    uservalid = JsonConvert.DeserializeObject<belrovex.models._uservalidapi>(results);
                }
            }
            catch (Exception)
            {
            }
            return uservalid;
        }

        private static async Task<belrovex.models._demoversionapi> CheckDemoVersionApi()
        {
            // Set the current culture, representing the United States.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The product id and build number are fixed in the query string and are sent on
                // every call.
                string sWebUrl = @"http://services.example/rexwebapi/api/demo" + "?prodid=27&buildnum=6.0.2022.1115";
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    demolist = JsonConvert.DeserializeObject<belrovex.models._demoversionapi>(results);
                }
            }
            catch (Exception)
            {
            }
            // On any failure the cached demo object from an earlier call, or its initial empty
            // instance, is returned.
            return demolist;
        }
    }
}

/*
 * Asks a REST service for the latest published build and records its download details in
 * globalsettings. GetAppUpdate awaits GetProductUpdatesApi, copies each returned row into
 * globalsettings and returns true only when the running build number differs from the published
 * one. Failures inside the fetch are swallowed and failures during the comparison are logged, so
 * callers get false instead of an exception.
 */
using LiteDB;
using Newtonsoft.Json;
using belrovex.models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace belrovex.functions
{
    class updates
    {
        private bool bValid;
        DataSet dsData;
        DataView dvData;
        /// <summary>
        /// Shared by every instance, so connections are reused between checks.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Static and shared: when a fetch fails, GetProductUpdatesApi returns whatever this list
        /// last held, which starts out empty.
        /// </summary>
        static List<_productupdates> prodlist = new List<_productupdates>();
        errorhandling myErr;

        // Check whether a newer app build has been published
        public async Task<bool> GetAppUpdate()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Only flags an update if build number is different then API published build
                
                bValid = false;
                prodlist = await GetProductUpdatesApi();

                // Validate productupdatesapiresult
                if (prodlist != null)
                {
                    if (prodlist.Count() > 0)
                    {
                        // Each row overwrites the same globalsettings fields, so when there are
                        // several rows the last one decides the values compared below.
                        foreach (var row in prodlist)
                        {
                            globalsettings.DownloadUrl = row.DownloadUrl;
                            globalsettings.UpdateBuildNumber = row.CurrentBuildNum;
                            // Convert.ToBoolean throws on a value it cannot read; the catch logs
                            // it and the method returns false, which was set before the fetch.
                            globalsettings.ReqBetaCode = Convert.ToBoolean(row.Beta);
                            globalsettings.BetaCode = row.BetaCode;
                        }

                        // Validate if there is an updated version published
                        if (globalsettings.BuildNumber != globalsettings.UpdateBuildNumber)
                        {
                            // Any difference counts, whether the published build is newer or older
                            // than the running one.
                            bValid = true;
                        }
                        else
                        {
                            bValid = false;
                        }
                    }
                    else
                    {
                        bValid = false;
                    }
                }
                else
                {
                    bValid = false;
                }                
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("updates.cs", "GetAppUpdate()", ex.ToString());
            }
            return bValid;
        }

        // Get API data and decode into a list object
        private static async Task<List<_productupdates>> GetProductUpdatesApi()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                string sWebUrl = globalsettings.ApiUrl + "/rexwebapi/api/productupdate?prodid=" + globalsettings.Product64 + "&buildnum=" + globalsettings.BuildNumber;
                string results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // Transform json string into list objects
                    prodlist = JsonConvert.DeserializeObject<List<_productupdates>>(results);
                }
            }
            catch (Exception)
            {
            }
            return prodlist;
        }
    }
}

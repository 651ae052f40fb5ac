/*
 * Finds airports in the local airports collection by ICAO code or by name and lists each one as
 * "ICAO - name". It then sends the selected airport's ICAO to the web service's add-favourite
 * call. The list text is the only link between search and add, because the add handler splits the
 * ICAO back out of it. A successful add raises GoOk, Cancel raises GoCancel, and errors go to
 * errorhandling; a failed add also shows a message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows;
using LiteDB;
using Newtonsoft.Json;
using belrovex.functions;
using belrovex.models;

namespace belrovex.controls
{
    /// <summary>
    /// Searches the local airports collection and adds the chosen airport as a favourite of the
    /// user on the web service.
    /// </summary>
    public partial class addfavairports : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        folder myFolder;
        /// <summary>
        /// Static, so every instance of this control shares one HttpClient instead of creating one
        /// for each add.
        /// </summary>
        static HttpClient client = new HttpClient();

        public event EventHandler GoOk;
        public event EventHandler GoCancel;

        public addfavairports()
        {
            InitializeComponent();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                lblMessage.Text = "";
                // Both are cleared first, so an empty search or a search with no hits leaves
                // nothing from the previous one on screen.
                lstAirports.Items.Clear();
                string sSearch = txtSearch.Text.Trim();
                if (sSearch == "")
                {
                    lblMessage.Text = "Please enter an ICAO code or an airport name.";
                    return;
                }

                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    var colAirports = db.GetCollection<_airports>("airports");
                    // Only the ICAO test uses the upper-cased text; the name test gets the text
                    // exactly as typed.
                    string sIcao = sSearch.ToUpper();
                    List<_airports> listAirports = colAirports.Find(x => x.Icao == sIcao || x.Airport.Contains(sSearch)).ToList();
                    foreach (_airports a in listAirports)
                    {
                        lstAirports.Items.Add(a.Icao + " - " + a.Airport);
                    }
                    if (listAirports.Count == 0)
                    {
                        lblMessage.Text = "No airport found.";
                    }
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("addfavairports.xaml", "btnSearch_Click()", Ex.ToString());
            }
        }

        private async void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                if (lstAirports.SelectedItem == null)
                {
                    lblMessage.Text = "Please choose an airport.";
                    return;
                }
                // Each item's text is "ICAO - name", so the part before the first space is the
                // code; for example, "KJFK - John F Kennedy" yields "KJFK".
                string sIcao = lstAirports.SelectedItem.ToString().Split(' ')[0];
                // The ?? string.Empty is needed because Uri.EscapeDataString throws on null, so a
                // missing key or user id is sent as an empty value.
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/addfavoriteairport?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty) + "&userid=" + Uri.EscapeDataString(globalsettings.ServerUserID ?? string.Empty) + "&icao=" + Uri.EscapeDataString(sIcao);
                // GetStringAsync throws on a non-success status, which ends in the catch block; a
                // body of "null" deserialises to null, which the test below handles.
                _uservalidapi result = JsonConvert.DeserializeObject<_uservalidapi>(await client.GetStringAsync(sWebUrl));
                if (result != null && result.valid)
                {
                    GoOk?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    // The service's own message is appended when a result came back, so the user
                    // can see why it was refused.
                    lblMessage.Text = "The airport could not be added. " + (result == null ? "" : result.message);
                }
            }
            catch (Exception Ex)
            {
                // The message is set before logging, so the user learns of the failure even though
                // the exception itself only goes to errorhandling.
                lblMessage.Text = "The airport could not be added.";
                myErr = new errorhandling();
                myErr.ErrorHandling("addfavairports.xaml", "btnAdd_Click()", Ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }

        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

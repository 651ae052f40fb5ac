/*
 * Fetches the user's favourite airports and their weather from the web service, mirrors them into
 * the local favairports collection, and then builds one row per airport. Each row shows the
 * conditions and temperature, with VIEW and DELETE buttons. The local copy is brought in step
 * before the rows are rebuilt, and an exception at any step skips the rest, leaving the earlier
 * rows on screen. VIEW and DELETE put the row's ICAO into globalsettings.Icao or DeleteIcao before
 * raising GoWeather or GoDelete, so the host reads the chosen airport from there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LiteDB;
using Newtonsoft.Json;
using belrovex.functions;
using belrovex.models;

namespace belrovex.controls
{
    /// <summary>
    /// The user's favourite airports with their current weather. Each load fetches them from the
    /// web service and keeps the local favairports collection in step, which the favourite
    /// airport weather panel reads.
    /// </summary>
    public partial class favairports : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        belrovex.functions.weather myWx;
        folder myFolder;
        /// <summary>
        /// Static, so all instances share one HttpClient for the favourites request.
        /// </summary>
        static HttpClient client = new HttpClient();

        public event EventHandler GoAdd;
        public event EventHandler GoReset;
        public event EventHandler GoWeather;
        public event EventHandler GoDelete;

        public favairports()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Always returns true; failures are only passed to errorhandling.
        /// </summary>
        public async Task<bool> LoadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/favoriteairports?prodkey=" + Uri.EscapeDataString(globalsettings.SerialKey ?? string.Empty) + "&userid=" + Uri.EscapeDataString(globalsettings.ServerUserID ?? string.Empty);
                // An empty or "null" body becomes an empty list, which then empties both the local
                // collection and the rows; a failed request throws instead and changes neither.
                List<_favoriteairportapi> favlist = JsonConvert.DeserializeObject<List<_favoriteairportapi>>(await client.GetStringAsync(sWebUrl)) ?? new List<_favoriteairportapi>();

                SetLocalFavoriteAirports(favlist);

                stkAirports.Children.Clear();
                // Created before the rows are built, because GetAirportRow uses it for the
                // condition text.
                myWx = new belrovex.functions.weather();
                foreach (_favoriteairportapi e in favlist)
                {
                    stkAirports.Children.Add(GetAirportRow(e));
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("favairports.xaml", "LoadData()", Ex.ToString());
            }
            return true;
        }

        // Inserts new favourites, updates known ones under their Id and drops removed ones
        private void SetLocalFavoriteAirports(List<_favoriteairportapi> favlist)
        {
            using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
            {
                var colfavairports = db.GetCollection<_favairports>("favairports");
                foreach (_favoriteairportapi e in favlist)
                {
                    // Matching by ICAO means a known airport keeps its Id and is overwritten field
                    // by field; an airport not yet stored starts as a new record with Id 0.
                    _favairports fav = colfavairports.FindOne(x => x.Icao == e.icao) ?? new _favairports();
                    fav.Icao = e.icao;
                    fav.LinkIcao = e.linkedicao;
                    fav.Airport = e.airport;
                    fav.Metar = e.metar;
                    fav.MetarDate = e.metardate;
                    fav.MetarTime = e.metartime;
                    fav.Temp = e.temp;
                    fav.Dew = e.dew;
                    fav.WindDirection = e.wnddir;
                    fav.WindSpeed = e.wndspd;
                    fav.WindGusts = e.wndgust;
                    fav.Pressure = e.press;
                    fav.WxType = e.wxtype;
                    fav.Rate = e.rate;
                    fav.Cloud0 = e.cld0;
                    fav.CloudCoverage0 = e.cldcov0;
                    fav.Latitude = e.lat;
                    fav.Longitude = e.lont;
                    fav.Taf = e.taf;
                    fav.Upr1000 = e.upr1000;
                    fav.Upr925 = e.upr925;
                    fav.Upr850 = e.upr850;
                    fav.Upr700 = e.upr700;
                    fav.Upr500 = e.upr500;
                    fav.Upr400 = e.upr400;
                    fav.Upr300 = e.upr300;
                    fav.Upr250 = e.upr250;
                    fav.Upr200 = e.upr200;
                    fav.Upr150 = e.upr150;
                    fav.Upr100 = e.upr100;
                    // active comes as text ("1" or "0") and is stored as a bool
                    fav.Active = Convert.ToBoolean(Convert.ToInt32(e.active));
                    // Id 0 marks a record that FindOne did not return, so it is inserted; a found
                    // record keeps its Id and is updated.
                    if (fav.Id == 0)
                    {
                        colfavairports.Insert(fav);
                    }
                    else
                    {
                        colfavairports.Update(fav);
                    }
                }
                // Built after the loop from the fresh list, so any local favourite whose ICAO the
                // service no longer returns is deleted; with an empty list, every local favourite
                // goes.
                List<string> icaos = favlist.Select(x => x.icao).ToList();
                // ToList collects the matches before the first Delete, so the collection is not
                // changed while the query over it is still being read.
                foreach (_favairports fav in colfavairports.FindAll().Where(x => !icaos.Contains(x.Icao)).ToList())
                {
                    colfavairports.Delete(fav.Id);
                }
            }
        }

        private Grid GetAirportRow(_favoriteairportapi e)
        {
            // The text and the buttons share the grid's single cell; the right alignment places
            // the buttons over the right end of the row.
            Grid grdRow = new Grid { Margin = new Thickness(10, 4, 10, 4) };
            StackPanel stkText = new StackPanel();
            stkText.Children.Add(new TextBlock { Text = e.icao + " - " + e.airport, FontWeight = FontWeights.Bold });
            stkText.Children.Add(new TextBlock { Text = myWx.GetWeatherConditions(e.wxtype, e.cldcov0, e.rate) + "  " + GetTemperature(e.temp) });
            grdRow.Children.Add(stkText);

            StackPanel stkButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            // Tag carries the ICAO, so the shared click handlers can tell which row was clicked.
            Button btnView = new Button { Content = "VIEW", Tag = e.icao, Width = 50, Margin = new Thickness(2) };
            btnView.Click += btnView_Click;
            Button btnDelete = new Button { Content = "DELETE", Tag = e.icao, Width = 50, Margin = new Thickness(2) };
            btnDelete.Click += btnDelete_Click;
            stkButtons.Children.Add(btnView);
            stkButtons.Children.Add(btnDelete);
            grdRow.Children.Add(stkButtons);
            return grdRow;
        }

        // Same conversion as the weather panel: °C, or °F rounded to the degree when Celsius is off
        private string GetTemperature(string sTemp)
        {
            double dTemp;
            if (!globalsettings.EnableCelcius && double.TryParse(sTemp, out dTemp) == true)
            {
                // For example, "20" gives 20 * 9 / 5 + 32 = 68, shown as "68 °F"; text that does
                // not parse is shown unchanged with °C, even when Celsius is off.
                return Math.Round(dTemp * 9 / 5 + 32) + " °F";
            }
            return sTemp + " °C";
        }

        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            // Set before the event, because the host takes the airport to show from
            // globalsettings.Icao.
            globalsettings.Icao = ((Button)sender).Tag.ToString();
            GoWeather?.Invoke(this, EventArgs.Empty);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only the ICAO is recorded here; removing it is left to whoever handles GoDelete.
            globalsettings.DeleteIcao = ((Button)sender).Tag.ToString();
            GoDelete?.Invoke(this, EventArgs.Empty);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            GoAdd?.Invoke(this, EventArgs.Empty);
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            GoReset?.Invoke(this, EventArgs.Empty);
        }

        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

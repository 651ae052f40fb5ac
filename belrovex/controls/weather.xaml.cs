/*
 * A WPF user control that shows one airport's surface weather and its winds and temperatures
 * aloft. The data comes from one of several sources: the web weather service queried by the
 * current ICAO code, a local LiteDB collection of favourite airports, or lists of preset or
 * weather-engine records handed in by the caller. Each public Load method sets the thread culture
 * to en-US, clears every field through ResetFields and then calls a matching private Get method.
 * That method writes METAR, TAF, notes, station details, surface values, a condition image and
 * nine rows of upper-air data into the named controls. Temperature and pressure are shown as
 * received in °C and mb when globalsettings.EnableCelcius is set, otherwise converted to °F and
 * inches of mercury, with ConvertPressure padding the inch value. Failures are caught and passed
 * to errorhandling, and the Load methods return true once they finish, so a caller learns of a
 * failure only through the log and the empty fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
    public partial class weather : System.Windows.Controls.UserControl
    {
        private DataSet dsData;
        private DataView dvData;
        errorhandling myErr;
        download myDown;
        belrovex.functions.weather myWx;
        folder myFolder;
        /// <summary>
        /// Static, so one instance is shared by every control of this type. GetPresetWeather and
        /// GetWeatherEngineWeather declare a parameter also named wxdata, which hides this field
        /// inside those methods.
        /// </summary>
        static _weatherdataapi wxdata = new _weatherdataapi();
        /// <summary>
        /// Static list holding the latest service response. GetWeatherByIcaoApi assigns and returns
        /// it. When that call gets a null response string, it returns whatever this list held from
        /// an earlier call, which may be data for a different ICAO code.
        /// </summary>
        static List<_weatherdataapi> wxlist = new List<_weatherdataapi>();
        /// <summary>
        /// One HttpClient shared by every instance of this control, so each request reuses the same
        /// client and its connections.
        /// </summary>
        static HttpClient client = new HttpClient();

        /// <summary>
        /// InitializeComponent builds the XAML-defined controls; every label and image the Load
        /// methods write exists only after this call.
        /// </summary>
        public weather()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the display, then fills it from the weather service for globalsettings.Icao by
        /// way of GetLiveWeather. The culture is set first so that double.TryParse and ToString
        /// below use a '.' decimal point; the setting stays on the calling thread after this method
        /// returns. GetLiveWeather logs its own failures under its name, so this handler only sees
        /// what escapes it, such as a failure in ResetFields. The result is true whether or not any
        /// data was shown.
        /// </summary>
        public async Task<bool> LoadLiveWeather()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                ResetFields();
                await GetLiveWeather();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                // The location arguments are empty here, unlike the Get methods, which pass their
                // own file and method names to the same logger.
                myErr.ErrorHandling("", "", Ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Same sequence as LoadLiveWeather, but through GetWeatherByIcao. That method makes the
        /// same service call for globalsettings.Icao and differs only in how it fills the notes
        /// label.
        /// </summary>
        public async Task<bool> LoadWeatherByIcao()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                ResetFields();
                await GetWeatherByIcao();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("", "", Ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Synchronous counterpart that clears the fields and then reads the favourite-airport
        /// records for globalsettings.Icao from the local database. It returns nothing, so a caller
        /// cannot tell whether a record was found.
        /// </summary>
        public void LoadFavoriteAirportWeather()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                ResetFields();
                GetFavoriteAirportWeather();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("", "", Ex.ToString());
            }
        }

        /// <summary>
        /// Clears the fields and shows the caller's preset records. A null list is passed on as is;
        /// it then throws inside GetPresetWeather's loop and is logged there.
        /// </summary>
        public async Task<bool> LoadPresetWeather(List<belrovex.models._PresetWeather> _Data)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                ResetFields();
                await GetPresetWeather(_Data);
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("", "", Ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Clears the fields and shows caller-supplied records of the _Weather shape. A null or
        /// empty list leaves the cleared fields empty, because GetWeatherEngineWeather checks for
        /// both.
        /// </summary>
        public async Task<bool> LoadWeatherEngineWeather(List<belrovex.models._Weather> _Data)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                ResetFields();
                await GetWeatherEngineWeather(_Data);
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("", "", Ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Creates a new folder helper on every call, replacing myFolder, and returns its path.
        /// GetFavoriteAirportWeather joins that path to the database file name with a backslash.
        /// </summary>
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }

        /// <summary>
        /// imgWxType is hidden here, so after a failed load no previous weather image stays
        /// visible next to empty fields.
        /// </summary>
        private void ResetFields()
        {
            imgWxType.Visibility = Visibility.Hidden;
            // Every label the Get methods write is cleared here. A source that sets only some of
            // them, such as GetPresetWeather with no airport, position or date, therefore leaves
            // the rest blank rather than showing a previous airport's values.
            txtMetar.Text = "";
            txtTaf.Text = "";
            lblDataNotes.Content = "";  // 3/19/2021
            lblActIcao.Content = "";
            lblActAirport.Content = "";
            lblActLat.Content = "";
            lblActLon.Content = "";
            lblActDateTime.Content = "";
            lblActConditions.Text = "";
            lblActTemp.Text = "";
            lblActDew.Text = "";
            lblActPress.Text = "";
            lblActWindDir.Text = "";
            lblActWindSpd.Text = "";
            lblActWindGust.Text = "";
            lblAct2500Temp.Text = "";
            lblAct2500WndDir.Text = "";
            lblAct2500WndSpd.Text = "";
            lblAct5000Temp.Text = "";
            lblAct5000WndDir.Text = "";
            lblAct5000WndSpd.Text = "";
            lblAct10000Temp.Text = "";
            lblAct10000WndDir.Text = "";
            lblAct10000WndSpd.Text = "";
            lblAct18000Temp.Text = "";
            lblAct18000WndDir.Text = "";
            lblAct18000WndSpd.Text = "";
            lblAct24000Temp.Text = "";
            lblAct24000WndDir.Text = "";
            lblAct24000WndSpd.Text = "";
            lblAct30000Temp.Text = "";
            lblAct30000WndDir.Text = "";
            lblAct30000WndSpd.Text = "";
            lblAct34000Temp.Text = "";
            lblAct34000WndDir.Text = "";
            lblAct34000WndSpd.Text = "";
            lblAct39000Temp.Text = "";
            lblAct39000WndDir.Text = "";
            lblAct39000WndSpd.Text = "";
            lblAct44000Temp.Text = "";
            lblAct44000WndDir.Text = "";
            lblAct44000WndSpd.Text = "";
        }

        /// <summary>
        /// Fetches the service records for globalsettings.Icao and writes each one into the
        /// controls. Every iteration overwrites the same fields, so with several records only the
        /// last stays on screen. Any exception, including a failed request rethrown by
        /// GetWeatherByIcaoApi, is logged under this method's name. The exception stops the fill
        /// part way, leaving the remaining fields as ResetFields left them.
        /// </summary>
        private async Task<bool> GetWeatherByIcao()
        {

            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                // wxlist is the static field; GetWeatherByIcaoApi assigns it as well.
                wxlist = await GetWeatherByIcaoApi(globalsettings.Icao);
                // A null list, as JsonConvert returns for a JSON body of null, or an empty one
                // skips the loop, so the cleared fields stay empty and no message is shown.
                if (wxlist != null && wxlist.Count() > 0)
                {
                    foreach (_weatherdataapi e in wxlist)
                    {

                        txtMetar.Text = "METAR: " + e.metar;
                        // If reading the TAF throws, the field shows a fixed not-available text
                        // instead of letting the exception stop the rest of the fill.
                        try
                        {
                            txtTaf.Text = "TAF: " + e.taf;
                        }
                        catch
                        {
                            txtTaf.Text = "TAF: DATA NOT AVAILABLE";
                        }
                        lblDataNotes.Content = e.notes + " - " + Math.Round(Convert.ToDouble(e.dist), 2).ToString() + " KM FROM AIRCRAFT LOCATION.";
                        lblActIcao.Content = e.icao;
                        lblActAirport.Content = e.airport;
                        lblActLat.Content = e.latitude;
                        lblActLon.Content = e.longitude;
                        lblActDateTime.Content = e.metardate + " - " + e.metartime;
                        // A fresh helper is created for each record and kept in myWx. The
                        // condition text, the image path and all nine upper-air rows below come
                        // from this same instance.
                        myWx = new belrovex.functions.weather();
                        lblActConditions.Text = myWx.GetWeatherConditions(e.wxtype, e.cldcov0, e.rate);
                        // With EnableCelcius set, temperature, dew point and pressure are shown
                        // exactly as received with °C and mb. Otherwise each one is converted only
                        // if it parses; a value that does not parse keeps its original unit label.
                        if (globalsettings.EnableCelcius)
                        {
                            lblActTemp.Text = e.temp + " °C";
                            lblActDew.Text = e.dew + " °C";
                            lblActPress.Text = e.press + " mb";
                        }
                        else
                        {
                            double dTemp;
                            // double.TryParse accepts whole and decimal numbers such as "21.5".
                            // An empty value falls to the else branch and is shown unconverted
                            // with the °C unit.
                            if (double.TryParse(e.temp, out dTemp) == true)
                            {
                                // The result is rounded to the nearest degree: 21 °C gives 69.8,
                                // shown as 70 °F; -7 °C gives 19.4, shown as 19 °F.
                                lblActTemp.Text = Math.Round(dTemp * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActTemp.Text = e.temp + " °C";
                            }
                            // Same formula as the temperature: 12 °C gives 53.6, shown as 54 °F.
                            // Math.Round sends a midpoint to the even neighbour, so 2.5 °C gives
                            // 36.5 and shows as 36 °F, not 37.
                            double dDew;
                            if (double.TryParse(e.dew, out dDew) == true)
                            {
                                lblActDew.Text = Math.Round(dDew * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActDew.Text = e.dew + " °C";
                            }
                            // Millibars are multiplied by 0.029529988 to get inches of mercury and
                            // rounded to two decimals. For example, 1013.25 mb gives 29.92126,
                            // shown as 29.92 in.
                            double dPress;
                            if (double.TryParse(e.press, out dPress) == true)
                            {
                                double dP = Math.Round(dPress * 0.029529988, 2);
                                // dP.ToString() drops trailing zeros, so 1019.3 mb gives 30.0999
                                // and rounds to 30.1, which ConvertPressure pads to 30.10. The
                                // en-US culture keeps the separator a '.', matching the '.00' that
                                // ConvertPressure can append.
                                lblActPress.Text = ConvertPressure(dP.ToString()) + " in";
                            }
                            else
                            {
                                lblActPress.Text = e.press + " mb";
                            }
                        }
                        // Surface wind direction, speed and gust are shown as received with their
                        // units appended; none of them depends on EnableCelcius.
                        lblActWindDir.Text = e.wnddir + " °";
                        lblActWindSpd.Text = e.wndspd + " kts";
                        lblActWindGust.Text = e.wndgust + " kts";
                        // new Uri needs an absolute URI string, so GetWeatherImage has to return
                        // one. If it does not, the constructor throws, the image stays hidden and
                        // all upper-air rows below stay empty.
                        imgWxType.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(myWx.GetWeatherImage(e.wxtype, e.cldcov0, e.rate)));
                        imgWxType.Visibility = Visibility.Visible;

                        // Each pressure-level field is turned into a dictionary read by the keys
                        // temp, wnddir and wndspd; a missing key throws KeyNotFoundException and
                        // ends the fill. The levels feed the label rows in order: 925 to 2500, 850
                        // to 5000, 700 to 10000, 500 to 18000, 400 to 24000, 300 to 30000, 250 to
                        // 34000, 200 to 39000 and 150 to 44000.
                        Dictionary<string, string> myWxDic = myWx.GetWindsTempsAloft(e.upr925);
                        // Temperatures aloft always get °C, even when EnableCelcius is off. The
                        // direction aloft gets no unit, unlike the surface direction.
                        lblAct2500Temp.Text = myWxDic["temp"] + " °C";
                        lblAct2500WndDir.Text = myWxDic["wnddir"];
                        lblAct2500WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr850);
                        lblAct5000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct5000WndDir.Text = myWxDic["wnddir"];
                        lblAct5000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr700);
                        lblAct10000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct10000WndDir.Text = myWxDic["wnddir"];
                        lblAct10000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr500);
                        lblAct18000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct18000WndDir.Text = myWxDic["wnddir"];
                        lblAct18000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr400);
                        lblAct24000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct24000WndDir.Text = myWxDic["wnddir"];
                        lblAct24000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr300);
                        lblAct30000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct30000WndDir.Text = myWxDic["wnddir"];
                        lblAct30000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr250);
                        lblAct34000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct34000WndDir.Text = myWxDic["wnddir"];
                        lblAct34000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr200);
                        lblAct39000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct39000WndDir.Text = myWxDic["wnddir"];
                        lblAct39000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr150);
                        lblAct44000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct44000WndDir.Text = myWxDic["wnddir"];
                        lblAct44000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    }
                }
                
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml", "GetWeatherByIcao()", Ex.ToString());
            }
            // True is returned after a success, an empty response and a logged failure alike.
            return true;
        }

        /// <summary>
        /// Writes each preset record into the controls, leaving the last one on screen when there
        /// are several. It awaits nothing, so it runs to completion synchronously before its task
        /// is returned. There is no null or empty check: an empty list writes nothing, and a null
        /// list throws in the foreach and is logged under this method's name.
        /// </summary>
        private async Task<bool> GetPresetWeather(List<belrovex.models._PresetWeather> wxdata)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                foreach (_PresetWeather e in wxdata)
                {
                    txtMetar.Text = "METAR: " + e.Metar;
                    // On this path the TAF field always gets the fixed not-available text, and the
                    // notes get a fixed label with no distance.
                    txtTaf.Text = "TAF: DATA NOT AVAILABLE";
                    lblDataNotes.Content = "DYNAMIC PRESET WEATHER";
                    // The ICAO is the only station detail set here; airport, position and date
                    // keep the empty values from ResetFields.
                    lblActIcao.Content = e.Icao;
                    myWx = new belrovex.functions.weather();
                    lblActConditions.Text = myWx.GetWeatherConditions(e.Wxtype, e.Cldcov0, e.Rate);
                    if (globalsettings.EnableCelcius)
                    {
                        lblActTemp.Text = e.Temp + " °C";
                        lblActDew.Text = e.Dew + " °C";
                        lblActPress.Text = e.Press + " mb";
                    }
                    else
                    {
                        double dTemp;
                        if (double.TryParse(e.Temp, out dTemp) == true)
                        {
                            lblActTemp.Text = Math.Round(dTemp * 9 / 5 + 32) + " °F";
                        }
                        else
                        {
                            lblActTemp.Text = e.Temp + " °C";
                        }
                        double dDew;
                        if (double.TryParse(e.Dew, out dDew) == true)
                        {
                            lblActDew.Text = Math.Round(dDew * 9 / 5 + 32) + " °F";
                        }
                        else
                        {
                            lblActDew.Text = e.Dew + " °C";
                        }
                        double dPress;
                        if (double.TryParse(e.Press, out dPress) == true)
                        {
                            double dP = Math.Round(dPress * 0.029529988, 2);
                            lblActPress.Text = ConvertPressure(dP.ToString()) + " in";
                        }
                        else
                        {
                            lblActPress.Text = e.Press + " mb";
                        }
                    }
                    lblActWindDir.Text = e.WndDir + " °";
                    lblActWindSpd.Text = e.WndSpd + " kts";
                    lblActWindGust.Text = e.WndGust + " kts";
                    imgWxType.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(myWx.GetWeatherImage(e.Wxtype, e.Cldcov0, e.Rate)));
                    imgWxType.Visibility = Visibility.Visible;

                    Dictionary<string, string> myWxDic = myWx.GetWindsTempsAloft(e.Upr925);
                    lblAct2500Temp.Text = myWxDic["temp"] + " °C";
                    lblAct2500WndDir.Text = myWxDic["wnddir"];
                    lblAct2500WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr850);
                    lblAct5000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct5000WndDir.Text = myWxDic["wnddir"];
                    lblAct5000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr700);
                    lblAct10000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct10000WndDir.Text = myWxDic["wnddir"];
                    lblAct10000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr500);
                    lblAct18000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct18000WndDir.Text = myWxDic["wnddir"];
                    lblAct18000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr400);
                    lblAct24000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct24000WndDir.Text = myWxDic["wnddir"];
                    lblAct24000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr300);
                    lblAct30000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct30000WndDir.Text = myWxDic["wnddir"];
                    lblAct30000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr250);
                    lblAct34000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct34000WndDir.Text = myWxDic["wnddir"];
                    lblAct34000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr200);
                    lblAct39000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct39000WndDir.Text = myWxDic["wnddir"];
                    lblAct39000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    myWxDic = myWx.GetWindsTempsAloft(e.Upr150);
                    lblAct44000Temp.Text = myWxDic["temp"] + " °C";
                    lblAct44000WndDir.Text = myWxDic["wnddir"];
                    lblAct44000WndSpd.Text = myWxDic["wndspd"] + " kts";
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml", "GetPresetWeather()", Ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// Shows caller-supplied _Weather records in the same layout and with the same unit rules
        /// as the service data, the last record winning when there are several. It awaits nothing,
        /// so it runs synchronously, and it logs any failure under its own name.
        /// </summary>
        private async Task<bool> GetWeatherEngineWeather(List<belrovex.models._Weather> wxdata)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                string sNotes = "";
                // Null and empty lists are both skipped here, leaving the fields cleared by
                // LoadWeatherEngineWeather.
                if (wxdata != null && wxdata.Count() > 0)
                {
                    foreach (_Weather e in wxdata)
                    {
                        txtMetar.Text = "METAR: " + e.Metar;
                        try
                        {
                            txtTaf.Text = "TAF: " + e.Taf;
                        }
                        catch
                        {
                            txtTaf.Text = "TAF: DATA NOT AVAILABLE";
                        }
                        // sNotes falls back to the fixed text only if reading Notes throws. A null
                        // Notes is passed through, and string concatenation treats it as empty, so
                        // the label then starts with " - ".
                        try
                        {
                            sNotes = e.Notes;
                        }
                        catch
                        {
                            sNotes = "LIVE WEATHER";
                        }
                        // Same distance rounding as the service path, e.g. 3.14159 is shown as
                        // 3.14 KM; an unreadable Dist throws and leaves the remaining fields
                        // empty.
                        lblDataNotes.Content = sNotes + " - " + Math.Round(Convert.ToDouble(e.Dist), 2).ToString() + " KM FROM AIRCRAFT LOCATION.";
                        lblActIcao.Content = e.Icao;
                        lblActAirport.Content = e.Airport;
                        lblActLat.Content = e.Latitude;
                        lblActLon.Content = e.Longitude;
                        lblActDateTime.Content = e.MetarDate + " - " + e.MetarTime;
                        myWx = new belrovex.functions.weather();
                        lblActConditions.Text = myWx.GetWeatherConditions(e.WxType, e.CldCov0, e.Rate);
                        if (globalsettings.EnableCelcius)
                        {
                            lblActTemp.Text = e.Temp + " °C";
                            lblActDew.Text = e.Dew + " °C";
                            lblActPress.Text = e.Press + " mb";
                        }
                        else
                        {
                            double dTemp;
                            if (double.TryParse(e.Temp, out dTemp) == true)
                            {
                                lblActTemp.Text = Math.Round(dTemp * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActTemp.Text = e.Temp + " °C";
                            }
                            double dDew;
                            if (double.TryParse(e.Dew, out dDew) == true)
                            {
                                lblActDew.Text = Math.Round(dDew * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActDew.Text = e.Dew + " °C";
                            }
                            double dPress;
                            if (double.TryParse(e.Press, out dPress) == true)
                            {
                                double dP = Math.Round(dPress * 0.029529988, 2);
                                lblActPress.Text = ConvertPressure(dP.ToString()) + " in";
                            }
                            else
                            {
                                lblActPress.Text = e.Press + " mb";
                            }
                        }
                        lblActWindDir.Text = e.WndDir + " °";
                        lblActWindSpd.Text = e.WndSpd + " kts";
                        lblActWindGust.Text = e.WndGust + " kts";
                        imgWxType.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(myWx.GetWeatherImage(e.WxType, e.CldCov0, e.Rate)));
                        imgWxType.Visibility = Visibility.Visible;

                        Dictionary<string, string> myWxDic = myWx.GetWindsTempsAloft(e.Upr925);
                        lblAct2500Temp.Text = myWxDic["temp"] + " °C";
                        lblAct2500WndDir.Text = myWxDic["wnddir"];
                        lblAct2500WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr850);
                        lblAct5000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct5000WndDir.Text = myWxDic["wnddir"];
                        lblAct5000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr700);
                        lblAct10000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct10000WndDir.Text = myWxDic["wnddir"];
                        lblAct10000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr500);
                        lblAct18000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct18000WndDir.Text = myWxDic["wnddir"];
                        lblAct18000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr400);
                        lblAct24000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct24000WndDir.Text = myWxDic["wnddir"];
                        lblAct24000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr300);
                        lblAct30000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct30000WndDir.Text = myWxDic["wnddir"];
                        lblAct30000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr250);
                        lblAct34000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct34000WndDir.Text = myWxDic["wnddir"];
                        lblAct34000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr200);
                        lblAct39000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct39000WndDir.Text = myWxDic["wnddir"];
                        lblAct39000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.Upr150);
                        lblAct44000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct44000WndDir.Text = myWxDic["wnddir"];
                        lblAct44000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    }
                }

            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml", "GetWeatherEngineWeather()", Ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// Same fetch and fill as GetWeatherByIcao, from the same service call. The one difference
        /// is that the notes text is read through a try block with a fixed fallback before it is
        /// joined to the distance.
        /// </summary>
        private async Task<bool> GetLiveWeather()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                string sNotes = "";
                // A failed request throws out of this await straight to the catch below, so no
                // field is written and the failure is logged as coming from GetLiveWeather.
                wxlist = await GetWeatherByIcaoApi(globalsettings.Icao);
                if (wxlist != null && wxlist.Count() > 0)
                {
                    foreach (_weatherdataapi e in wxlist)
                    {

                        txtMetar.Text = "METAR: " + e.metar;
                        try
                        {
                            txtTaf.Text = "TAF: " + e.taf;
                        }
                        catch
                        {
                            txtTaf.Text = "TAF: DATA NOT AVAILABLE";
                        }
                        try
                        {
                            sNotes = e.notes;
                        }
                        catch
                        {
                            sNotes = "LIVE WEATHER";
                        }
                        lblDataNotes.Content = sNotes + " - " + Math.Round(Convert.ToDouble(e.dist), 2).ToString() + " KM FROM AIRCRAFT LOCATION.";
                        lblActIcao.Content = e.icao;
                        lblActAirport.Content = e.airport;
                        lblActLat.Content = e.latitude;
                        lblActLon.Content = e.longitude;
                        lblActDateTime.Content = e.metardate + " - " + e.metartime;
                        myWx = new belrovex.functions.weather();
                        lblActConditions.Text = myWx.GetWeatherConditions(e.wxtype, e.cldcov0, e.rate);
                        if (globalsettings.EnableCelcius)
                        {
                            lblActTemp.Text = e.temp + " °C";
                            lblActDew.Text = e.dew + " °C";
                            lblActPress.Text = e.press + " mb";
                        }
                        else
                        {
                            double dTemp;
                            if (double.TryParse(e.temp, out dTemp) == true)
                            {
                                lblActTemp.Text = Math.Round(dTemp * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActTemp.Text = e.temp + " °C";
                            }
                            double dDew;
                            if (double.TryParse(e.dew, out dDew) == true)
                            {
                                lblActDew.Text = Math.Round(dDew * 9 / 5 + 32) + " °F";
                            }
                            else
                            {
                                lblActDew.Text = e.dew + " °C";
                            }
                            double dPress;
                            if (double.TryParse(e.press, out dPress) == true)
                            {
                                double dP = Math.Round(dPress * 0.029529988, 2);
                                lblActPress.Text = ConvertPressure(dP.ToString()) + " in";
                            }
                            else
                            {
                                lblActPress.Text = e.press + " mb";
                            }
                        }
                        lblActWindDir.Text = e.wnddir + " °";
                        lblActWindSpd.Text = e.wndspd + " kts";
                        lblActWindGust.Text = e.wndgust + " kts";
                        imgWxType.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(myWx.GetWeatherImage(e.wxtype, e.cldcov0, e.rate)));
                        imgWxType.Visibility = Visibility.Visible;

                        Dictionary<string, string> myWxDic = myWx.GetWindsTempsAloft(e.upr925);
                        lblAct2500Temp.Text = myWxDic["temp"] + " °C";
                        lblAct2500WndDir.Text = myWxDic["wnddir"];
                        lblAct2500WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr850);
                        lblAct5000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct5000WndDir.Text = myWxDic["wnddir"];
                        lblAct5000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr700);
                        lblAct10000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct10000WndDir.Text = myWxDic["wnddir"];
                        lblAct10000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr500);
                        lblAct18000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct18000WndDir.Text = myWxDic["wnddir"];
                        lblAct18000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr400);
                        lblAct24000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct24000WndDir.Text = myWxDic["wnddir"];
                        lblAct24000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr300);
                        lblAct30000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct30000WndDir.Text = myWxDic["wnddir"];
                        lblAct30000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr250);
                        lblAct34000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct34000WndDir.Text = myWxDic["wnddir"];
                        lblAct34000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr200);
                        lblAct39000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct39000WndDir.Text = myWxDic["wnddir"];
                        lblAct39000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        myWxDic = myWx.GetWindsTempsAloft(e.upr150);
                        lblAct44000Temp.Text = myWxDic["temp"] + " °C";
                        lblAct44000WndDir.Text = myWxDic["wnddir"];
                        lblAct44000WndSpd.Text = myWxDic["wndspd"] + " kts";

                    }
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml", "GetLiveWeather()", Ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// Reads saved favourite-airport records from the local LiteDB file and shows those whose
        /// Icao matches globalsettings.Icao. The record uses different property names
        /// (CloudCoverage0, Pressure, WindDirection, WindSpeed, WindGusts), but the layout and unit
        /// rules are the same as for the service data. Everything, including the database read,
        /// runs synchronously on the caller's thread.
        /// </summary>
        private void GetFavoriteAirportWeather()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                // The using block disposes the LiteDatabase, closing the file, even when a later
                // line throws and control jumps to the catch.
                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    var colfavairports = db.GetCollection<_favairports>("favairports");
                    // Every record whose Icao matches globalsettings.Icao is returned. When there
                    // are several, each is written in turn and the last stays on screen.
                    List<_favairports> listfav = colfavairports.Query()
                                                        .Where(x => x.Icao == globalsettings.Icao)
                                                        .ToList();
                    // With no match the method ends quietly, leaving every field empty from
                    // ResetFields.
                    if (listfav.Count > 0)
                    {
                        foreach (var e in listfav)
                        {
                            txtMetar.Text = "METAR: " + e.Metar;
                            try
                            {
                                txtTaf.Text = "TAF: " + e.Taf;
                            }
                            catch
                            {
                                txtTaf.Text = "TAF: DATA NOT AVAILABLE";
                            }
                            // The notes label gets a fixed text on this path, and no distance is
                            // shown.
                            lblDataNotes.Content = "USING LIVE METAR WEATHER DATA.";
                            lblActIcao.Content = e.Icao;
                            lblActAirport.Content = e.Airport;
                            lblActLat.Content = e.Latitude;
                            lblActLon.Content = e.Longitude;
                            lblActDateTime.Content = e.MetarDate + " - " + e.MetarTime;
                            myWx = new belrovex.functions.weather();
                            // CloudCoverage0 fills the argument position that cldcov0 fills on the
                            // service path, both here and in the GetWeatherImage call below.
                            lblActConditions.Text = myWx.GetWeatherConditions(e.WxType, e.CloudCoverage0, e.Rate);
                            if (globalsettings.EnableCelcius)
                            {
                                lblActTemp.Text = e.Temp + " °C";
                                lblActDew.Text = e.Dew + " °C";
                                lblActPress.Text = e.Pressure + " mb";
                            }
                            else
                            {
                                double dTemp;
                                if (double.TryParse(e.Temp, out dTemp) == true)
                                {
                                    lblActTemp.Text = Math.Round(dTemp * 9 / 5 + 32) + " °F";
                                }
                                else
                                {
                                    lblActTemp.Text = e.Temp + " °C";
                                }
                                double dDew;
                                if (double.TryParse(e.Dew, out dDew) == true)
                                {
                                    lblActDew.Text = Math.Round(dDew * 9 / 5 + 32) + " °F";
                                }
                                else
                                {
                                    lblActDew.Text = e.Dew + " °C";
                                }
                                double dPress;
                                if (double.TryParse(e.Pressure, out dPress) == true)
                                {
                                    // Same millibar-to-inch conversion as in GetWeatherByIcao.
                                    double dP = Math.Round(dPress * 0.029529988, 2);
                                    lblActPress.Text = ConvertPressure(dP.ToString()) + " in";
                                }
                                else
                                {
                                    lblActPress.Text = e.Pressure + " mb";
                                }
                            }
                            lblActWindDir.Text = e.WindDirection + " °";
                            lblActWindSpd.Text = e.WindSpeed + " kts";
                            lblActWindGust.Text = e.WindGusts + " kts";
                            imgWxType.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(myWx.GetWeatherImage(e.WxType, e.CloudCoverage0, e.Rate)));
                            imgWxType.Visibility = Visibility.Visible;

                            Dictionary<string, string> myWxDic = myWx.GetWindsTempsAloft(e.Upr925);
                            lblAct2500Temp.Text = myWxDic["temp"] + " °C";
                            lblAct2500WndDir.Text = myWxDic["wnddir"];
                            lblAct2500WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr850);
                            lblAct5000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct5000WndDir.Text = myWxDic["wnddir"];
                            lblAct5000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr700);
                            lblAct10000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct10000WndDir.Text = myWxDic["wnddir"];
                            lblAct10000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr500);
                            lblAct18000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct18000WndDir.Text = myWxDic["wnddir"];
                            lblAct18000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr400);
                            lblAct24000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct24000WndDir.Text = myWxDic["wnddir"];
                            lblAct24000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr300);
                            lblAct30000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct30000WndDir.Text = myWxDic["wnddir"];
                            lblAct30000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr250);
                            lblAct34000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct34000WndDir.Text = myWxDic["wnddir"];
                            lblAct34000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr200);
                            lblAct39000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct39000WndDir.Text = myWxDic["wnddir"];
                            lblAct39000WndSpd.Text = myWxDic["wndspd"] + " kts";

                            myWxDic = myWx.GetWindsTempsAloft(e.Upr150);
                            lblAct44000Temp.Text = myWxDic["temp"] + " °C";
                            lblAct44000WndDir.Text = myWxDic["wnddir"];
                            lblAct44000WndSpd.Text = myWxDic["wndspd"] + " kts";

                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml", "GetFavoriteAirportWeather()", Ex.ToString());
            }
        }

        /// <summary>
        /// Pads an inch value produced by ToString to two decimals, judging by string length alone.
        /// Any length other than four or two is returned unchanged, so 29.92 and a three-character
        /// value such as 9.8 pass through as they are. A null input throws on Length; the catch
        /// logs it and null is returned, so the caller's label then shows only " in".
        /// </summary>
        private string ConvertPressure(string sVal)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                if (sVal.Length == 4)
                {
                    // Four characters covers a value with one decimal digit, so 30.1 becomes
                    // 30.10.
                    sVal = sVal + "0";
                }
                else if (sVal.Length == 2)
                {
                    // Two characters covers a whole number that ToString wrote without decimals,
                    // so 30 becomes 30.00.
                    sVal = sVal + ".00";
                }

            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("weather.xaml.cs", "ConvertPressure()", Ex.ToString());
            }
            // Returns the padded string, or the input as given when neither length rule matched.
            return sVal;
        }

        /// <summary>
        /// Requests the current-weather records for one ICAO code from the service at
        /// globalsettings.WxServiceUrl, passing globalsettings.SerialKey as the product key. The
        /// JSON array is deserialized into a list of _weatherdataapi. Being static, the method
        /// stores the list in the static wxlist as well as returning it. Exceptions from the
        /// request or from deserializing are rethrown to the calling Get method.
        /// </summary>
        private static async Task<List<_weatherdataapi>> GetWeatherByIcaoApi(string _Icao)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                string sWebUrl = globalsettings.WxServiceUrl + "/wxforceapi/api/currentweather?prodkey=" + globalsettings.SerialKey + "&icao=" + _Icao;
                // GetStringAsync throws HttpRequestException for a non-success status code, and
                // the catch below rethrows it unchanged.
                var results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    // A JSON body of null yields a null list, which both callers check before
                    // looping. A body that is not a JSON array of matching records throws an
                    // exception derived from JsonException, which is rethrown like a network
                    // failure.
                    wxlist = JsonConvert.DeserializeObject<List<_weatherdataapi>>(results);
                    return wxlist;
                }
            }
            catch (Exception)
            {
                // The failure goes to the caller, which logs it and leaves the fields that
                // ResetFields cleared empty.
                throw;
            }
            // Reached only when the response string is null, since success returns above and
            // failure rethrows. The method then returns the list left in wxlist by an earlier
            // call.
            return wxlist;
        }
    }
}

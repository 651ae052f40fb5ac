using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Navigation between live weather, presets and settings, weather search, and the weather
    /// engine's Start/Stop button. A change of weather mode while the engine runs raises GoAlert.
    /// </summary>
    public partial class navbar : System.Windows.Controls.UserControl
    {
        errorhandling myErr;

        public event EventHandler GoLive;
        public event EventHandler GoDCWS;
        public event EventHandler GoSettings;
        public event EventHandler GoSearchWx;
        public event EventHandler GoStart;
        public event EventHandler GoAlert;

        public navbar()
        {
            InitializeComponent();
        }

        // Shows the selected page (NavBar: L live, D presets, S settings) and the engine state
        public void LoadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                btnLive.Background = globalsettings.NavBar == "L" ? Brushes.SteelBlue : Brushes.LightGray;
                btnDCWS.Background = globalsettings.NavBar == "D" ? Brushes.SteelBlue : Brushes.LightGray;
                btnSettings.Background = globalsettings.NavBar == "S" ? Brushes.SteelBlue : Brushes.LightGray;

                // ShowWxStartup is true while the engine is idle, so the next click starts it
                btnStart.Content = globalsettings.ShowWxStartup ? "START" : "STOP";
                btnStart.Background = globalsettings.SubNavBar == "SI" ? Brushes.LightGray : Brushes.IndianRed;
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("navbar.xaml", "LoadData()", Ex.ToString());
            }
        }

        private void btnLive_Click(object sender, RoutedEventArgs e)
        {
            if (globalsettings.WeatherEngineOn && !globalsettings.EnableLiveWeather)
            {
                GoAlert?.Invoke(this, EventArgs.Empty);
                return;
            }
            globalsettings.NavBar = "L";
            GoLive?.Invoke(this, EventArgs.Empty);
            LoadData();
        }

        private void btnDCWS_Click(object sender, RoutedEventArgs e)
        {
            if (globalsettings.WeatherEngineOn && globalsettings.EnableLiveWeather)
            {
                GoAlert?.Invoke(this, EventArgs.Empty);
                return;
            }
            globalsettings.NavBar = "D";
            GoDCWS?.Invoke(this, EventArgs.Empty);
            LoadData();
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            GoSettings?.Invoke(this, EventArgs.Empty);
            LoadData();
        }

        private void btnSearchWx_Click(object sender, RoutedEventArgs e)
        {
            GoSearchWx?.Invoke(this, EventArgs.Empty);
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            globalsettings.SubNavBar = globalsettings.ShowWxStartup ? "SA" : "SI";
            GoStart?.Invoke(this, EventArgs.Empty);
            LoadData();
        }
    }
}

using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Title bar: close, minimise and help, and the weather engine's status and injection mode,
    /// kept current as the engine's events change globalsettings.
    /// </summary>
    public partial class header : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        DispatcherTimer tmrStatus;

        public event EventHandler GoClose;
        public event EventHandler GoMin;
        public event EventHandler GoHelp;

        public header()
        {
            InitializeComponent();

            LoadData();

            // The engine raises its events on its own thread, so the status is read back here
            tmrStatus = new DispatcherTimer();
            tmrStatus.Interval = TimeSpan.FromSeconds(1);
            tmrStatus.Tick += (s, e) => LoadData();
            tmrStatus.Start();
        }

        private void LoadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                lblStatus.Content = globalsettings.WeatherEngineOn ? (globalsettings.WeatherEngineStatus ?? "").ToUpper() : "ON STANDBY";
                lblMode.Content = globalsettings.EnableLiveWeather ? "LIVE WEATHER" : "DYNAMIC WEATHER PRESET";
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("header.xaml", "LoadData()", Ex.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, EventArgs.Empty);
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            GoMin?.Invoke(this, EventArgs.Empty);
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            GoHelp?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * LoadData reads the saved settings into globalsettings and copies them into the check boxes and
 * number boxes. Setting_Changed copies every box back into globalsettings and saves them all
 * through SetSettings. The bLoading flag ties the two together: while LoadData fills the boxes,
 * Setting_Changed returns at once, so loading writes nothing back. Live weather and presets are
 * kept mutually exclusive, and neither changes while the engine runs.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Shows the settings that settings.GetSettings and SetSettings carry, but for the weather
    /// preset (chosen on the presets page) and the first-start flag; a change is saved at once
    /// through SetSettings.
    /// </summary>
    public partial class settingsgeneral : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        belrovex.functions.settings mySet;
        /// <summary>
        /// True only while LoadData fills the boxes; the finally block clears it even when loading
        /// fails, so later changes are not ignored.
        /// </summary>
        bool bLoading;

        public event EventHandler GoUpdate;

        public settingsgeneral()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                bLoading = true;
                mySet = new belrovex.functions.settings();
                // GetSettings refreshes globalsettings from the stored settings first, and the
                // boxes are then set from those values.
                mySet.GetSettings();

                chkLiveWeather.IsChecked = globalsettings.EnableLiveWeather;
                chkWeatherPreset.IsChecked = globalsettings.EnableWeatherPreset;
                chkImmediateWeatherLoad.IsChecked = globalsettings.EnableImmediateWeatherLoad;
                chkPersistentWeatherLoad.IsChecked = globalsettings.EnablePresistentWeatherLoad;
                chkAutoUpdates.IsChecked = globalsettings.EnableAutoUpdates;
                chkCelcius.IsChecked = globalsettings.EnableCelcius;
                chkLog.IsChecked = globalsettings.EnableLog;
                chkSounds.IsChecked = globalsettings.EnableSounds;
                chkAerosol.IsChecked = globalsettings.EnableAerosol;
                chkExports.IsChecked = globalsettings.EnableExports;
                chkFPSClouds.IsChecked = globalsettings.EnableFPSClouds;
                chkVatsim.IsChecked = globalsettings.EnableVatsim;
                chkFollowAircraft.IsChecked = globalsettings.EnableFollowAircraft;
                // The numbers are shown as text, and Setting_Changed parses them back.
                txtWeatherUpdate.Text = globalsettings.WeatherUpdate.ToString();
                txtCloudTransitionRate.Text = globalsettings.CloudTransitionRate.ToString();
                lblBuildNumber.Text = "BUILD " + globalsettings.BuildNumber;
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settingsgeneral.xaml", "LoadData()", Ex.ToString());
            }
            finally
            {
                // Clearing it in finally means an exception during loading cannot leave every
                // later change ignored.
                bLoading = false;
            }
        }

        private void Setting_Changed(object sender, RoutedEventArgs e)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            // A change that fires while LoadData is setting the boxes is dropped here, so a
            // half-filled form is never saved.
            if (bLoading)
            {
                return;
            }
            try
            {
                // While the engine runs the mode stays as it is, as the nav bar keeps it; the two
                // boxes are put back and the other settings are still saved
                if (globalsettings.WeatherEngineOn)
                {
                    // The two mode boxes are reset from globalsettings, so a click on either has
                    // no effect while the engine runs.
                    chkLiveWeather.IsChecked = globalsettings.EnableLiveWeather;
                    chkWeatherPreset.IsChecked = globalsettings.EnableWeatherPreset;
                }
                // Live weather and presets exclude each other, as SetWeatherInjectionMode keeps them
                else if (sender == chkLiveWeather)
                {
                    // For example, ticking live weather unticks presets, and unticking it ticks
                    // presets, so exactly one mode box stays checked.
                    chkWeatherPreset.IsChecked = chkLiveWeather.IsChecked != true;
                }
                else if (sender == chkWeatherPreset)
                {
                    chkLiveWeather.IsChecked = chkWeatherPreset.IsChecked != true;
                }
                // Every box is copied back, not only the one that changed, so SetSettings always
                // writes the whole form; IsChecked == true turns an unset state into false.
                globalsettings.EnableLiveWeather = chkLiveWeather.IsChecked == true;
                globalsettings.EnableWeatherPreset = chkWeatherPreset.IsChecked == true;
                globalsettings.EnableImmediateWeatherLoad = chkImmediateWeatherLoad.IsChecked == true;
                globalsettings.EnablePresistentWeatherLoad = chkPersistentWeatherLoad.IsChecked == true;
                globalsettings.EnableAutoUpdates = chkAutoUpdates.IsChecked == true;
                globalsettings.EnableCelcius = chkCelcius.IsChecked == true;
                globalsettings.EnableLog = chkLog.IsChecked == true;
                globalsettings.EnableSounds = chkSounds.IsChecked == true;
                globalsettings.EnableAerosol = chkAerosol.IsChecked == true;
                globalsettings.EnableExports = chkExports.IsChecked == true;
                globalsettings.EnableFPSClouds = chkFPSClouds.IsChecked == true;
                globalsettings.EnableVatsim = chkVatsim.IsChecked == true;
                globalsettings.EnableFollowAircraft = chkFollowAircraft.IsChecked == true;
                // A number that does not parse keeps the saved value
                int iVal;
                // One variable serves both parses, and each setting is assigned only on success,
                // so "abc" or an empty box leaves that value as it was while the other can still
                // change.
                if (int.TryParse(txtWeatherUpdate.Text, out iVal))
                {
                    globalsettings.WeatherUpdate = iVal;
                }
                if (int.TryParse(txtCloudTransitionRate.Text, out iVal))
                {
                    globalsettings.CloudTransitionRate = iVal;
                }

                mySet = new belrovex.functions.settings();
                // Saved on every change, so nothing is lost if the control is left without a
                // separate save step.
                mySet.SetSettings();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("settingsgeneral.xaml", "Setting_Changed()", Ex.ToString());
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Only raises the event; the host decides what the update does.
            GoUpdate?.Invoke(this, EventArgs.Empty);
        }
    }
}

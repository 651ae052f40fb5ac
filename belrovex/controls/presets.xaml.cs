using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using LiteDB;
using belrovex.functions;
using belrovex.models;

namespace belrovex.controls
{
    /// <summary>
    /// Lists the presets of the local presets collection; the chosen one becomes
    /// globalsettings.WeatherPreset, the code the weather engine is started with.
    /// </summary>
    public partial class presets : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        folder myFolder;
        belrovex.functions.settings mySet;

        public presets()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\norviro.db"))
                {
                    var listPresets = db.GetCollection<_presets>("presets", BsonAutoId.Int32).Find(x => x.Active == 1).ToList();
                    lstPresets.ItemsSource = listPresets;
                    lstPresets.SelectedItem = listPresets.FirstOrDefault(x => x.PresetCode == globalsettings.WeatherPreset);
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("presets.xaml", "LoadData()", Ex.ToString());
            }
        }

        private void lstPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _presets preset = lstPresets.SelectedItem as _presets;
            if (preset != null)
            {
                globalsettings.WeatherPreset = preset.PresetCode;
                // Saved at once, so the chosen preset is the one loaded at the next start
                mySet = new belrovex.functions.settings();
                mySet.SetSettings();
                lblPresetDesc.Text = preset.PresetDesc;
                lblFlightCond.Text = "FLIGHT CONDITIONS: " + preset.FlightCond;
            }
        }

        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

using System;
using System.Threading.Tasks;
using System.Windows;

namespace belrovex.controls
{
    /// <summary>
    /// A weather panel in a popup, shown while the weather engine keeps the main panel.
    /// </summary>
    public partial class weatherpopup : System.Windows.Controls.UserControl
    {
        public event EventHandler GoClose;

        public weatherpopup()
        {
            InitializeComponent();
        }

        public Task<bool> LoadWeatherByIcao()
        {
            return ctlWeather.LoadWeatherByIcao();
        }

        public void LoadFavoriteAirportWeather()
        {
            ctlWeather.LoadFavoriteAirportWeather();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, EventArgs.Empty);
        }
    }
}

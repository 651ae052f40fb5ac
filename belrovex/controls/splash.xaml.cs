using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Shown while the main window is hidden; after a short pause it raises GoClose, and the main
    /// window then closes it.
    /// </summary>
    public partial class splash : Window
    {
        errorhandling myErr;
        DispatcherTimer tmrClose;

        public event EventHandler GoClose;

        public splash()
        {
            InitializeComponent();

            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                lblBuild.Content = "BUILD " + globalsettings.BuildNumber;

                tmrClose = new DispatcherTimer();
                tmrClose.Interval = TimeSpan.FromSeconds(3);
                tmrClose.Tick += TmrClose_Tick;
                tmrClose.Start();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("splash.xaml", "splash()", Ex.ToString());
            }
        }

        private void TmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Stop();
            GoClose?.Invoke(this, EventArgs.Empty);
        }
    }
}

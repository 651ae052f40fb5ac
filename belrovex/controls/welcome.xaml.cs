/*
 * Writes the greeting and today's date into the page's labels when loadData is called. Any
 * exception is passed to errorhandling instead of reaching the caller.
 */
using System;
using System.Globalization;
using System.Threading;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// The main page's greeting.
    /// </summary>
    public partial class welcome : System.Windows.Controls.UserControl
    {
        errorhandling myErr;

        public welcome()
        {
            InitializeComponent();
        }

        public void loadData()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            // Set on the calling thread so the date below is written in the en-US long format,
            // whatever the user's regional settings.
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                // A null or empty name gives the plain greeting. Any other name is upper-cased
                // after the comma.
                if (string.IsNullOrEmpty(globalsettings.UserName))
                {
                    lblWelcome.Content = "WELCOME";
                }
                else
                {
                    lblWelcome.Content = "WELCOME BACK, " + globalsettings.UserName.ToUpper();
                }
                lblDate.Content = DateTime.Now.ToLongDateString();
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("welcome.xaml", "loadData()", Ex.ToString());
            }
        }
    }
}

/*
 * Takes an ICAO code, upper-cases it and checks the local airports collection for an exact match.
 * A hit is stored in globalsettings.Icao before GoView is raised, and a miss names the code in a
 * message. LoadData resets the box and the message and puts the focus in the box, so it can be
 * called each time the control is shown.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using LiteDB;
using belrovex.functions;
using belrovex.models;

namespace belrovex.controls
{
    /// <summary>
    /// Asks for an ICAO code; one found in the airports collection becomes globalsettings.Icao
    /// and raises GoView.
    /// </summary>
    public partial class searchwx : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        folder myFolder;

        public event EventHandler GoView;
        public event EventHandler GoClose;

        public searchwx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing here means a code or error from the previous search is not shown when the
        /// control opens again.
        /// </summary>
        public void LoadData()
        {
            txtIcao.Text = "";
            lblMessage.Text = "";
            txtIcao.Focus();
        }

        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                // Trimmed and upper-cased, so " egll " is looked up as "EGLL".
                string sIcao = txtIcao.Text.Trim().ToUpper();
                if (sIcao == "")
                {
                    lblMessage.Text = "Please enter an ICAO code.";
                    return;
                }

                // The database is opened just for this one check and disposed by the using block
                // before the method returns.
                using (var db = new LiteDatabase(GetFolder() + "\\rexwxforce.db"))
                {
                    if (db.GetCollection<_airports>("airports").Exists(x => x.Icao == sIcao))
                    {
                        // Set before GoView, because the handler reads the airport to show from
                        // globalsettings.Icao.
                        globalsettings.Icao = sIcao;
                        GoView?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        // The normalised code is echoed back, so the user sees exactly what was
                        // looked up.
                        lblMessage.Text = "The airport " + sIcao + " was not found.";
                    }
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("searchwx.xaml", "btnView_Click()", Ex.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, EventArgs.Empty);
        }

        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

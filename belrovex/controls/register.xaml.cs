/*
 * Requires a user name, e-mail and serial key, stores them in globalsettings and awaits the
 * server's validation of the profile. Only when globalsettings.ServerValidProfile is true
 * afterwards is the profile saved locally and to the database and GoOk raised. Otherwise a message
 * asks the user to check the details. Exceptions go only to errorhandling, with nothing shown to
 * the user.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Registers the user: the profile is validated by the licence server, and a valid one is
    /// saved locally and in the database.
    /// </summary>
    public partial class register : System.Windows.Controls.UserControl
    {
        errorhandling myErr;
        security mySec;

        public event EventHandler GoOk;
        public event EventHandler GoCancel;

        public register()
        {
            InitializeComponent();
        }

        private async void btnOk_Click(object sender, RoutedEventArgs e)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US"); // Gets the culture
            Thread.CurrentThread.CurrentCulture = culture; // Sets current culture

            try
            {
                lblMessage.Text = "";
                // Each field is trimmed first, so a field holding only spaces counts as empty.
                if (txtUserName.Text.Trim() == "" || txtEmail.Text.Trim() == "" || txtSerialKey.Text.Trim() == "")
                {
                    lblMessage.Text = "Please fill in your user name, e-mail and serial key.";
                    return;
                }
                // The trimmed values are written before validation and stay in globalsettings even
                // when validation fails.
                globalsettings.UserName = txtUserName.Text.Trim();
                globalsettings.Email = txtEmail.Text.Trim();
                globalsettings.SerialKey = txtSerialKey.Text.Trim();

                mySec = new security();
                await mySec.ValidateServerUserProfile();
                // The outcome is read from globalsettings after the await rather than taken from a
                // return value.
                if (globalsettings.ServerValidProfile)
                {
                    // The profile is stored only after the server accepted it, and the local copy
                    // is saved before the database copy.
                    mySec.SaveLocalProfile();
                    mySec.SaveDatabaseProfile();
                    GoOk?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    lblMessage.Text = "We were not able to validate your user profile. Please check your details or contact support.";
                }
            }
            catch (Exception Ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("register.xaml", "btnOk_Click()", Ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}

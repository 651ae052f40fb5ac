/*
 * Fills its labels from globalsettings according to UpdateAvailable, and gates the download event.
 * LoadData must run after UpdateAvailable is set and before the control is shown, since the labels
 * are written only there. Download raises GoDownload only once any required beta code matches,
 * while Cancel raises GoCancel unconditionally.
 */
using System;
using System.Windows;
using belrovex.functions;

namespace belrovex.controls
{
    /// <summary>
    /// Offers the published build when an update is available; a beta build downloads only once
    /// its beta code is entered.
    /// </summary>
    public partial class update : System.Windows.Controls.UserControl
    {
        public event EventHandler GoDownload;
        public event EventHandler GoCancel;

        public bool UpdateAvailable { get; set; }

        public update()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            // Clears any beta-code prompt left over from an earlier failed attempt.
            lblMessage.Text = "";
            if (UpdateAvailable)
            {
                lblTitle.Text = "Update Available";
                lblBuild.Text = "Build " + globalsettings.UpdateBuildNumber + " is available. You have build " + globalsettings.BuildNumber + ".";
                // The code entry shows only when the published build asks for one.
                stkBetaCode.Visibility = globalsettings.ReqBetaCode ? Visibility.Visible : Visibility.Collapsed;
                btnDownload.Visibility = Visibility.Visible;
            }
            else
            {
                lblTitle.Text = "Up To Date";
                lblBuild.Text = "You have the latest build, " + globalsettings.BuildNumber + ".";
                stkBetaCode.Visibility = Visibility.Collapsed;
                btnDownload.Visibility = Visibility.Collapsed;
            }
        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // The entry is trimmed but compared exactly and case-sensitively. For example, "ab12 "
            // matches "ab12" while "AB12" does not, and a mismatch leaves the event unraised.
            if (globalsettings.ReqBetaCode && txtBetaCode.Text.Trim() != globalsettings.BetaCode)
            {
                lblMessage.Text = "Please enter the beta code of this build.";
                return;
            }
            GoDownload?.Invoke(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * A two-button prompt that decides nothing itself: OK raises GoOK and Cancel raises GoCancel, each
 * with the control as sender, leaving the outcome to the subscribers.
 */
using System;
using System.Windows;

namespace belrovex.controls
{
    /// <summary>
    /// The reminder shown before the weather engine starts.
    /// </summary>
    public partial class wxstartup : System.Windows.Controls.UserControl
    {
        public event EventHandler GoOK;
        public event EventHandler GoCancel;

        public wxstartup()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            GoOK?.Invoke(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}

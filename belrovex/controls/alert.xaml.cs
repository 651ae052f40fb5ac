/*
 * A reusable prompt whose properties read and write the title, the direction text, the OK caption
 * and the visibility of both buttons directly on the controls. The buttons only raise GoOK or
 * GoCancel, leaving the action and the closing to the host.
 */
using System;
using System.Windows;

namespace belrovex.controls
{
    /// <summary>
    /// A message with OK and Cancel; its caller sets the texts and which buttons show.
    /// </summary>
    public partial class alert : System.Windows.Controls.UserControl
    {
        public event EventHandler GoOK;
        public event EventHandler GoCancel;

        public alert()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Direction
        {
            get { return lblDirection.Text; }
            set { lblDirection.Text = value; }
        }

        public string OKText
        {
            get { return btnOK.Content.ToString(); }
            set { btnOK.Content = value; }
        }

        public bool ShowOK
        {
            get { return btnOK.Visibility == Visibility.Visible; }
            // Collapsed rather than Hidden, so a button that is turned off takes no room in the
            // layout.
            set { btnOK.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool ShowCancel
        {
            get { return btnCancel.Visibility == Visibility.Visible; }
            // Same as ShowOK; with both set to false, the alert offers no button at all.
            set { btnCancel.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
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

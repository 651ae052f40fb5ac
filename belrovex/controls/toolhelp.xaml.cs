/*
 * A user control for one tour step whose properties read and write named elements of its XAML
 * directly, and whose two buttons only raise GoNext or GoClose for the owner to act on. It keeps
 * no state of its own beyond those elements.
 */
using System;
using System.Windows;

namespace belrovex.controls
{
    /// <summary>
    /// One step of the tooltip tour; its caller sets the texts, the caret that points at the
    /// panel it explains, and whether Next shows.
    /// </summary>
    public partial class toolhelp : System.Windows.Controls.UserControl
    {
        public event EventHandler GoNext;
        public event EventHandler GoClose;

        public toolhelp()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public bool ShowTopCarot
        {
            get { return recTopCarot.Visibility == Visibility.Visible; }
            // Carets are hidden rather than collapsed, so each keeps its layout space and showing
            // or hiding one does not shift the rest of the control.
            set { recTopCarot.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        public bool ShowBottomLeftCarot
        {
            get { return recBottomLeftCarot.Visibility == Visibility.Visible; }
            set { recBottomLeftCarot.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        public bool ShowBottomRightCarot
        {
            get { return recBottomRightCarot.Visibility == Visibility.Visible; }
            set { recBottomRightCarot.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        public bool ShowNext
        {
            get { return btnNext.Visibility == Visibility.Visible; }
            // Next is collapsed rather than hidden, so when it is false its space is released and
            // the layout closes up around the remaining buttons.
            set { btnNext.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // The control itself is the sender. With no subscriber, the click does nothing.
            GoNext?.Invoke(this, EventArgs.Empty);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, EventArgs.Empty);
        }
    }
}

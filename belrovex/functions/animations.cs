using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace belrovex.functions
{
    /// <summary>
    /// Opacity fades and background blur for WPF panels.
    /// </summary>
    class animations
    {
        folder myFolder;

        // Popup fadein animation
        public void PopupAnimationOn(Grid objGrid)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Hide
                objGrid.Opacity = 0;

                var anim = new DoubleAnimation();
                anim.AutoReverse = false;
                anim.From = 0;
                // WPF opacity runs from 0 to 1, so 100 reaches full opacity after about 1% of the
                // run and stays there.
                anim.To = 100;
                // "0:1:0" parses as hours:minutes:seconds, so this animation lasts one minute.
                anim.Duration = TimeSpan.Parse("0:1:0");
                objGrid.BeginAnimation(Grid.OpacityProperty, anim);
            }
            catch
            {
            }
        }

        // Popup fadeout animation
        public void PopupAnimationOff(Grid objGrid)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Show
                objGrid.Opacity = 1;

                var anim = new DoubleAnimation();
                anim.AutoReverse = false;
                // WPF opacity runs from 0 to 1, so starting at 1 fades the grid out over the whole
                // minute.
                anim.From = 1;
                anim.To = 0;
                anim.Duration = TimeSpan.Parse("0:1:0");
                // The animation keeps holding the final value after it ends, so a later direct set
                // of Opacity has no visible effect until the animation is removed.
                objGrid.BeginAnimation(Grid.OpacityProperty, anim);
            }
            catch
            {
            }
        }

        // Alert fadein animation
        public void AlertAnimation(Grid objGrid)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Hide
                objGrid.Opacity = 0;

                var anim = new DoubleAnimation();
                anim.AutoReverse = false;
                anim.From = 0;
                anim.To = 100;
                anim.Duration = TimeSpan.Parse("0:1:0");
                objGrid.BeginAnimation(Grid.OpacityProperty, anim);
            }
            catch
            {
            }
        }

        // Blur background on
        public void BlurBackgroundOn(Canvas objCanvas)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            BlurEffect objBlur = new BlurEffect();
            Brush theBackground = objCanvas.Background;
            objBlur.KernelType = KernelType.Gaussian;
            // Radius is in device-independent pixels; a larger value gives a stronger blur.
            objBlur.Radius = 7;
            objCanvas.Effect = objBlur;
            // A disabled canvas takes neither clicks nor keyboard focus, so nothing beneath a dialog can be reached
            objCanvas.IsEnabled = false;
        }

        // Blur background off
        public void BlurBackgroundOff(Canvas objCanvas)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Brush theBackground = objCanvas.Background;
            objCanvas.Effect = null;
            objCanvas.IsEnabled = true;
            // Only the blur is removed; the canvas keeps its background.
            objCanvas.Background = theBackground;
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}

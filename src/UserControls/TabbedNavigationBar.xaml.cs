/*
 * Keeps a four-tab bar in which each tab is an image control paired with a stack layout control,
 * both enabled or disabled together. A tap handler on either control of a tab disables both
 * controls of that tab, leaving the other tabs untouched. AbilitaSchede is the only code that
 * turns controls back on, resetting all eight at once.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.UserControls
{
    public partial class TabbedNavigationBar : Grid
    {
        /// <summary>
        /// Code-behind for the four-tab bar. Each tab has an icon and a caption area; tapping
        /// either one disables both for that tab, until the home page shows again and calls
        /// AbilitaSchede.
        /// </summary>
        public TabbedNavigationBar()
        {
            // The named controls are assigned by InitializeComponent, so AbilitaSchede must run
            // after it or it would touch null fields.
            InitializeComponent();
            AbilitaSchede();
        }

        /// <summary>
        /// Re-enables every tab whatever its state, so calling it repeatedly is harmless.
        /// </summary>
        public void AbilitaSchede()
        {
            ImageCommand1IsEnabled.IsEnabled = true;
            ImageCommand2IsEnabled.IsEnabled = true;
            ImageCommand3IsEnabled.IsEnabled = true;
            ImageCommand4IsEnabled.IsEnabled = true;

            StackLayoutCommand1IsEnabled.IsEnabled = true;
            StackLayoutCommand2IsEnabled.IsEnabled = true;
            StackLayoutCommand3IsEnabled.IsEnabled = true;
            StackLayoutCommand4IsEnabled.IsEnabled = true;
        }

        /// <summary>
        /// Image handlers and stack handlers for the same tab number do the same two assignments,
        /// so a tab ends disabled whichever of its controls was tapped.
        /// </summary>
        private void ImageCommand1IsEnabled_Tapped(object sender, EventArgs e)
        {
            ImageCommand1IsEnabled.IsEnabled = false;
            StackLayoutCommand1IsEnabled.IsEnabled = false;
        }

        private void ImageCommand2IsEnabled_Tapped(object sender, EventArgs e)
        {
            ImageCommand2IsEnabled.IsEnabled = false;
            StackLayoutCommand2IsEnabled.IsEnabled = false;
        }

        private void ImageCommand3IsEnabled_Tapped(object sender, EventArgs e)
        {
            ImageCommand3IsEnabled.IsEnabled = false;
            StackLayoutCommand3IsEnabled.IsEnabled = false;
        }

        private void ImageCommand4IsEnabled_Tapped(object sender, EventArgs e)
        {
            ImageCommand4IsEnabled.IsEnabled = false;
            StackLayoutCommand4IsEnabled.IsEnabled = false;
        }

        /// <summary>
        /// Same effect as the image handler for tab 1, with the assignments in reverse order, which
        /// does not change the result.
        /// </summary>
        private void StackLayoutCommand1IsEnabled_Tapped(object sender, EventArgs e)
        {
            StackLayoutCommand1IsEnabled.IsEnabled = false;
            ImageCommand1IsEnabled.IsEnabled = false;
        }

        private void StackLayoutCommand2IsEnabled_Tapped(object sender, EventArgs e)
        {
            StackLayoutCommand2IsEnabled.IsEnabled = false;
            ImageCommand2IsEnabled.IsEnabled = false;
        }

        private void StackLayoutCommand3IsEnabled_Tapped(object sender, EventArgs e)
        {
            StackLayoutCommand3IsEnabled.IsEnabled = false;
            ImageCommand3IsEnabled.IsEnabled = false;
        }

        /// <summary>
        /// For example, tapping tab 4 here leaves tabs 1 to 3 enabled until AbilitaSchede runs.
        /// </summary>
        private void StackLayoutCommand4IsEnabled_Tapped(object sender, EventArgs e)
        {
            StackLayoutCommand4IsEnabled.IsEnabled = false;
            ImageCommand4IsEnabled.IsEnabled = false;
        }
    }
}

using FFImageLoading.Svg.Forms;
using TeldeVex.ViewModels;
using System;
using Syncfusion.SfCarousel.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TeldeVex.UserControls;

namespace TeldeVex.Views
{
    public partial class MainPage : ContentPage
    {
        bool Execute { get; set; }
        string SplitMsgMarquee { get; set; }

        /// <summary>
        /// Every tappable control starts enabled. The tap handlers below switch them off; they are on
        /// again each time the home shows (OnAppearing) or the social popup is closed.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(StackLayoutMenu, LoadDataTemplate());
            Execute = true;

            ImageNuovaPrenotazioneIsEnabled.IsEnabled = true;
            ImageCommand1IsEnabled.IsEnabled = true;
            StackLayoutCommand1IsEnabled.IsEnabled = true;
            ImageCommand2IsEnabled.IsEnabled = true;
            StackLayoutCommand2IsEnabled.IsEnabled = true;
            ImageCommand3IsEnabled.IsEnabled = true;
            StackLayoutCommand3IsEnabled.IsEnabled = true;
            ImageCommand4IsEnabled.IsEnabled = true;
            StackLayoutCommand4IsEnabled.IsEnabled = true;
            BoxViewCmd1.IsEnabled = true;
            BoxViewCmd2.IsEnabled = true;
            BoxViewCmd3.IsEnabled = true;
            BoxViewCmd4.IsEnabled = true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ClosePopupSocial_Tapped(this, EventArgs.Empty);
            BarraSchede.AbilitaSchede();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The new-booking image stays off until the home shows again or the social popup is closed,
        /// like the shortcuts.
        /// </summary>
        private void ImageNuovaPrenotazioneIsEnabled_Tapped(object sender, EventArgs e)
        {
            ImageNuovaPrenotazioneIsEnabled.IsEnabled = false;
        }
        /// <summary>
        /// A disabled view receives no gestures, so further taps on this shortcut do nothing until
        /// the home shows again or the social popup is closed.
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
        /// Each shortcut has an image and a stack layout that both take taps. Switching both off,
        /// whichever was tapped, stops the other one from starting the same shortcut again.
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
        private void StackLayoutCommand4IsEnabled_Tapped(object sender, EventArgs e)
        {
            StackLayoutCommand4IsEnabled.IsEnabled = false;
            ImageCommand4IsEnabled.IsEnabled = false;
        }
        /// <summary>
        /// Switches every tap-guarded control back on, including the new-booking image and the four
        /// box views; OnAppearing calls it too, so any control added to a tap handler below must
        /// also be added here.
        /// </summary>
        private void ClosePopupSocial_Tapped(object sender, EventArgs e)
        {
            ImageCommand1IsEnabled.IsEnabled = true;
            StackLayoutCommand1IsEnabled.IsEnabled = true;
            ImageCommand2IsEnabled.IsEnabled = true;
            StackLayoutCommand2IsEnabled.IsEnabled = true;
            ImageCommand3IsEnabled.IsEnabled = true;
            StackLayoutCommand3IsEnabled.IsEnabled = true;
            ImageCommand4IsEnabled.IsEnabled = true;
            StackLayoutCommand4IsEnabled.IsEnabled = true;
            ImageNuovaPrenotazioneIsEnabled.IsEnabled = true;
            BoxViewCmd1.IsEnabled = true;
            BoxViewCmd2.IsEnabled = true;
            BoxViewCmd3.IsEnabled = true;
            BoxViewCmd4.IsEnabled = true;
        }

        /// <summary>
        /// Box views are switched off on their own, not in pairs like the image and stack layout
        /// shortcuts.
        /// </summary>
        private void BoxViewCmd1_Tapped(object sender, EventArgs e)
        {
            BoxViewCmd1.IsEnabled = false;
        }
        private void BoxViewCmd2_Tapped(object sender, EventArgs e)
        {
            BoxViewCmd2.IsEnabled = false;
        }
        private void BoxViewCmd3_Tapped(object sender, EventArgs e)
        {
            BoxViewCmd3.IsEnabled = false;
        }
        private void BoxViewCmd4_Tapped(object sender, EventArgs e)
        {
            BoxViewCmd4.IsEnabled = false;
        }
    }


}

using Prism.Navigation;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using TeldeVex.Services.Bookings;
using TeldeVex.Models;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.UI.Views;
using System.Timers;
using Plugin.Media.Abstractions;
using TeldeVex.Services.DependencyServices;
using TeldeVex.Services.MediaFiles;
using TeldeVex.Services.User;
using TeldeVex.Services.Localization;
using TeldeVex.Helpers;
using TeldeVex.AppResources;
using TeldeVex.Services.Shops;
using TeldeVex.Services.Services;
using Syncfusion.SfCalendar.XForms;
using TeldeVex.Services.WorkingHours;
using TeldeVex.Services.BookingStatistics;

namespace TeldeVex.Views
{
    public partial class PrenotaOra : ContentPage
    {
        /// <summary>
        /// The XAML-generated half of this partial class supplies InitializeComponent and the
        /// fields for named elements.
        /// </summary>
        public PrenotaOra()
        {
            // Must run before any named control is touched, since those fields stay null until the
            // markup layout is loaded.
            InitializeComponent();
        }
    }
}

using TeldeVex.DependencyServices;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Prism.Services;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class PrenotaQuando : ContentPage
    {
        /// <summary>
        /// Layout, bindings and the view model are wired up in the XAML through Prism autowiring.
        /// </summary>
        public PrenotaQuando()
        {
            // Must run first so the XAML-defined controls exist before anything touches them.
            InitializeComponent();
        }
    }
}

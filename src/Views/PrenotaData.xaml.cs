/*
 * Code-behind for a Xamarin.Forms page compiled from XAML at build time; its constructor just
 * loads that markup.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotaData : ContentPage
    {
        public PrenotaData()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

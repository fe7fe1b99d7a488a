/*
 * Declares a Xamarin.Forms page whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Prism;
using Prism.Services;
using TeldeVex.Models;
using TeldeVex.Helpers;
using TeldeVex.ViewModels;
using Prism.Navigation;
using System.Runtime;

namespace TeldeVex.Views
{
    public partial class GestioneDocumenti : ContentPage
    {
        public GestioneDocumenti()
        {
            // Builds the XAML-defined content; without it the page shows nothing.
            InitializeComponent();
        }
    }
}

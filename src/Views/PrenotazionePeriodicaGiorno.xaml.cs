/*
 * Code-behind for a Xamarin.Forms page whose only logic is loading its XAML layout.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class PrenotazionePeriodicaGiorno : ContentPage
    {
        #region Constructor
        public PrenotazionePeriodicaGiorno()
        {
            // Named elements from the XAML stay null until this call builds them.
            InitializeComponent();
        }
        #endregion
    }
}

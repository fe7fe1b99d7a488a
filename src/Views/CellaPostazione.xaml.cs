using Xamarin.Forms;

namespace TeldeVex.Views
{
    /// <summary>One postazione of PrenotaQuando's list; a tap chooses it.</summary>
    public partial class CellaPostazione : ContentView
    {
        public CellaPostazione()
        {
            InitializeComponent();
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
	public partial class Prenota : ContentPage
	{
        
        public Prenota()
        {
            // Builds the page from its markup; named elements stay null before this.
            InitializeComponent();

        }
       
	}
}

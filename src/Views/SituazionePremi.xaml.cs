/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SituazionePremi : ContentPage
{
	public SituazionePremi()
	{
		// Builds the XAML-defined elements; they exist only after this call.
		InitializeComponent();
	}
}

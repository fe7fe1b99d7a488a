using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class PrenotaQuando : ContentPage
    {
        // The from/to labels of an appointment away from the shop, and the views they slide.
        private readonly Label labelDallo = new Label();
        private readonly Label labelAlle = new Label();
        private readonly View labelScrollView1 = new ScrollView();
        private readonly View labelScrollView2 = new ScrollView();

        /// <summary>Builds one step of the steps bar.</summary>
        private sealed class StepTemplateLoader
        {
            internal object[] parentValues;

            internal PrenotaQuando root;

            internal object LoadDataTemplate() => root.CreaTemplateStep().CreateContent();
        }

        /// <summary>Builds one postazione of the list from the markup of CellaPostazione.</summary>
        private sealed class PostazioneTemplateLoader
        {
            internal object[] parentValues;

            internal PrenotaQuando root;

            internal object LoadDataTemplate() => new CellaPostazione();
        }
    }
}

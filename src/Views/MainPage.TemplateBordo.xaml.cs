/*
 * Builds a control template that wraps the templated control's content in a borderless-shadow
 * Frame. The Frame's background, border colour and corner radius, and the presenter's content and
 * AutomationId, all follow the templated parent through bindings.
 */
namespace TeldeVex.Views
{
    using TeldeVex.Models;
    using TeldeVex.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    public partial class MainPage : ContentPage
    {
        private static ControlTemplate CreaTemplateBordo()
        {
            // The factory runs once per templated control, so each control gets its own Frame,
            // presenter and name scope.
            return new ControlTemplate(() =>
            {
                var contenuto = new ContentPresenter();
                var bordo = new Frame();

                // A fresh scope per instance lets every control register the same part names
                // without clashing.
                var scope = new NameScope();
                NameScope.SetNameScope(bordo, scope);
                ((INameScope)scope).RegisterName("PART_Border", bordo);
                // StyleId mirrors the registered name unless something already set it.
                if (bordo.StyleId == null)
                {
                    bordo.StyleId = "PART_Border";
                }
                ((INameScope)scope).RegisterName("PART_Content", contenuto);
                if (contenuto.StyleId == null)
                {
                    contenuto.StyleId = "PART_Content";
                }

                // Frame's default padding would otherwise inset the content from the border.
                bordo.Padding = new Thickness(0);
                bordo.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: RelativeBindingSource.TemplatedParent));
                bordo.SetBinding(Frame.BorderColorProperty, new Binding("BorderColor", source: RelativeBindingSource.TemplatedParent));
                bordo.SetBinding(Frame.CornerRadiusProperty, new Binding("CornerRadius", source: RelativeBindingSource.TemplatedParent));
                bordo.HasShadow = false;
                // Clipping keeps content inside the rounded corners.
                bordo.IsClippedToBounds = true;

                // Transparent so the Frame's bound background shows through.
                contenuto.BackgroundColor = Color.Transparent;
                contenuto.SetBinding(Element.AutomationIdProperty, new Binding("AutomationId", source: RelativeBindingSource.TemplatedParent));
                contenuto.SetBinding(ContentPresenter.ContentProperty, new Binding("Content", source: RelativeBindingSource.TemplatedParent));

                bordo.Content = contenuto;
                return bordo;
            });
        }
    }
}

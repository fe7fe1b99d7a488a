/*
 * Builds a data template that shows each credit as two stacked labels, bound to its Name and
 * Object properties.
 */
namespace TeldeVex.Views {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TeldeVex.Models;
    
    
    public partial class About : global::Xamarin.Forms.ContentPage {
        
        private static DataTemplate CreateCreditTemplate() {
            // The factory runs for each displayed item, so each item gets fresh labels whose
            // bindings resolve against that item's binding context.
            return new DataTemplate(() => {
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, nameof(Credits.Name));
                var objectLabel = new Label();
                objectLabel.SetBinding(Label.TextProperty, nameof(Credits.Object));
                return new StackLayout { Children = { nameLabel, objectLabel } };
            });
        }
    }
}

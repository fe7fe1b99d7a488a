#pragma warning disable 1591

using Xamarin.Forms;

namespace TeldeVex.Views {
	
	
	public partial class DettaglioDocumento : global::Xamarin.Forms.ContentPage {

		private sealed partial class TemplateRigaDocumento {

			/// <summary>
			/// Builds the visual tree for one document line; each call returns a new Grid, so every
			/// row gets its own labels that bind to that row's BindingContext.
			/// </summary>
			internal object LoadDataTemplate() {
				// Both resource lookups throw if the key is missing from the application
				// resources, and the cast throws if the stored value has another type.
				var fontFamily = (string)(OnPlatform<string>)Application.Current.Resources["HelveticaNeue"];
				var coloreTestiOro = (Color)Application.Current.Resources["ColoreTestiOro"];
				var microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

				var obj0 = new Grid();
				obj0.RowSpacing = 0.0;
				obj0.ColumnSpacing = 0.0;
				obj0.Margin = new Thickness(0.0, 0.0, 0.0, 5.0);
				// Columns: quantity, description taking the leftover width, caption, unit symbol,
				// then a fixed 50-unit value column so values line up across rows.
				obj0.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto, Auto, 50");
				// Three rows for price, discount and amount, plus a fourth row that holds only the
				// divider.
				obj0.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto, Auto");

				var obj1 = new Label();
				// Spanning the three data rows centres the quantity vertically against the price,
				// discount and amount block.
				Grid.SetRowSpan(obj1, 3);
				Grid.SetColumn(obj1, 0);
				obj1.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				obj1.HorizontalOptions = LayoutOptions.Center;
				obj1.VerticalOptions = LayoutOptions.Center;
				obj1.FontFamily = fontFamily;
				obj1.FontSize = 25.0;
				obj1.TextColor = Color.White;
				obj1.SetBinding(Label.TextProperty, "Quantita");
				obj0.Children.Add(obj1);

				var obj2 = new Label();
				Grid.SetRowSpan(obj2, 3);
				Grid.SetColumn(obj2, 1);
				obj2.Margin = new Thickness(10.0, 0.0, 10.0, 0.0);
				// StartAndExpand lets the description take the star column's width without pushing
				// the right-hand columns out.
				obj2.HorizontalOptions = LayoutOptions.StartAndExpand;
				obj2.VerticalOptions = LayoutOptions.Center;
				obj2.FontFamily = fontFamily;
				obj2.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				obj2.TextColor = Color.White;
				obj2.SetBinding(Label.TextProperty, "Descrizione");
				obj0.Children.Add(obj2);

				var obj3 = new Label();
				Grid.SetColumn(obj3, 2);
				obj3.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				obj3.HorizontalOptions = LayoutOptions.Start;
				obj3.VerticalOptions = LayoutOptions.Center;
				obj3.FontFamily = fontFamily;
				obj3.FontSize = microSize;
				obj3.TextColor = coloreTestiOro;
				obj3.Text = "Prezzo";
				obj0.Children.Add(obj3);

				var obj4 = new Label();
				Grid.SetColumn(obj4, 3);
				obj4.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				obj4.VerticalOptions = LayoutOptions.Center;
				obj4.FontFamily = fontFamily;
				obj4.FontSize = microSize;
				obj4.TextColor = Color.White;
				obj4.Text = "€";
				obj0.Children.Add(obj4);

				var obj5 = new Label();
				Grid.SetColumn(obj5, 4);
				obj5.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				obj5.VerticalOptions = LayoutOptions.Center;
				obj5.FontFamily = fontFamily;
				obj5.FontSize = microSize;
				obj5.TextColor = Color.White;
				// Bound values are shown as the bound property converts to text, with no format
				// string, so any rounding or decimal places must come from the bound data.
				obj5.SetBinding(Label.TextProperty, "Prezzo");
				obj0.Children.Add(obj5);

				var obj6 = new Label();
				Grid.SetRow(obj6, 1);
				Grid.SetColumn(obj6, 2);
				obj6.HorizontalOptions = LayoutOptions.Start;
				obj6.VerticalOptions = LayoutOptions.Center;
				obj6.FontFamily = fontFamily;
				obj6.FontSize = microSize;
				obj6.TextColor = coloreTestiOro;
				obj6.Text = "Sconto";
				obj0.Children.Add(obj6);

				var obj7 = new Label();
				Grid.SetRow(obj7, 1);
				Grid.SetColumn(obj7, 3);
				obj7.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				obj7.VerticalOptions = LayoutOptions.Center;
				obj7.FontFamily = fontFamily;
				obj7.FontSize = microSize;
				obj7.TextColor = Color.White;
				obj7.Text = "%";
				obj0.Children.Add(obj7);

				var obj8 = new Label();
				Grid.SetRow(obj8, 1);
				Grid.SetColumn(obj8, 4);
				obj8.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				obj8.VerticalOptions = LayoutOptions.Center;
				obj8.FontFamily = fontFamily;
				obj8.FontSize = microSize;
				obj8.TextColor = Color.White;
				obj8.SetBinding(Label.TextProperty, "Sconto");
				obj0.Children.Add(obj8);

				var obj9 = new Label();
				Grid.SetRow(obj9, 2);
				Grid.SetColumn(obj9, 2);
				obj9.HorizontalOptions = LayoutOptions.Start;
				obj9.VerticalOptions = LayoutOptions.Center;
				obj9.FontFamily = fontFamily;
				obj9.FontSize = microSize;
				obj9.TextColor = coloreTestiOro;
				obj9.Text = "Importo";
				obj0.Children.Add(obj9);

				var obj10 = new Label();
				Grid.SetRow(obj10, 2);
				Grid.SetColumn(obj10, 3);
				obj10.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				obj10.VerticalOptions = LayoutOptions.Center;
				obj10.FontFamily = fontFamily;
				obj10.FontSize = microSize;
				obj10.TextColor = Color.White;
				obj10.Text = "€";
				obj0.Children.Add(obj10);

				var obj11 = new Label();
				Grid.SetRow(obj11, 2);
				Grid.SetColumn(obj11, 4);
				obj11.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				obj11.HorizontalOptions = LayoutOptions.Start;
				obj11.VerticalOptions = LayoutOptions.Center;
				obj11.FontFamily = fontFamily;
				obj11.FontSize = microSize;
				obj11.TextColor = Color.White;
				obj11.SetBinding(Label.TextProperty, "Importo");
				obj0.Children.Add(obj11);

				var obj12 = new BoxView();
				Grid.SetRow(obj12, 3);
				// Spans all five columns so the divider runs under the whole line, including the
				// quantity and description.
				Grid.SetColumnSpan(obj12, 5);
				// With a 0.5 height request the divider may render as a single device pixel or
				// less, depending on screen density.
				obj12.HeightRequest = 0.5;
				obj12.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
				obj12.HorizontalOptions = LayoutOptions.FillAndExpand;
				obj12.VerticalOptions = LayoutOptions.End;
				// Colour channels are given as 0–1 fractions; the divider uses this fixed value,
				// not the ColoreTestiOro resource, so changing that resource does not recolour it.
				obj12.Color = new Color(0.7568627595901489, 0.5843137502670288, 0.33725491166114807, 1.0);
				obj0.Children.Add(obj12);
				return obj0;
			}
		}
	}
}

#pragma warning restore 1591

/*
 * Builds, in code, the visual row for one document line: a Grid with a quantity, a description and
 * three caption/symbol/value triples for price, discount and amount, then a thin divider. Shared
 * font, colour and micro size are read once at the start and reused by every label. The quantity,
 * description, price, discount and amount labels bind to properties of the row's binding context.
 */
#pragma warning disable 1591

using Xamarin.Forms;

namespace TeldeVex.Views {
	
	
	public partial class DettaglioDocumento : global::Xamarin.Forms.ContentPage {

		private sealed partial class TemplateRigaDocumento {

			/// <summary>
			/// Each call creates a new Grid and new child views, so every item that uses the
			/// template gets its own controls.
			/// </summary>
			internal object LoadDataTemplate() {
				// Looks up two application resources by key and casts them, so both keys must
				// exist with these types or the row cannot be built; the double cast takes the
				// platform-specific string out of the OnPlatform value.
				var fontFamily = (string)(OnPlatform<string>)Application.Current.Resources["HelveticaNeue"];
				var coloreTestiOro = (Color)Application.Current.Resources["ColoreTestiOro"];
				// Computed once and shared by the nine small labels in columns 2 to 4.
				var microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

				var riga = new Grid();
				riga.RowSpacing = 0.0;
				riga.ColumnSpacing = 0.0;
				riga.Margin = new Thickness(0.0, 0.0, 0.0, 5.0);
				// Columns: quantity, description taking all remaining width, caption, symbol, then
				// a fixed 50-unit value column that keeps the values lined up from row to row.
				riga.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto, Auto, 50");
				// Rows 0 to 2 hold the price, discount and amount lines; row 3 holds only the
				// divider.
				riga.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto, Auto");

				var quantita = new Label();
				// Spanning rows 0 to 2 centres the quantity against the three value lines and
				// keeps it out of the divider row.
				Grid.SetRowSpan(quantita, 3);
				Grid.SetColumn(quantita, 0);
				quantita.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				quantita.HorizontalOptions = LayoutOptions.Center;
				quantita.VerticalOptions = LayoutOptions.Center;
				quantita.FontFamily = fontFamily;
				quantita.FontSize = 25.0;
				quantita.TextColor = Color.White;
				// The binding path is resolved against the row's binding context, and the value is
				// shown with no string format.
				quantita.SetBinding(Label.TextProperty, "Quantita");
				riga.Children.Add(quantita);

				var descrizione = new Label();
				// Same span as the quantity, so the description sits in the star column beside all
				// three value lines.
				Grid.SetRowSpan(descrizione, 3);
				Grid.SetColumn(descrizione, 1);
				descrizione.Margin = new Thickness(10.0, 0.0, 10.0, 0.0);
				descrizione.HorizontalOptions = LayoutOptions.StartAndExpand;
				descrizione.VerticalOptions = LayoutOptions.Center;
				descrizione.FontFamily = fontFamily;
				descrizione.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				descrizione.TextColor = Color.White;
				descrizione.SetBinding(Label.TextProperty, "Descrizione");
				riga.Children.Add(descrizione);

				var etichettaPrezzo = new Label();
				// No row is set, so the price line uses row 0.
				Grid.SetColumn(etichettaPrezzo, 2);
				etichettaPrezzo.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				etichettaPrezzo.HorizontalOptions = LayoutOptions.Start;
				etichettaPrezzo.VerticalOptions = LayoutOptions.Center;
				etichettaPrezzo.FontFamily = fontFamily;
				etichettaPrezzo.FontSize = microSize;
				etichettaPrezzo.TextColor = coloreTestiOro;
				// Captions are fixed text; only the values in column 4 are bound.
				etichettaPrezzo.Text = "Prezzo";
				riga.Children.Add(etichettaPrezzo);

				var simboloPrezzo = new Label();
				Grid.SetColumn(simboloPrezzo, 3);
				simboloPrezzo.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				simboloPrezzo.VerticalOptions = LayoutOptions.Center;
				simboloPrezzo.FontFamily = fontFamily;
				simboloPrezzo.FontSize = microSize;
				simboloPrezzo.TextColor = Color.White;
				simboloPrezzo.Text = "€";
				riga.Children.Add(simboloPrezzo);

				var prezzo = new Label();
				Grid.SetColumn(prezzo, 4);
				prezzo.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				prezzo.VerticalOptions = LayoutOptions.Center;
				prezzo.FontFamily = fontFamily;
				prezzo.FontSize = microSize;
				prezzo.TextColor = Color.White;
				prezzo.SetBinding(Label.TextProperty, "Prezzo");
				riga.Children.Add(prezzo);

				var etichettaSconto = new Label();
				// The discount line repeats the price layout one row lower, with a percent symbol
				// instead of the euro sign.
				Grid.SetRow(etichettaSconto, 1);
				Grid.SetColumn(etichettaSconto, 2);
				etichettaSconto.HorizontalOptions = LayoutOptions.Start;
				etichettaSconto.VerticalOptions = LayoutOptions.Center;
				etichettaSconto.FontFamily = fontFamily;
				etichettaSconto.FontSize = microSize;
				etichettaSconto.TextColor = coloreTestiOro;
				etichettaSconto.Text = "Sconto";
				riga.Children.Add(etichettaSconto);

				var simboloSconto = new Label();
				Grid.SetRow(simboloSconto, 1);
				Grid.SetColumn(simboloSconto, 3);
				simboloSconto.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				simboloSconto.VerticalOptions = LayoutOptions.Center;
				simboloSconto.FontFamily = fontFamily;
				simboloSconto.FontSize = microSize;
				simboloSconto.TextColor = Color.White;
				simboloSconto.Text = "%";
				riga.Children.Add(simboloSconto);

				var sconto = new Label();
				Grid.SetRow(sconto, 1);
				Grid.SetColumn(sconto, 4);
				sconto.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				sconto.VerticalOptions = LayoutOptions.Center;
				sconto.FontFamily = fontFamily;
				sconto.FontSize = microSize;
				sconto.TextColor = Color.White;
				sconto.SetBinding(Label.TextProperty, "Sconto");
				riga.Children.Add(sconto);

				var etichettaImporto = new Label();
				// The amount line repeats the same layout in row 2; unlike price and discount, its
				// value label also sets Start alignment.
				Grid.SetRow(etichettaImporto, 2);
				Grid.SetColumn(etichettaImporto, 2);
				etichettaImporto.HorizontalOptions = LayoutOptions.Start;
				etichettaImporto.VerticalOptions = LayoutOptions.Center;
				etichettaImporto.FontFamily = fontFamily;
				etichettaImporto.FontSize = microSize;
				etichettaImporto.TextColor = coloreTestiOro;
				etichettaImporto.Text = "Importo";
				riga.Children.Add(etichettaImporto);

				var simboloImporto = new Label();
				Grid.SetRow(simboloImporto, 2);
				Grid.SetColumn(simboloImporto, 3);
				simboloImporto.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				simboloImporto.VerticalOptions = LayoutOptions.Center;
				simboloImporto.FontFamily = fontFamily;
				simboloImporto.FontSize = microSize;
				simboloImporto.TextColor = Color.White;
				simboloImporto.Text = "€";
				riga.Children.Add(simboloImporto);

				var importo = new Label();
				Grid.SetRow(importo, 2);
				Grid.SetColumn(importo, 4);
				importo.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
				importo.HorizontalOptions = LayoutOptions.Start;
				importo.VerticalOptions = LayoutOptions.Center;
				importo.FontFamily = fontFamily;
				importo.FontSize = microSize;
				importo.TextColor = Color.White;
				importo.SetBinding(Label.TextProperty, "Importo");
				riga.Children.Add(importo);

				var divisore = new BoxView();
				// Spans all five columns so the line runs under the whole row.
				Grid.SetRow(divisore, 3);
				Grid.SetColumnSpan(divisore, 5);
				// The Auto row 3 is sized from this half-unit height plus the 5-unit top margin
				// set on the next line.
				divisore.HeightRequest = 0.5;
				divisore.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
				divisore.HorizontalOptions = LayoutOptions.FillAndExpand;
				divisore.VerticalOptions = LayoutOptions.End;
				// The colour is built from explicit RGBA components rather than read from the
				// shared resources.
				divisore.Color = new Color(0.7568627595901489, 0.5843137502670288, 0.33725491166114807, 1.0);
				riga.Children.Add(divisore);
				// The Grid is returned as object, so callers must cast it to use it as a view.
				return riga;
			}
		}
	}
}

#pragma warning restore 1591

/*
 * Builds a payment item's view in code: a 120-wide grid with a round coloured dot, a caption below
 * it and thin vertical lines at both edges, each bound to the item's properties. Tapping the grid
 * runs a command taken from the nearest ancestor ProfiloDestinatarioViewModel. Colours and font
 * come from FindStaticResource, which searches parentValues in order before the application's
 * resources.
 */
using System.Collections.Generic;
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
	public partial class ProfiloDestinatario
	{
		private sealed class TemplatePagamento
		{
			/// <summary>
			/// May be null, in which case only application resources are searched.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					RowSpacing = 0D,
					ColumnSpacing = 0D,
					WidthRequest = 120D,
					HeightRequest = 0D,
					Margin = new Thickness(0D, 0D, 0D, 0D),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto },
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Star },
					},
				};

				var tapGestureRecognizer = new TapGestureRecognizer();
				// The command comes from the ancestor view model's binding context, while the "."
				// binding below passes the tapped item itself as the parameter.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("SelectPagamentoMerceCommand",
						source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProfiloDestinatarioViewModel))));
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				grid.GestureRecognizers.Add(tapGestureRecognizer);

				var dot = new BoxView
				{
					WidthRequest = 5D,
					HeightRequest = 5D,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
				};
				Grid.SetColumn(dot, 1);
				dot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColoreSfera"));
				// A radius of 2.5 is half of the 5-unit width and height, so the box draws as a
				// circle.
				dot.CornerRadius = new CornerRadius(2.5);
				grid.Children.Add(dot);

				var leftLine = new BoxView
				{
					WidthRequest = 0.3D,
					Margin = new Thickness(0D, 2D, 0D, 2D),
				};
				// Spans both rows so the line runs the full grid height; with no column set it
				// sits in the Auto column 0, which its 0.3 width sizes.
				Grid.SetRowSpan(leftLine, 2);
				leftLine.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				leftLine.Color = (Color)FindStaticResource("ColoreStanghetta");
				grid.Children.Add(leftLine);

				var label = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
				};
				Grid.SetRow(label, 1);
				Grid.SetColumn(label, 1);
				label.FontFamily = (OnPlatform<string>)FindStaticResource("HelveticaNeue");
				label.SetBinding(Label.TextColorProperty, new Binding("ColorePeriodo"));
				label.SetBinding(Label.TextProperty, new Binding("descrizione"));
				grid.Children.Add(label);

				var rightLine = new BoxView
				{
					WidthRequest = 0.6D,
					Margin = new Thickness(0D, 2D, 0D, 2D),
				};
				Grid.SetRowSpan(rightLine, 2);
				Grid.SetColumn(rightLine, 2);
				rightLine.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				rightLine.Color = (Color)FindStaticResource("ColoreStanghetta");
				grid.Children.Add(rightLine);

				return grid;
			}

			private object FindStaticResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// An element's own Resources are checked before a bare ResourceDictionary,
						// and the first match in parentValues wins.
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
							return elementValue;
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
							return dictionaryValue;
					}
				}

				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
					return applicationValue;

				// Also reached when there is no current application.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}

/*
 * Builds the page's whole view tree in code: a header with a back button and countdown, a steps
 * bar, a horizontal item list, chips or an empty-state animation, a bottom button and a waiting
 * overlay, each bound to the autowired view model.
 */
using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Converters;
using TeldeVex.CustomControls;
using TeldeVex.Helpers;
using Lottie.Forms;
using Prism.Mvvm;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
	public partial class PrenotaQuando : ContentPage
	{
		private void InitializeComponent()
		{
			BackgroundColor = Resource<Color>("Nero");
			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			ViewModelLocator.SetAutowireViewModel(this, true);
			NavigationPage.SetHasNavigationBar(this, false);

			var rootGrid = new Grid
			{
				Margin = new Thickness(0, -1, 0, 0),
				BackgroundColor = Resource<Color>("ColoreBgPagina")
			};

			var sfumatura = new SvgCachedImage
			{
				Style = Resource<Style>("Sfumatura"),
				Margin = new Thickness(0, -2, 0, 0)
			};
			rootGrid.Children.Add(sfumatura);

			var mainGrid = new Grid();
			mainGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("100, 80 ,*, Auto"));

			// Header: back button, title, countdown
			var headerGrid = new Grid();
			Grid.SetColumnSpan(headerGrid, 5);
			headerGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("50,*,50"));

			var backButton = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
			var backBehavior = new ViewTappedButtonBehavior();
			backBehavior.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
			backBehavior.SetBinding(ViewTappedButtonBehavior.CommandProperty, new Binding("BackCommand"));
			backButton.Behaviors.Add(backBehavior);

			var backIcon = new SvgCachedImage
			{
				Style = Resource<Style>("Back"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Source = SvgSource("resource://TeldeVex.Resources.back.svg")
			};
			backButton.Children.Add(backIcon);
			headerGrid.Children.Add(backButton);

			var headerLabel = new Label { Style = Resource<Style>("Titolo") };
			Grid.SetColumn(headerLabel, 1);
			headerLabel.SetBinding(Label.TextProperty, TranslateBinding("Quando"));
			headerGrid.Children.Add(headerLabel);

			var timerLayout = new StackLayout
			{
				WidthRequest = 45,
				HeightRequest = 40,
				Margin = new Thickness(0, 0, 15, 0),
				Padding = new Thickness(5),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(timerLayout, 2);
			timerLayout.SetBinding(IsVisibleProperty, new Binding("TimerIsActive"));
			timerLayout.SetBinding(BackgroundColorProperty, new Binding("TimerTextColor"));

			var clockBlackIcon = new SvgCachedImage
			{
				WidthRequest = 15,
				HeightRequest = 15,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Source = SvgSource("resource://TeldeVex.Resources.clockblack.svg")
			};
			clockBlackIcon.SetBinding(IsVisibleProperty, new Binding("IsVisibleClockBlack"));
			timerLayout.Children.Add(clockBlackIcon);

			var clockIcon = new SvgCachedImage
			{
				WidthRequest = 15,
				HeightRequest = 15,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Source = SvgSource("resource://TeldeVex.Resources.clock.svg")
			};
			clockIcon.SetBinding(IsVisibleProperty, new Binding("IsVisibleClockBlack", converter: new NotBooleanConverter()));
			timerLayout.Children.Add(clockIcon);

			var timerLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				FontFamily = Resource<OnPlatform<string>>("HelveticaNeue")
			};
			timerLabel.SetBinding(Label.TextColorProperty, new Binding("ColoreTestoTimer"));
			timerLabel.SetBinding(Label.TextProperty, new Binding("Time", BindingMode.TwoWay, stringFormat: "{0}\""));
			timerLayout.Children.Add(timerLabel);
			headerGrid.Children.Add(timerLayout);
			mainGrid.Children.Add(headerGrid);

			// Steps bar
			var stepsBar = new StackLayout
			{
				HeightRequest = 2,
				Margin = new Thickness(10, 30, 10, 0),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			Grid.SetRow(stepsBar, 1);
			Grid.SetColumnSpan(stepsBar, 5);
			stepsBar.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListaStepsDaVisualizzare"));
			var stepTemplateLoader = new StepTemplateLoader { root = this };
			var stepTemplate = new DataTemplate(stepTemplateLoader.LoadDataTemplate);
			stepTemplateLoader.parentValues = new object[] { stepTemplate, stepsBar, mainGrid, rootGrid, this };
			BindableLayout.SetItemTemplate(stepsBar, stepTemplate);
			mainGrid.Children.Add(stepsBar);

			// Body: chairs, free slots, empty state
			var scrollView = new ScrollView { Margin = new Thickness(5, 0, 5, 0) };
			Grid.SetRow(scrollView, 2);
			Grid.SetColumnSpan(scrollView, 5);

			var body = new StackLayout { Margin = new Thickness(0, 0, 0, 0) };

			var postazioniList = new CollectionViewEx
			{
				HeightRequest = 120,
				ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
			};
			postazioniList.SetBinding(CollectionViewEx.ScrollToItemProperty, new Binding("PostazioneDaRendereVisibile"));
			postazioniList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("PostazioniDaVisualizzare"));
			var postazioneTemplateLoader = new PostazioneTemplateLoader { root = this };
			var postazioneTemplate = new DataTemplate(postazioneTemplateLoader.LoadDataTemplate);
			postazioneTemplateLoader.parentValues = new object[] { postazioneTemplate, postazioniList, body, scrollView, mainGrid, rootGrid, this };
			postazioniList.ItemTemplate = postazioneTemplate;
			body.Children.Add(postazioniList);

			var chips = new SfChipGroup();
			chips.SetBinding(IsVisibleProperty, new Binding("IsVisibleList"));
			chips.SetValue(SfChipGroup.ChipBackgroundColorProperty, Color.Transparent);
			chips.SetValue(SfChipGroup.ChipPaddingProperty, new Thickness(10, 20, 0, 0));
			chips.SetValue(SfChipGroup.ChipTextColorProperty, Color.White);
			chips.SetValue(SfChipGroup.ChipTextSizeProperty, Device.GetNamedSize(NamedSize.Medium, typeof(SfChipGroup)));
			chips.SetValue(SfChipGroup.DisplayMemberPathProperty, "Descrizione");
			chips.SetValue(SfChipGroup.TypeProperty, SfChipsType.Action);
			chips.SetBinding(SfChipGroup.CommandProperty, new Binding("ChipsCommand"));
			chips.SetBinding(SfChipGroup.ItemsSourceProperty, new Binding("ListaDisponibili"));
			var chipsLayout = new FlexLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				AlignContent = FlexAlignContent.Start,
				AlignItems = FlexAlignItems.Start,
				Direction = FlexDirection.Row,
				JustifyContent = FlexJustify.Start,
				Wrap = FlexWrap.Wrap
			};
			chips.SetValue(SfChipGroup.ChipLayoutProperty, chipsLayout);
			body.Children.Add(chips);

			var emptyList = new StackLayout { Margin = new Thickness(0, 0, 0, 0) };
			emptyList.SetBinding(IsVisibleProperty, new Binding("IsEmptyList"));

			var emptyAnimation = new AnimationView { Style = Resource<Style>("Waiting") };
			emptyAnimation.SetValue(AnimationView.AnimationProperty, "empty.json");
			emptyAnimation.IsEnabled = true;
			emptyList.Children.Add(emptyAnimation);

			var emptyLabel = new Label
			{
				Margin = new Thickness(0, 10, 0, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontFamily = Resource<OnPlatform<string>>("HelveticaNeue"),
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				TextColor = Resource<Color>("Giallo")
			};
			emptyLabel.SetBinding(Label.TextProperty, TranslateBinding("NessunaDisponibilita"));
			emptyList.Children.Add(emptyLabel);
			body.Children.Add(emptyList);

			scrollView.Content = body;
			mainGrid.Children.Add(scrollView);

			// "Notify me if a slot frees up" button
			var continueBorder = new SfBorder
			{
				HeightRequest = 70,
				Margin = new Thickness(10, 20, 10, 25),
				BorderColor = Resource<Color>("Giallo")
			};
			Grid.SetRow(continueBorder, 3);
			Grid.SetColumnSpan(continueBorder, 5);
			continueBorder.SetBinding(IsVisibleProperty, new Binding("IsVisibleSeSiLibera"));
			continueBorder.SetValue(SfBorder.BackgroundColorProperty, Color.Transparent);
			continueBorder.SetValue(SfBorder.BorderWidthProperty, 0.5);

			var continueLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				BackgroundColor = Color.Transparent,
				FontAttributes = FontAttributes.Bold,
				FontFamily = Resource<OnPlatform<string>>("HelveticaNeue"),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				TextColor = Resource<Color>("Giallo")
			};
			continueLabel.SetBinding(Label.TextProperty, TranslateBinding("NonTroviLOra"));
			var continueBehavior = new ViewTappedButtonBehavior();
			continueBehavior.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
			continueBehavior.SetBinding(ViewTappedButtonBehavior.CommandProperty, new Binding("SeSiLiberaCommand"));
			continueLabel.Behaviors.Add(continueBehavior);
			continueBorder.Content = continueLabel;
			mainGrid.Children.Add(continueBorder);

			// Waiting overlay
			var waitAnimation = new AnimationView { Style = Resource<Style>("Waiting") };
			Grid.SetRowSpan(waitAnimation, 4);
			Grid.SetColumnSpan(waitAnimation, 5);
			waitAnimation.SetBinding(IsVisibleProperty, new Binding("IsWaiting"));
			waitAnimation.SetBinding(IsEnabledProperty, new Binding("IsWaiting"));
			waitAnimation.SetValue(AnimationView.RepeatModeProperty, RepeatMode.Reverse);
			mainGrid.Children.Add(waitAnimation);

			rootGrid.Children.Add(mainGrid);
			Content = rootGrid;
		}

		private static T Resource<T>(string key)
		{
			// Reads the application-level resource dictionary; the cast throws if the stored value
			// is not a T.
			return (T)Application.Current.Resources[key];
		}

		private static ImageSource SvgSource(string source)
		{
			return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
		}

		private static BindingBase TranslateBinding(string key)
		{
			return new TranslateExtension { Text = key }.ProvideValue(null);
		}
	}
}

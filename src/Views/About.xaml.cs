/*
 * Builds the About page's layout in code: a gradient background under a three-row grid with a
 * header, a people list beside a credits list, and a footer with site and social links. Every
 * text, list and tap target binds by property name to the page's binding context. Static helpers
 * handle the repeated steps: reading app resources, loading embedded SVGs, binding commands and
 * translated text.
 */
using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Helpers;
using TeldeVex.ViewModels;
using Lottie.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class About : ContentPage
    {
        public About()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            BackgroundColor = Resource<Color>("Nero");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var root = new Grid { BackgroundColor = Resource<Color>("ColoreBgPagina") };
            root.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(0, -1, 0, 0),
                Aspect = Aspect.AspectFill,
                Source = SvgResource("resource://TeldeVex.Resources.sfumatura.svg")
            });

            var main = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition { Width = new GridLength(50) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(100) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(80) }
                }
            };
            var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            swipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "BackCommand");
            main.GestureRecognizers.Add(swipe);

            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };
            Grid.SetColumnSpan(header, 3);
            var backButton = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            backButton.Behaviors.Add(TapBehavior("BackCommand"));
            backButton.Children.Add(new SvgCachedImage
            {
                Style = Resource<Style>("Back"),
                Source = SvgResource("resource://TeldeVex.Resources.back.svg")
            });
            header.Children.Add(backButton);
            var title = new Label { Style = Resource<Style>("Titolo") };
            Grid.SetColumn(title, 1);
            title.SetBinding(Label.TextProperty, Translate("FattaDaNoi"));
            title.GestureRecognizers.Add(TapCommand("TokenCommand"));
            header.Children.Add(title);
            main.Children.Add(header);

            var version = new Label
            {
                Margin = new Thickness(0, 10, 10, 10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                FontFamily = Resource<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Resource<Color>("Giallo")
            };
            Grid.SetColumnSpan(version, 3);
            version.SetBinding(Label.TextProperty, "Versione");
            version.GestureRecognizers.Add(TapCommand("LogOutCommand"));
            main.Children.Add(version);

            var content = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) }
                }
            };
            Grid.SetRow(content, 1);
            Grid.SetColumnSpan(content, 3);
            var people = new CollectionView
            {
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = SelectionMode.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = CreatePersonaTemplate()
            };
            people.SetBinding(ItemsView.ItemsSourceProperty, "PersoneInAzienda");
            content.Children.Add(people);

            var creditsPanel = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(creditsPanel, 1);
            var creditsTitle = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Bold,
                FontFamily = Resource<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Resource<Color>("Giallo")
            };
            creditsTitle.SetBinding(Label.TextProperty, Translate("Ringraziamenti"));
            creditsPanel.Children.Add(creditsTitle);
            var credits = new CollectionView
            {
                WidthRequest = 200,
                BackgroundColor = Color.Transparent,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = SelectionMode.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = new DataTemplate(LoadCreditTemplate)
            };
            credits.SetBinding(ItemsView.ItemsSourceProperty, "CreditsToDisplay");
            creditsPanel.Children.Add(credits);
            content.Children.Add(creditsPanel);
            main.Children.Add(content);

            var footer = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(15, 0, 15, 0)
            };
            Grid.SetRow(footer, 2);
            Grid.SetColumnSpan(footer, 3);
            var links = new StackLayout
            {
                Spacing = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var site = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            site.Behaviors.Add(TapBehavior("SitoCommand"));
            var appName = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                FontFamily = Resource<string>("TitleFontFamily"),
                FontSize = 40,
                TextColor = Resource<Color>("ColoreTesto")
            };
            appName.SetBinding(Label.TextProperty, "NomeAppPerProfessionista");
            site.Children.Add(appName);
            var slogan = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                FontFamily = Resource<string>("TitleFontFamily"),
                FontSize = 20,
                TextColor = Resource<Color>("ColoreTesto")
            };
            slogan.SetBinding(Label.TextProperty, Translate("GestisciPianificaCresci"));
            site.Children.Add(slogan);
            links.Children.Add(site);
            links.Children.Add(SocialIcon("resource://TeldeVex.Resources.facebookwhite.svg", "FacebookCommand"));
            links.Children.Add(SocialIcon("resource://TeldeVex.Resources.instagramwhite.svg", "InstagramCommand"));
            footer.Children.Add(links);
            main.Children.Add(footer);

            var waiting = new AnimationView { Style = Resource<Style>("Waiting") };
            Grid.SetRowSpan(waiting, 3);
            waiting.SetBinding(VisualElement.IsVisibleProperty, "IsWaiting");
            waiting.SetBinding(VisualElement.IsEnabledProperty, "IsWaiting");
            main.Children.Add(waiting);

            root.Children.Add(main);
            Content = root;
        }

        private static SvgCachedImage SocialIcon(string source, string commandPath)
        {
            var icon = new SvgCachedImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetValue(IconTintColorEffect.TintColorProperty, Resource<Color>("ColoreTesto"));
            icon.Source = SvgResource(source);
            icon.Behaviors.Add(TapBehavior(commandPath));
            return icon;
        }

        private static ViewTappedButtonBehavior TapBehavior(string commandPath)
        {
            var behavior = new ViewTappedButtonBehavior();
            behavior.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            behavior.SetBinding(ViewTappedButtonBehavior.CommandProperty, commandPath);
            return behavior;
        }

        private static TapGestureRecognizer TapCommand(string commandPath)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static BindingBase Translate(string key)
        {
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static ImageSource SvgResource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        private static T Resource<T>(string key)
        {
            var value = Application.Current.Resources[key];
            // An OnPlatform entry converts implicitly to the current platform's value, and any
            // other entry is cast directly to T.
            return value is OnPlatform<T> perPiattaforma ? perPiattaforma : (T)value;
        }
    }
}

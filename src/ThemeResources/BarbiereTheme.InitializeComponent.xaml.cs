/*
 * Fills this dictionary with one theme's fonts, colors, a price converter and control styles. The
 * Frame style's background follows the app's light or dark theme.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Converters;
using TeldeVex.CustomControls;
using TeldeVex.Helpers;
using Lottie.Forms;
using Syncfusion.XForms.Border;
using System.Reflection;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace TeldeVex.ThemeResources
{
    public partial class BarbiereTheme : ResourceDictionary
    {
        /// <summary>
        /// Keys are added in order because later styles read earlier entries through this[...], for
        /// example "Giallo" before "MainButton".
        /// </summary>
        private void InitializeComponent()
        {
            var titleFontFamily = new OnPlatform<string> { Android = "BebasNeue-Regular.ttf#BebasNeue-Regular", iOS = "BebasNeue-Regular" };
            var bodyFontFamily = new OnPlatform<string> { Android = "Patinio-Neue.ttf#Patinio-Neue", iOS = "PatinioNeue" };
            var helveticaNeue = new OnPlatform<string> { Android = "HelveticaNeueMedium.ttf#HelveticaNeue", iOS = "HelveticaNeueMedium" };
            var helveticaNeueThin = new OnPlatform<string> { Android = "HelveticaNeueThin.ttf#HelveticaNeue", iOS = "HelveticaNeueThin" };

            Add("TitleFontFamily", titleFontFamily);
            Add("BodyFontFamily", bodyFontFamily);
            Add("HelveticaNeue", helveticaNeue);
            Add("HelveticaNeueThin", helveticaNeueThin);
            Add("InterBold", "Inter-Bold");
            Add("InterRegular", "Inter-Regular");

            Add("ColoreBgPagina", Color.FromHex("#051A1F"));
            Add("ColoreStanghetta", Color.FromHex("#3D4246"));
            Add("ColoreBgNavbar", Color.FromHex("#000000"));
            Add("ColoreIcone", Color.FromHex("#FFFFFF"));
            Add("ColoreTesto", Color.FromHex("#FFFFFF"));
            Add("ColoreTestiOro", Color.FromHex("#C19556"));
            Add("ColoreTestoNavbar", Color.FromHex("#C19556"));
            Add("ColoreVM", Color.FromHex("#C19556"));
            Add("ColoreTestoPlaceholder", Color.FromHex("#9F9F9F"));
            Add("ColoreBarraSeparazione", Color.FromHex("#C19556"));
            Add("ColoreBordoFrame", Color.FromHex("#FFFFFF"));
            Add("ColoreTestoFrame", Color.FromHex("#FFFFFF"));
            Add("ColoreBgMarquee", Color.FromHex("#2A3338"));
            Add("ColoreTestoMarquee", Color.FromHex("#C19556"));
            Add("ColoreDrawerUc", Color.FromHex("#2A3338"));
            Add("ColoreTrasparenzaDrawerUc", Color.FromHex("#FFFFFF"));
            Add("ColoreBoxArticolo", Color.FromHex("#FFFFFF"));
            Add("ColoreTestoStrikethrough", Color.FromHex("#FFFFFF"));
            Add("ColoreTestoCalendarioConferma", Color.FromHex("#000000"));
            Add("ColoreIconeConferma", Color.FromHex("#C19556"));
            Add("ColoreTestoConferma", Color.FromHex("#C19556"));
            Add("SfCircularProgressBar", Color.FromHex("#C19556"));
            Add("SfCircularTrackColor", Color.FromHex("#FFFFFF"));
            Add("DayHeaderTextColor", Color.FromHex("#FFFFFF"));
            Add("HeaderTextColor", Color.FromHex("#FFFFFF"));
            Add("CurrentMonthTextColor", Color.FromHex("#3D4246"));
            Add("DayHeaderBackgroundColor", Color.FromHex("#9F9F9F"));
            Add("HeaderBackgroundColor", Color.FromHex("#9F9F9F"));
            Add("CurrentMonthBackgroundColor", Color.FromHex("#F9F9F9"));
            Add("WeekEndBackgroundColor", Color.FromHex("#F9F9F9"));
            Add("WeekEndTextColor", Color.Red);
            Add("TodayTextColor", Color.FromHex("#000000"));
            Add("TodaySelectionTextColor", Color.FromHex("#000000"));
            Add("TodaySelectionBackgroundColor", Color.FromHex("#C19556"));
            Add("SelectedDayTextColor", Color.FromHex("#000000"));
            Add("PreviousMonthBackgroundColor", Color.FromHex("#F9F9F9"));
            Add("Nero", Color.FromHex("#000000"));
            Add("Giallo", Color.FromHex("#C19556"));
            Add("PrimaryColor", Color.FromHex("#C19556"));
            Add("GrigioScuro", Color.FromHex("#051A1F"));
            Add("GrigioMedio", Color.FromHex("#2A3338"));
            Add("GrigioChiaro", Color.FromHex("#3D4246"));
            Add("GrigioChiarissimo", Color.FromHex("#BCBCBC"));
            Add("GrigioBarraRicerca", Color.FromHex("#B4B7B7"));
            Add("FrameBackgroundColor_Dark", Color.White);
            Add("FrameBackgroundColor_Light", Color.White);
            Add("PrimaryColorPink", Color.Pink);
            Add("PantoneChili", Color.FromHex("#9B1B30"));
            Add("PlaceHolderColor", new OnPlatform<string> { Android = "#3D4246", iOS = "#2A3338" });
            Add("DimensioniActivityIndicator", 150d);
            Add("PrezzoConverter", new DecimalToCurrencyConverter());

            Add("Plus", new Style(typeof(SvgCachedImage))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 30, 30) },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 45d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 45d },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End },
                }
            });

            Add("BarraDiRicerca", new Style(typeof(SearchBarWithoutBorders))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = SearchBar.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = SearchBar.CancelButtonColorProperty, Value = Color.FromHex("#9B9D9D") },
                    new Setter { Property = SearchBar.FontFamilyProperty, Value = (string)helveticaNeue },
                    new Setter { Property = SearchBar.PlaceholderProperty, Value = new TranslateExtension { Text = "Cerca" }.ProvideValue(null) },
                    new Setter { Property = SearchBar.PlaceholderColorProperty, Value = Color.FromHex("#9B9D9D") },
                    new Setter { Property = SearchBar.TextColorProperty, Value = Color.FromHex("#232b2b") },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = this["GrigioBarraRicerca"] },
                }
            });

            Add("Sfumatura", new Style(typeof(SvgCachedImage))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, -50, 0, 0) },
                    new Setter { Property = CachedImage.AspectProperty, Value = Aspect.AspectFill },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.7 },
                    new Setter { Property = CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources.sfumatura.svg") },
                }
            });

            Add("Titolo", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 25, 0, 25) },
                    new Setter { Property = Label.FontFamilyProperty, Value = (string)titleFontFamily },
                    new Setter { Property = Label.FontSizeProperty, Value = 35d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#FFFFFF") },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.PaddingProperty, Value = new Thickness(5) },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black },
                }
            });

            Add("Back", new Style(typeof(SvgCachedImage))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d },
                    new Setter { Property = CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources.back.svg") },
                }
            });

            Add("MainButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = (string)helveticaNeue },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 10, 0) },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = this["Giallo"] },
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(25) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Button)) },
                }
            });

            Add("BottoneSecondario", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = (string)helveticaNeue },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 10, 0) },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.65 },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = this["GrigioMedio"] },
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(25) },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                    new Setter { Property = Button.BorderWidthProperty, Value = 1d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Button.BorderColorProperty, Value = this["Giallo"] },
                }
            });

            Add("BottoneCancella", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10, 10, 10, 10) },
                    new Setter { Property = Button.FontFamilyProperty, Value = (string)helveticaNeue },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.65 },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Red },
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(25) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Button)) },
                }
            });

            var frameAroundEntry = new Style(typeof(Frame));
            var frameBackgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
            var frameBackgroundProvider = new XamlServiceProvider();
            frameBackgroundProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { frameBackgroundSetter, frameAroundEntry, this }, typeof(Setter).GetRuntimeProperty("Value"), new NameScope()));
            frameBackgroundSetter.Value = ((IMarkupExtension<BindingBase>)new AppThemeBindingExtension
            {
                Dark = this["FrameBackgroundColor_Dark"],
                Light = this["FrameBackgroundColor_Light"]
            }).ProvideValue(frameBackgroundProvider);
            frameAroundEntry.Setters.Add(frameBackgroundSetter);
            frameAroundEntry.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
            frameAroundEntry.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(5, 0, 5, 0) });
            frameAroundEntry.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 43d });
            frameAroundEntry.Setters.Add(new Setter { Property = Layout.IsClippedToBoundsProperty, Value = true });
            frameAroundEntry.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            Add("FrameAroundEntry", frameAroundEntry);

            Add("StileBorderEntry", new Style(typeof(SfBorder))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d },
                    new Setter { Property = SfBorder.BorderColorProperty, Value = this["ColoreBordoFrame"] },
                    new Setter { Property = SfBorder.BorderWidthProperty, Value = 0.5 },
                }
            });

            Add("StileEntry", new Style(typeof(EntryWithoutBorders))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Entry.FontFamilyProperty, Value = "HelveticaNeue" },
                    new Setter { Property = Entry.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(EntryWithoutBorders)) },
                    new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Next },
                    new Setter { Property = Entry.TextColorProperty, Value = this["ColoreTesto"] },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(5, 0, 5, 0) },
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = this["ColoreTestoPlaceholder"] },
                }
            });

            Add("FrameProssimaPrenotazione", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 15f },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(5) },
                    new Setter { Property = Layout.IsClippedToBoundsProperty, Value = true },
                    new Setter { Property = Frame.HasShadowProperty, Value = true },
                }
            });

            Add("StandarLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Label.FontFamilyProperty, Value = (string)helveticaNeue },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = Label.TextColorProperty, Value = this["Giallo"] },
                }
            });

            Add("Standar text", this["StandarLabel"]);
            Add("Standard text", this["StandarLabel"]);
            Add("CercaStore", new Style(typeof(Label)));

            Add("Waiting", new Style(typeof(AnimationView))
            {
                Setters =
                {
                    new Setter { Property = AnimationView.AnimationProperty, Value = "waiting-forbici.json" },
                    new Setter { Property = AnimationView.AutoPlayProperty, Value = true },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 250d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 250d },
                    new Setter { Property = AnimationView.RepeatModeProperty, Value = RepeatMode.Infinite },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                }
            });
        }
    }
}

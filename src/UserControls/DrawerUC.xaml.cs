/*
 * Slides a drawer view into place and back out, driven by the two-way IsSlideOpen property.
 * DefaultHeight parks the drawer, hidden, at a vertical offset. ItemTemplate appends a
 * caller-supplied StackLayout to the drawer's content. Tapping CloseStack sets IsSlideOpen to
 * false and clears the view model's page opacity flag.
 */
using System;
using Prism.Mvvm;
using Prism.Commands;
using Xamarin.Forms;
using TeldeVex.ViewModels;
using Application = Xamarin.Forms.Application;

namespace TeldeVex.UserControls
{
    public partial class DrawerUC : ContentView
    {

        /// <summary>
        /// Each read builds a new command; the constructor reads it once, for the close gesture.
        /// </summary>
        public DelegateCommand CloseTappedCommand => new DelegateCommand(OnCloseMenu);

        public DrawerUC()
        {
            InitializeComponent();
            var closeMenuTappedGesture = new TapGestureRecognizer
            {
                Command = CloseTappedCommand
            };
            CloseStack.GestureRecognizers.Add(closeMenuTappedGesture);

        }

        /// <summary>
        /// Changes run SlideOpenClose; two-way mode lets a close from inside the drawer flow back
        /// to the bound source.
        /// </summary>
        public static readonly BindableProperty IsSlideOpenProperty =
            BindableProperty.Create(nameof(IsSlideOpen), typeof(bool), typeof(DrawerUC), false, BindingMode.TwoWay,
                propertyChanged: SlideOpenClose);

        public bool IsSlideOpen
        {
            get => (bool)GetValue(IsSlideOpenProperty);
            set => SetValue(IsSlideOpenProperty, value);
        }
        async static void SlideOpenClose(BindableObject bindable, object oldValue, object newValue)
        {
            // Opening shows the view before animating so the slide can be seen; closing animates
            // first, moving the drawer down by the main page's height, and hides it only after
            // that.
            if ((bool)newValue)
            {
                (bindable as DrawerUC).IsVisible = true;
                await (bindable as DrawerUC).TranslateTo(0, 0, easing: Easing.SinInOut);
            }
            else
            {
                await (bindable as DrawerUC).TranslateTo(0, Application.Current.MainPage.Height, easing: Easing.SinInOut);
                (bindable as DrawerUC).IsVisible = false;
            }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(StackLayout), typeof(DrawerUC), null, BindingMode.TwoWay, propertyChanged: StackLayoutAdded);

        public StackLayout ItemTemplate
        {
            get => (StackLayout)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        static void StackLayoutAdded(BindableObject bindable, object oldValue, object newValue)
        {
            // A null or non-StackLayout value adds nothing.
            if (newValue is StackLayout stackLayout)
            {
                (bindable as DrawerUC).ParentStackLayout.Children.Add(stackLayout);
            }
        }

        public static readonly BindableProperty DefaultHeightProperty = BindableProperty.Create(nameof(DefaultHeight), typeof(double), typeof(DrawerUC), 0.0, BindingMode.TwoWay, propertyChanged: DefaultHeightChanged);

        public double DefaultHeight
        {
            get => (double)GetValue(DefaultHeightProperty);
            set => SetValue(DefaultHeightProperty, value);
        }

        /// <summary>
        /// For example, DefaultHeight 400 leaves the drawer hidden 400 units below its resting
        /// place until IsSlideOpen becomes true and slides it to 0.
        /// </summary>
        static void DefaultHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DrawerUC).IsVisible = false;
            (bindable as DrawerUC).TranslationY = (double)newValue;
        }

        void OnCloseMenu()
        {
            // Closing also clears the page opacity flag on the BindingContext, which is cast to
            // MainPageViewModel.
            IsSlideOpen = false;
            (BindingContext as MainPageViewModel).OpacityMainPageForDrawerIsActive = false;
        }

    }
}

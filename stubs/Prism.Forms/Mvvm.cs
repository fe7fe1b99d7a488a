// Stand-in for Prism.Forms (Prism.Mvvm): BindableBase and the view model locator, written from the app's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation.Xaml")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism.Mvvm
{
    /// <summary>
    /// Raises change notifications for view models and binds views to their view models; unlike
    /// Prism, SetProperty with onChanged calls it after PropertyChanged rather than before.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
                return false;
            onChanged?.Invoke();
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    /// <summary>Finds TeldeVex.ViewModels.XViewModel for the view TeldeVex.Views.X and makes it the view's BindingContext.</summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool)newValue && bindable is Element view)
                        Autowire(view);
                });

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        internal static Type ViewModelTypeFor(Type viewType)
        {
            if (PrismApplicationBase.ViewModelPerVista.TryGetValue(viewType, out var registrato) && registrato != null)
                return registrato;
            // For App.Views.LoginView this tries App.ViewModels.LoginViewViewModel, then
            // App.ViewModels.LoginView, where Prism's convention gives
            // App.ViewModels.LoginViewModel.
            var nome = viewType.FullName.Replace(".Views.", ".ViewModels.");
            return viewType.Assembly.GetType(nome + "ViewModel") ?? (nome == viewType.FullName ? null : viewType.Assembly.GetType(nome));
        }

        static void Autowire(Element view)
        {
            var tipo = ViewModelTypeFor(view.GetType());
            if (tipo == null)
                return;
            view.BindingContext = PrismApplicationBase.Crea(tipo, view);
        }
    }
}

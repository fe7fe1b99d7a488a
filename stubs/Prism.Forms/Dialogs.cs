// Stand-in for Prism.Forms (Prism.Services.Dialogs): a dialog is its registered view shown in a modal page,
// its IDialogAware view model closes it with RequestClose and the caller's callback gets the result.
using System;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    /// <summary>
    /// Puts the dialog's view into a transparent page pushed on the modal stack, where Prism lays
    /// it over the current page instead; RequestClose pops that page unless CanCloseDialog refuses.
    /// </summary>
    public interface IDialogParameters : INavigationParameters
    {
    }

    public class DialogParameters : NavigationParameters, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        Exception Exception { get; }
    }

    class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; set; }
        public Exception Exception { get; set; }
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public class DialogService : IDialogService
    {
        public async void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                var vista = PrismApplicationBase.CreaVista(name);
                var pagina = new ContentPage { Content = (View)vista, BackgroundColor = Color.Transparent };
                var aware = vista.BindingContext as IDialogAware;
                Action<IDialogParameters> chiudi = null;
                chiudi = async risultato =>
                {
                    if (aware != null && !aware.CanCloseDialog())
                        return;
                    aware.RequestClose -= chiudi;
                    var host = Application.Current.MainPage.Navigation;
                    if (host.ModalStack.Contains(pagina))
                        await host.PopModalAsync();
                    aware?.OnDialogClosed();
                    callback?.Invoke(new DialogResult { Parameters = risultato ?? new DialogParameters() });
                };
                if (aware != null)
                    aware.RequestClose += chiudi;
                await Application.Current.MainPage.Navigation.PushModalAsync(pagina);
                aware?.OnDialogOpened(parameters ?? new DialogParameters());
            }
            catch (Exception e)
            {
                callback?.Invoke(new DialogResult { Exception = e, Parameters = new DialogParameters() });
            }
        }
    }
}

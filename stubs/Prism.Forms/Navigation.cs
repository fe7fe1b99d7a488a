// Stand-in for Prism.Forms (Prism.Navigation): navigation by registered page name, written from the app's callers.
// Navigation creates real Xamarin.Forms pages and pushes them; view models get IInitializeAsync/INavigationAware calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation
{
    /// <summary>
    /// Turns a path of registered page names with optional query strings into created, initialized
    /// and pushed pages, and walks back through the navigation and modal stacks, telling pages and
    /// view models; this mode enum lacks Prism's Forward and Refresh, and no IConfirmNavigation
    /// check can stop a navigation.
    /// </summary>
    public enum NavigationMode
    {
        Back,
        New
    }

    /// <summary>
    /// Prism's parameter interface also offers Keys and GetValues, which this one lacks.
    /// </summary>
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        object this[string key] { get; }
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> _valori = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        public NavigationParameters(string query)
        {
            foreach (var coppia in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parti = coppia.Split('=');
                Add(Uri.UnescapeDataString(parti[0]), parti.Length > 1 ? Uri.UnescapeDataString(parti[1]) : "");
            }
        }

        public void Add(string key, object value) => _valori.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _valori.Any(v => v.Key == key);

        public int Count => _valori.Count;

        public object this[string key] => _valori.FirstOrDefault(v => v.Key == key).Value;

        public T GetValue<T>(string key)
        {
            TryGetValue(key, out T valore);
            return valore;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!ContainsKey(key))
                return false;
            var valore = this[key];
            if (valore == null || valore is T)
            {
                value = (T)valore;
                return true;
            }
            var tipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            value = tipo.IsEnum ? (T)Enum.Parse(tipo, valore.ToString()) : (T)Convert.ChangeType(valore, tipo, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _valori.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> GoBackToRootAsync();
    }

    /// <summary>The navigation service of one view: it navigates from the page that holds that view.</summary>
    public class PageNavigationService : INavigationService
    {
        readonly Element _vista;

        public PageNavigationService(Element vista)
        {
            _vista = vista;
        }

        /// <summary>Where the app sends what a failed navigation threw (Prism returns it in the result).</summary>
        public static Action<Exception> Errore = e => Console.Error.WriteLine("Navigation failed: " + e);

        Page Pagina
        {
            get
            {
                Element e = _vista;
                while (e != null && !(e is Page))
                    e = e.Parent;
                return (Page)e ?? PaginaInCima(Application.Current?.MainPage);
            }
        }

        /// <summary>The page the user sees: the last modal page, else the current page of the navigation stack.</summary>
        public static Page PaginaInCima(Page radice)
        {
            if (radice == null)
                return null;
            // The modal stack is the application's: every page's Navigation.ModalStack is the same list.
            return PaginaVisibile(radice.Navigation.ModalStack.Count > 0 ? radice.Navigation.ModalStack.Last() : radice);
        }

        static Page PaginaVisibile(Page pagina)
        {
            if (pagina is NavigationPage np)
                return np.CurrentPage == null ? np : PaginaVisibile(np.CurrentPage);
            if (pagina is TabbedPage tp && tp.CurrentPage != null)
                return tp.CurrentPage;
            return pagina;
        }

        static Page Contenuto(Page p) => p is NavigationPage np ? Contenuto(np.CurrentPage) : p;

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var assoluta = name.StartsWith("/") || Application.Current.MainPage == null;
                var segmenti = name.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var precedente = assoluta ? PaginaInCima(Application.Current.MainPage) : Contenuto(Pagina);
                var nuove = new List<Page>();
                Page radice = null;
                NavigationPage contenitore = null;
                foreach (var segmento in segmenti)
                {
                    var parti = segmento.Split('?');
                    var parametriSegmento = new NavigationParameters(parti.Length > 1 ? parti[1] : null);
                    foreach (var p in parameters)
                        parametriSegmento.Add(p.Key, p.Value);
                    var pagina = PrismApplicationBase.CreaPagina(parti[0]);
                    nuove.Add(pagina);
                    if (!(pagina is NavigationPage))
                        await Inizializza(pagina, parametriSegmento);
                    if (radice == null && assoluta)
                        Application.Current.MainPage = radice = pagina;
                    if (contenitore != null)
                        await contenitore.PushAsync(pagina, false);
                    else if (!assoluta || nuove.Count > 1)
                    {
                        var partenza = nuove.Count > 1 ? null : Pagina;
                        if (partenza?.Parent is NavigationPage np && !(pagina is NavigationPage))
                            await np.PushAsync(pagina);
                        else
                            await (partenza ?? Application.Current.MainPage).Navigation.PushModalAsync(pagina);
                    }
                    contenitore = pagina as NavigationPage ?? contenitore;
                    if (!(pagina is NavigationPage))
                        pagina.SetValue(ParametriProperty, parametriSegmento);
                }
                if (precedente?.BindingContext is INavigatedAware uscita)
                    uscita.OnNavigatedFrom(parameters);
                foreach (var pagina in nuove.Where(p => !(p is NavigationPage)))
                    Avvisa(pagina, (INavigationParameters)pagina.GetValue(ParametriProperty));
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Errore(e);
                return new NavigationResult { Exception = e };
            }
        }

        static readonly BindableProperty ParametriProperty = BindableProperty.CreateAttached("Parametri", typeof(INavigationParameters), typeof(PageNavigationService), null);

        /// <summary>The new page and its view model are initialized before the page is shown.</summary>
        static async Task Inizializza(Page pagina, INavigationParameters parametri)
        {
            foreach (var destinatario in new object[] { pagina, pagina.BindingContext }.Distinct())
            {
                if (destinatario is IInitialize i)
                    i.Initialize(parametri);
                if (destinatario is IInitializeAsync ia)
                    await ia.InitializeAsync(parametri);
            }
        }

        static void Avvisa(Page pagina, INavigationParameters parametri)
        {
            foreach (var destinatario in new object[] { pagina, pagina.BindingContext }.Distinct())
                (destinatario as INavigatedAware)?.OnNavigatedTo(parametri);
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        /// <summary>
        /// Prism also destroys a popped page and its view model when they implement IDestructible;
        /// nothing here destroys pages.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var pagina = Contenuto(Pagina);
                if (pagina.Parent is TabbedPage schede)
                    pagina = schede;
                if (pagina.Parent is NavigationPage np && np.Navigation.NavigationStack.Count > 1)
                    await np.PopAsync();
                else
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                (pagina.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
                Avvisa(PaginaInCima(Application.Current.MainPage), parameters);
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Errore(e);
                return new NavigationResult { Exception = e };
            }
        }

        /// <summary>
        /// Prism also sends OnNavigatedFrom to each page it pops; here only the page left on top is
        /// told, through OnNavigatedTo.
        /// </summary>
        public async Task<INavigationResult> GoBackToRootAsync()
        {
            try
            {
                var pagina = Contenuto(Pagina);
                await pagina.Navigation.PopToRootAsync();
                Avvisa(PaginaInCima(Application.Current.MainPage), new NavigationParameters());
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Errore(e);
                return new NavigationResult { Exception = e };
            }
        }
    }
}

namespace Prism.Navigation.Xaml
{
    /// <summary>XAML command that goes back from the page that holds it.</summary>
    public class GoBackExtension : IMarkupExtension<System.Windows.Input.ICommand>
    {
        /// <summary>
        /// Prism's extension is itself the command, with settings such as Animated and
        /// UseModalNavigation; this plain Command ignores its parameter and whatever the navigation
        /// returns.
        /// </summary>
        public System.Windows.Input.ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            var vista = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return new Command(() => new PageNavigationService(vista).GoBackAsync());
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>XAML command that navigates to the page named by Name.</summary>
    [ContentProperty(nameof(Name))]
    public class NavigateToExtension : IMarkupExtension<System.Windows.Input.ICommand>
    {
        public string Name { get; set; }

        /// <summary>
        /// Prism hands a CommandParameter to the new page as navigation parameters; here the
        /// parameter is ignored and the page gets none.
        /// </summary>
        public System.Windows.Input.ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            var vista = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return new Command(() => new PageNavigationService(vista).NavigateAsync(Name));
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

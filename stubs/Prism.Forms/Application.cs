// Stand-in for Prism.Forms (Prism, Prism.Ioc): the application base with its registry of pages and dialogs,
// written from the app's callers. Services are handed to view model constructors by type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism.Ioc
{
    /// <summary>
    /// Keeps pages, dialogs and service instances in static tables that each new application
    /// empties; unlike Prism, no container resolves other types, so constructors get only
    /// RegisterInstance values, the dialog service and a navigation service.
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page;
        IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page;
        IContainerRegistry RegisterDialog<TView>(string name = null) where TView : View;
        IContainerRegistry RegisterDialog<TView, TViewModel>(string name = null) where TView : View;
        IContainerRegistry RegisterInstance<T>(T instance);
    }
}

namespace Prism
{
    public abstract class PrismApplicationBase : Application, IContainerRegistry
    {
        internal static readonly Dictionary<string, Type> Viste = new Dictionary<string, Type>();
        internal static readonly Dictionary<Type, Type> ViewModelPerVista = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> Servizi = new Dictionary<Type, object>();

        protected INavigationService NavigationService { get; }

        protected PrismApplicationBase()
        {
            Viste.Clear();
            ViewModelPerVista.Clear();
            Servizi.Clear();
            Servizi[typeof(IDialogService)] = new DialogService();
            RegisterForNavigation<NavigationPage>();
            NavigationService = new PageNavigationService(null);
            RegisterTypes(this);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        internal static Element CreaVista(string nome)
        {
            if (!Viste.TryGetValue(nome, out var tipo))
                throw new KeyNotFoundException("No page or dialog registered with the name " + nome);
            var vista = (Element)Crea(tipo, null);
            if (vista.BindingContext == null && ViewModelPerVista.TryGetValue(tipo, out var vm) && vm != null)
                vista.BindingContext = Crea(vm, vista);
            return vista;
        }

        internal static Page CreaPagina(string nome) => (Page)CreaVista(nome);

        /// <summary>Builds a type with the constructor that has the most parameters, handing in the registered services.</summary>
        internal static object Crea(Type tipo, Element vista)
        {
            // A constructor qualifies only if every parameter is registered or is
            // INavigationService, and among those the one with most parameters wins.
            var costruttore = tipo.GetTypeInfo().DeclaredConstructors.Where(c => c.IsPublic && !c.IsStatic)
                .Where(c => c.GetParameters().All(p => p.ParameterType == typeof(INavigationService) || Servizi.ContainsKey(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException("No constructor of " + tipo + " takes only registered services");
            var argomenti = costruttore.GetParameters().Select(p =>
                p.ParameterType == typeof(INavigationService) ? new PageNavigationService(vista) : Servizi[p.ParameterType]).ToArray();
            return costruttore.Invoke(argomenti);
        }

        public IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page => Registra(typeof(TView), null, name);

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page => Registra(typeof(TView), typeof(TViewModel), name);

        public IContainerRegistry RegisterDialog<TView>(string name = null) where TView : View => Registra(typeof(TView), null, name);

        public IContainerRegistry RegisterDialog<TView, TViewModel>(string name = null) where TView : View => Registra(typeof(TView), typeof(TViewModel), name);

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            Servizi[typeof(T)] = instance;
            return this;
        }

        IContainerRegistry Registra(Type vista, Type viewModel, string nome)
        {
            Viste[nome ?? vista.Name] = vista;
            ViewModelPerVista[vista] = viewModel;
            return this;
        }
    }

    public abstract class PrismApplication : PrismApplicationBase
    {
    }
}

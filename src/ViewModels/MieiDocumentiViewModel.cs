/*
 * Lets the customer browse a flat list of files from the backend as if it were a folder tree.
 * InitializeAsync fetches the list once into _file; MostraCartella then derives the entries of the
 * current folder by path prefix, creating folder entries from the first path segment below it.
 * _cartella is the shared state: ApriElemento goes down into a folder by appending its name,
 * GoBackInList goes up by cutting the last segment, and an entry with a Url is opened by the
 * device instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The customer's files, named by their path ("Fatture/2026/F-0001.pdf"), shown one folder at a time.
    /// </summary>
    public class MieiDocumentiViewModel : BindableBase, IInitializeAsync
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        /// <summary>
        /// Every file the backend returned, named by full path; it is only assigned in
        /// InitializeAsync, so moving between folders needs no further call.
        /// </summary>
        private List<ElementoBlob> _file = new List<ElementoBlob>();
        // The folder shown: "" for the top, else its path without the final "/".
        private string _cartella = "";
        private ObservableCollection<ElementoBlob> _listaElementiDaVisualizzare = new ObservableCollection<ElementoBlob>();
        private string _currentFolderToDisplay;
        private bool _isVisibleBack;
        private bool _isVisibleBackHome;
        private bool _isVisibleList;
        private bool _isWaiting;

        public MieiDocumentiViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            // Drops the last path segment: "Fatture/2026" goes back to "Fatture", and "Fatture",
            // having no "/", goes back to the top.
            GoBackInList = new DelegateCommand(() => MostraCartella(_cartella.Contains("/") ? _cartella.Substring(0, _cartella.LastIndexOf('/')) : ""));
            SelectItemCommand = new DelegateCommand<ElementoBlob>(ApriElemento);
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand GoBackInList { get; }
        public DelegateCommand<ElementoBlob> SelectItemCommand { get; }

        public ObservableCollection<ElementoBlob> ListaElementiDaVisualizzare
        {
            get { return _listaElementiDaVisualizzare; }
            set { SetProperty(ref _listaElementiDaVisualizzare, value); }
        }

        public string CurrentFolderToDisplay
        {
            get { return _currentFolderToDisplay; }
            set { SetProperty(ref _currentFolderToDisplay, value); }
        }

        public bool IsVisibleBack
        {
            get { return _isVisibleBack; }
            set { SetProperty(ref _isVisibleBack, value); }
        }

        public bool IsVisibleBackHome
        {
            get { return _isVisibleBackHome; }
            set { SetProperty(ref _isVisibleBackHome, value); }
        }

        public bool IsVisibleList
        {
            get { return _isVisibleList; }
            set { SetProperty(ref _isVisibleList, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaFileCliente", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_barbiere", App.ID_Barbiere }
            });
            IsWaiting = false;
            // A null reply or the backend's error text leaves _file empty, so the top folder shows
            // with no entries.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                _file = JsonConvert.DeserializeObject<List<ElementoBlob>>(risposta);
            }
            MostraCartella("");
            // The list turns visible only after the first folder has been built.
            IsVisibleList = true;
        }

        private void ApriElemento(ElementoBlob elemento)
        {
            // Folder entries made by MostraCartella have no Url, which is how a tap on a folder is
            // told apart from a tap on a file.
            if (elemento.Url == null)
            {
                // At the top the folder name is the whole path; deeper it is joined with "/", so
                // "Fatture" then "2026" gives "Fatture/2026".
                MostraCartella(_cartella == "" ? elemento.Nome : _cartella + "/" + elemento.Nome);
            }
            else
            {
                Device.OpenUri(new Uri(elemento.Url));
            }
        }

        /// <summary>
        /// Shows the folder's subfolders, then its files.
        /// </summary>
        private void MostraCartella(string cartella)
        {
            _cartella = cartella;
            // The prefix ends with "/" so that folder "Fatture" does not also match a sibling such
            // as "Fatture2/x"; at the top it is empty and every file matches.
            string prefisso = cartella == "" ? "" : cartella + "/";
            // Resto is the path below the current folder: inside "Fatture",
            // "Fatture/2026/F-0001.pdf" gives "2026/F-0001.pdf".
            var contenuto = _file.Where(f => f.Nome.StartsWith(prefisso)).Select(f => new { Resto = f.Nome.Substring(prefisso.Length), f.Url }).ToList();
            // A Resto that still holds "/" lies in a subfolder named by its first segment, and
            // Distinct keeps one entry for it however many files it holds.
            var cartelle = contenuto.Where(c => c.Resto.Contains("/")).Select(c => c.Resto.Substring(0, c.Resto.IndexOf('/'))).Distinct()
                .Select(nome => new ElementoBlob { Nome = nome, ImageFolder = "resource://TeldeVex.Resources.folder.svg" });
            // A Resto with no "/" left is a file directly in this folder and keeps its Url.
            var file = contenuto.Where(c => !c.Resto.Contains("/"))
                .Select(c => new ElementoBlob { Nome = c.Resto, Url = c.Url, ImageFolder = "resource://TeldeVex.Resources.file.svg" });
            ListaElementiDaVisualizzare = new ObservableCollection<ElementoBlob>(cartelle.Concat(file));
            // The shown path has a leading "/", so the top folder shows as "/" alone.
            CurrentFolderToDisplay = "/" + cartella;
            // Exactly one back control is visible: the in-list one inside a folder, the page's own
            // at the top.
            IsVisibleBack = cartella != "";
            IsVisibleBackHome = cartella == "";
        }
    }
}

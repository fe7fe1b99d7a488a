// Stand-in for the phone platform's part of Xamarin.Forms (what Forms.Init does on a phone): device info, platform services
// (timers, main-thread calls, runtime platform), the system resources, and the answers to DisplayAlert,
// DisplayActionSheet and DisplayPromptAsync, given by a replaceable responder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    public static class Piattaforma
    {
        /// <summary>Answers an alert: true for the accept button, false for cancel. Default: the cancel button, or the only one.</summary>
        public static Func<AlertArguments, bool> RispostaAlert = a => a.Cancel == null;

        /// <summary>Answers an action sheet with the text of a button. Default: the cancel button.</summary>
        public static Func<ActionSheetArguments, string> RispostaScelta = a => a.Cancel;

        /// <summary>Answers a prompt with the typed text, null for cancel. Default: cancel.</summary>
        public static Func<PromptArguments, string> RispostaPrompt = a => null;

        /// <summary>Receives a line for each alert, action sheet and prompt shown.</summary>
        public static Action<string> Mostrato = _ => { };

        static readonly object Sottoscrittore = new object();
        static bool _avviata;

        public static void Avvia(string runtimePlatform = "Android")
        {
            Device.PlatformServices = new Servizi(runtimePlatform);
            Device.Info = new InfoDispositivo();
            DependencyService.Register<RisorseDiSistema>();
            if (_avviata)
                return;
            _avviata = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(Sottoscrittore, Page.AlertSignalName, (p, a) =>
            {
                Mostrato($"Alert: {a.Title} | {a.Message} [{a.Accept}/{a.Cancel}]");
                a.SetResult(RispostaAlert(a));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Sottoscrittore, Page.ActionSheetSignalName, (p, a) =>
            {
                Mostrato($"ActionSheet: {a.Title} [{string.Join("/", a.Buttons ?? new string[0])}]");
                a.SetResult(RispostaScelta(a));
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(Sottoscrittore, Page.PromptSignalName, (p, a) =>
            {
                Mostrato($"Prompt: {a.Title} | {a.Message}");
                a.SetResult(RispostaPrompt(a));
            });
        }

        /// <summary>
        /// Shows the app as the phone's renderers do: every page and view of it, now and as it is added or set as the main
        /// or a modal page, is given its platform, which lets its alerts, sheets and prompts through; the page on screen gets
        /// Appearing, and the one it replaces Disappearing, each time the main page, a modal page or a container's current
        /// page changes.
        /// </summary>
        public static void Collega(Application app)
        {
            var mostrate = new List<Page>();
            void Mostra()
            {
                lock (mostrate)
                {
                    var modali = app.MainPage?.Navigation.ModalStack;
                    var catena = new List<Page>();
                    for (var pagina = modali?.Count > 0 ? modali[modali.Count - 1] : app.MainPage; pagina != null; pagina = (pagina as IPageContainer<Page>)?.CurrentPage)
                        catena.Add(pagina);
                    var uscite = mostrate.Where(p => !catena.Contains(p)).Reverse().ToList();
                    mostrate.Clear();
                    mostrate.AddRange(catena);
                    foreach (var pagina in uscite)
                        pagina.SendDisappearing();
                    foreach (var pagina in catena)
                        pagina.SendAppearing();
                }
            }
            void Abilita(Element elemento)
            {
                foreach (var vista in new[] { elemento }.Concat(elemento.Descendants()).OfType<VisualElement>().Where(v => !v.IsPlatformEnabled))
                {
                    vista.IsPlatformEnabled = true;
                    if (vista is IPageContainer<Page>)
                        vista.PropertyChanged += (s, e) => { if (e.PropertyName == "CurrentPage") Mostra(); };
                }
            }
            app.DescendantAdded += (s, e) => Abilita(e.Element);
            app.ModalPushed += (s, e) => { Abilita(e.Modal); Mostra(); };
            app.ModalPopped += (s, e) => Mostra();
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Abilita(app.MainPage);
                    Mostra();
                }
            };
            Abilita(app);
            Mostra();
        }

        class InfoDispositivo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class RisorseDiSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class Servizi : IPlatformServices
        {
            public Servizi(string runtimePlatform)
            {
                RuntimePlatform = runtimePlatform;
            }

            public string RuntimePlatform { get; }

            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new TickerFermo();

            // A phone loads every assembly the app ships at start, and XAML looks its xmlns up among them once:
            // here they are loaded on first use, so the ones the loaded assemblies reference are loaded too.
            public Assembly[] GetAssemblies()
            {
                var assembly = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                for (int i = 0; i < assembly.Count; i++)
                {
                    foreach (var nome in assembly[i].GetReferencedAssemblies())
                    {
                        if (assembly.Exists(a => a.GetName().Name == nome.Name))
                            continue;
                        try
                        {
                            assembly.Add(Assembly.Load(nome));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return assembly.ToArray();
            }

            public string GetHash(string input) => Hash(input);

            string IPlatformServices.GetMD5Hash(string input) => Hash(input);

            static string Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 14;
                    case NamedSize.Large: return 18;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => new ArchivioUtente();

            public void OpenUriAction(Uri uri) => Mostrato("OpenUri: " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }, null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));
        }

        /// <summary>The app's own storage, a folder under the machine's temp folder.</summary>
        class ArchivioUtente : IIsolatedStorageFile
        {
            static readonly string Radice = Path.Combine(Path.GetTempPath(), "TeldeVex-" + System.Diagnostics.Process.GetCurrentProcess().Id);

            static string Percorso(string path) => Path.Combine(Radice, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Percorso(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Percorso(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Percorso(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Percorso(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Percorso(path)));
                return Task.FromResult<Stream>(new FileStream(Percorso(path), mode, access, share));
            }
        }

        /// <summary>No display refreshes here: animations jump to their end.</summary>
        class TickerFermo : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}

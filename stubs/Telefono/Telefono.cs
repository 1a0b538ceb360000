// Stand-in for the phone that runs the app, since no Xamarin.Forms platform runs here. It does
// the platform's part and no more: Device.PlatformServices as Android, the system resources,
// the main-thread loop, the display, `new App()` started and Appearing sent to each page shown.
// The settled screen is given as text, with what can be tapped or typed into numbered.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Toast;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorvaBex.Dispositivo
{
    /// <summary>
    /// Runs the app on the calling thread through one queue: posted callbacks,
    /// BeginInvokeOnMainThread, timers and ticker frames all go into cola, and EsperaQueSeAsiente
    /// runs them until no async void operation is pending, throwing if 60 s pass with work pending
    /// and nothing queued. It then lays the main page out at the display size divided by its
    /// density, so 1080 by 1920 at density 3 gives 360 by 640. Pantalla refills numerados, so Pulsa
    /// and Escribe take the numbers from its last call.
    /// </summary>
    public class Telefono : SynchronizationContext, IPlatformServices
    {
        #region VARIABLES_PRIVADAS
        // Longest wait for the app's pending work (a request to a server) before giving up.
        static readonly TimeSpan EsperaMaxima = TimeSpan.FromSeconds(60);

        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        readonly Thread hiloPrincipal = Thread.CurrentThread;
        readonly List<Element> numerados = new List<Element>();
        int operacionesPendientes;
        #endregion

        #region PROPIEDADES_PUBLICAS
        public App App { get; }
        public List<string> Toasts { get; } = new List<string>();
        public List<Uri> DireccionesAbiertas { get; } = new List<Uri>();

        public int Numerados
        {
            get { return numerados.Count; }
        }

        public Page PaginaActual
        {
            get { return ((NavigationPage)App.MainPage).CurrentPage; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public bool IsInvokeRequired
        {
            get { return Thread.CurrentThread != hiloPrincipal; }
        }

        /// <summary>
        /// Always Light here, where a device reports the system's light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }
        #endregion

        /// <summary>
        /// Starts the app on the calling thread, which becomes the main thread. DORVABEX_DISPOSITIVO=tablet
        /// makes a tablet, DORVABEX_ORIENTACION=horizontal turns the display.
        /// </summary>
        public Telefono()
        {
            SetSynchronizationContext(this);
            Device.PlatformServices = this;
            Device.SetIdiom(Environment.GetEnvironmentVariable("DORVABEX_DISPOSITIVO") == "tablet" ? TargetIdiom.Tablet : TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            DeviceDisplay.MainDisplayInfo = Environment.GetEnvironmentVariable("DORVABEX_ORIENTACION") == "horizontal"
                ? new DisplayInfo(1920, 1080, 3, DisplayOrientation.Landscape)
                : new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait);
            ToastPopUp.MensajeMostrado += MuestraToast;

            App = new App();
            NavigationPage navegacion = (NavigationPage)App.MainPage;
            navegacion.Pushed += (sender, e) =>
            {
                IReadOnlyList<Page> pila = navegacion.Navigation.NavigationStack;
                pila[pila.Count - 2].SendDisappearing();
                e.Page.SendAppearing();
            };
            navegacion.Popped += (sender, e) =>
            {
                e.Page.SendDisappearing();
                navegacion.CurrentPage.SendAppearing();
            };
            App.SendStart();
            navegacion.SendAppearing();
            EsperaQueSeAsiente();
        }

        #region METODOS_PUBLICOS
        public void Pulsa(int numero)
        {
            Element elemento = numerados[numero - 1];
            Ejecuta(() =>
            {
                if (elemento is Button boton)
                {
                    ((IButtonController)boton).SendClicked();
                }
                else if (!(elemento is InputView))
                {
                    ((View)elemento).GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)elemento);
                }
            });
        }

        public void Escribe(int numero, string texto)
        {
            if (numerados[numero - 1] is InputView entrada)
            {
                Ejecuta(() => entrada.Text = texto);
            }
        }

        /// <summary>
        /// The current page as text: visible labels, buttons, entries, images and list rows; what
        /// can be tapped or typed into is numbered, and those numbers are the ones Pulsa and Escribe take.
        /// </summary>
        public string Pantalla()
        {
            numerados.Clear();
            List<string> lineas = new List<string> { "== " + PaginaActual.GetType().Name + " ==" };
            Describe(PaginaActual, lineas, string.Empty);
            return string.Join(Environment.NewLine, lineas);
        }
        #endregion

        #region SINCRONIZACION
        public override void Post(SendOrPostCallback d, object state)
        {
            cola.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsInvokeRequired)
            {
                using (ManualResetEventSlim hecho = new ManualResetEventSlim())
                {
                    cola.Add(() => { d(state); hecho.Set(); });
                    hecho.Wait();
                }
            }
            else
            {
                d(state);
            }
        }

        // Each async void method (OnAppearing, the commands) counts as pending work until it ends.
        public override void OperationStarted()
        {
            Interlocked.Increment(ref operacionesPendientes);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operacionesPendientes);
            cola.Add(() => { });
        }
        #endregion

        #region PLATAFORMA
        public void BeginInvokeOnMainThread(Action action)
        {
            cola.Add(action);
        }

        /// <summary>
        /// Each tick is only queued, so timer callbacks run while the queue is being drained, not
        /// at the moment they fall due as on a device.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer temporizador = null;
            temporizador = new Timer(_ => cola.Add(() =>
            {
                if (!callback())
                {
                    temporizador.Dispose();
                }
            }), null, interval, interval);
        }

        public Ticker CreateTicker()
        {
            return new Reloj(this);
        }

        public void OpenUriAction(Uri uri)
        {
            DireccionesAbiertas.Add(uri);
            Console.WriteLine("** Abre " + uri);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// A fixed table indexed by the enum; targetElementType and useOldSizes are ignored here,
        /// while the Android platform uses both.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.
            return new double[] { 14, 10, 12, 17, 22, 14, 20, 24, 16, 12 }[(int)size];
        }

        /// <summary>
        /// Every name gives Color.Default here, while the Android platform resolves its own named
        /// colors.
        /// </summary>
        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        /// <summary>
        /// The cancellation token is not passed on here, unlike the platform, so cancelling does
        /// not stop the download.
        /// </summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            HttpClient cliente = new HttpClient();
            return await cliente.GetStreamAsync(uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AlmacenApp();
        }

        public void QuitApplication()
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Any native view measures at most 100 by 20 whatever its content, where the platform
        /// measures the real control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
        }
        #endregion

        #region METODOS_PRIVADOS
        /// <summary>
        /// Runs an action on the main thread and waits until the app has nothing left pending.
        /// </summary>
        void Ejecuta(Action accion)
        {
            cola.Add(accion);
            EsperaQueSeAsiente();
        }

        void EsperaQueSeAsiente()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action accion;
                while (cola.TryTake(out accion))
                {
                    accion();
                }
                if (Volatile.Read(ref operacionesPendientes) == 0)
                {
                    break;
                }
                if (!cola.TryTake(out accion, EsperaMaxima))
                {
                    throw new TimeoutException("La app sigue esperando pasados " + EsperaMaxima.TotalSeconds + " s.");
                }
                accion();
            }
            DisplayInfo pantalla = DeviceDisplay.MainDisplayInfo;
            App.MainPage.Layout(new Rectangle(0, 0, pantalla.Width / pantalla.Density, pantalla.Height / pantalla.Density));
        }

        void MuestraToast(string mensaje)
        {
            Toasts.Add(mensaje);
            Console.WriteLine("** Toast: " + mensaje);
        }

        void Describe(Element elemento, List<string> lineas, string sangria)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            string texto = Texto(elemento);
            bool esNumerado = elemento is Button || elemento is InputView
                || (elemento as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true;
            if (esNumerado)
            {
                numerados.Add(elemento);
                lineas.Add(sangria + "[" + numerados.Count + "] " + (texto ?? "fila:"));
                sangria += texto == null ? "    " : string.Empty;
            }
            else if (!string.IsNullOrEmpty(texto))
            {
                lineas.Add(sangria + texto);
            }

            if (elemento is ListView lista)
            {
                foreach (Cell celda in lista.TemplatedItems)
                {
                    Describe(((ViewCell)celda).View, lineas, sangria);
                }
            }
            foreach (Element hijo in ((IElementController)elemento).LogicalChildren)
            {
                Describe(hijo, lineas, sangria);
            }
        }

        static string Texto(Element elemento)
        {
            switch (elemento)
            {
                case Label etiqueta:
                    return etiqueta.FormattedText != null ? string.Concat(etiqueta.FormattedText.Spans.Select(s => s.Text)) : etiqueta.Text;
                case Button boton:
                    return "boton: " + boton.Text + (boton.BackgroundColor != Color.Default ? " (fondo " + boton.BackgroundColor.ToHex() + ")" : string.Empty);
                case Entry entrada:
                    return "entrada: " + entrada.Text;
                case Editor editor:
                    return "editor: " + editor.Text;
                case Image imagen:
                    string fuente = (imagen.Source as FileImageSource)?.File ?? (imagen.Source as UriImageSource)?.Uri.ToString();
                    return string.IsNullOrEmpty(fuente) ? null : "imagen: " + fuente + (imagen.WidthRequest > 0 ? " (ancho " + imagen.WidthRequest + ")" : string.Empty);
                case WebView web:
                    return "web: " + (web.Source as UrlWebViewSource)?.Url;
                default:
                    return null;
            }
        }
        #endregion

        class RecursosSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // Empty here, so the system styles the Android platform supplies, such as those
                // behind Device.Styles, find nothing.
                return new ResourceDictionary();
            }
        }

        /// <summary>
        /// The app's own storage (Xamarin.Forms keeps its image cache there), in a temporary folder.
        /// </summary>
        class AlmacenApp : IIsolatedStorageFile
        {
            static readonly string raiz = Path.Combine(Path.GetTempPath(), "dorvabex", "almacen");

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Path.Combine(raiz, path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Path.Combine(raiz, path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Path.Combine(raiz, path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Path.Combine(raiz, path)));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return OpenFileAsync(path, mode, access, FileShare.Read);
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Path.Combine(raiz, path), mode, access, share));
            }
        }

        class Reloj : Ticker
        {
            readonly Telefono telefono;
            Timer temporizador;

            public Reloj(Telefono telefono)
            {
                this.telefono = telefono;
            }

            protected override void EnableTimer()
            {
                temporizador = new Timer(_ => telefono.cola.Add(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                temporizador?.Dispose();
            }
        }
    }
}

// Sustituto del arranque que la plataforma del teléfono hace para una app de Xamarin.Forms: prepara el dispositivo, crea la App y responde como la pantalla.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Fenroza.Lib.WebServices.Base;
using Plugin.Media;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Fenroza.Host
{
    public class Arranque
    {
        public const string UrlDelApiPorDefecto = "http://127.0.0.1:5080/apirest/versiones/1520200412/servicios/";

        readonly HiloDeInterfaz hilo = new HiloDeInterfaz();
        readonly ContadorDePeticiones peticiones = new ContadorDePeticiones();
        ServiciosDePlataforma servicios;

        public App App { get; private set; }

        /// <summary>Respuestas a las alertas en el orden en que aparecen: el texto del botón que se toca.</summary>
        public Queue<string> Respuestas { get; } = new Queue<string>();

        /// <summary>Las alertas y hojas de acciones mostradas, como "titulo: mensaje".</summary>
        public List<string> Alertas { get; } = new List<string>();

        public UserDialogsEnConsola Dialogos { get; } = new UserDialogsEnConsola();

        public PopupNavigationEnPila Popups { get; } = new PopupNavigationEnPila();

        public List<Uri> UrisAbiertas => servicios.UrisAbiertas;

        public bool IsMinimizada { get; private set; }

        /// <summary>
        /// Arranca la app en este hilo, que pasa a ser el de la interfaz, y ejecuta el trabajo en él cuando terminan las cargas del inicio.
        /// </summary>
        public static void Ejecutar(string[] args, Func<Arranque, Task> trabajo)
        {
            var arranque = new Arranque();
            arranque.hilo.Ejecutar(async () =>
            {
                using (DiagnosticListener.AllListeners.Subscribe(arranque.peticiones))
                {
                    await arranque.Iniciar(args);
                    await trabajo(arranque);
                }
            });
        }

        async Task Iniciar(string[] args)
        {
            Device.PlatformServices = servicios = new ServiciosDePlataforma(hilo);
            DependencyService.Register<ISystemResourcesProvider, RecursosVacios>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) =>
                a.SetResult(Responder(a.Title + ": " + a.Message, a.Accept, a.Cancel) == a.Accept && a.Accept != null));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) =>
                a.SetResult(Responder(a.Title + ": " + string.Join(" | ", a.Buttons), null, a.Cancel ?? a.Buttons.FirstOrDefault())));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) =>
                a.SetResult(Responder(a.Title + ": " + a.Message, null, null)));

            UserDialogs.Instance = Dialogos;
            PopupNavigation.Instance = Popups;
            CrossMedia.Current = new MediaDelDispositivo();

            WebService.url_base = Environment.GetEnvironmentVariable("FENROZA_API") ?? UrlDelApiPorDefecto;
            WebService.DeepLink = args.FirstOrDefault();
            WebService.AppInstallId = await SecureStorage.GetAsync("AppInstallId");
            if (WebService.AppInstallId == null)
            {
                WebService.AppInstallId = Guid.NewGuid().ToString();
                await SecureStorage.SetAsync("AppInstallId", WebService.AppInstallId);
            }

            App = new App();
            foreach (var pagina in new Element[] { App.MainPage }.Concat(App.MainPage.Descendientes()).OfType<Page>())
                pagina.IsPlatformEnabled = true;
            App.ModalPushing += (s, e) => e.Modal.IsPlatformEnabled = true;
            App.PageAppearing += (s, p) => p.IsPlatformEnabled = true;

            await Esperar();
        }

        string Responder(string alerta, string aceptar, string cancelar)
        {
            Alertas.Add(alerta);
            Console.WriteLine("[alerta] " + alerta);
            return Respuestas.Count > 0 ? Respuestas.Dequeue() : cancelar ?? aceptar;
        }

        /// <summary>
        /// Espera a que la app quede quieta: sin petición en curso, sin el diálogo de espera y sin trabajo en la cola de la interfaz.
        /// </summary>
        public async Task Esperar(int segundos = 15)
        {
            var limite = DateTime.UtcNow.AddSeconds(segundos);
            int quietas = 0;
            while (quietas < 3 && DateTime.UtcNow < limite)
            {
                await Task.Delay(30);
                quietas = peticiones.EnCurso == 0 && !Dialogos.IsCargando && hilo.Pendientes == 0 ? quietas + 1 : 0;
            }
        }

        /// <summary>La tecla atrás, como la enruta el teléfono. Devuelve false si la app se minimiza.</summary>
        public async Task<bool> Atras()
        {
            var popups = Popups.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    await Popups.PopAsync();
            }
            else
            {
                App.IsMinimizar = false;
                if (!await App.HandleBackButton())
                {
                    if (App.IsMinimizar)
                        return !(IsMinimizada = true);
                    var modales = App.MainPage.Navigation.ModalStack;
                    if (modales.Count > 0)
                        modales[modales.Count - 1].SendBackButtonPressed();
                    else
                        App.MainPage.SendBackButtonPressed();
                }
            }
            await Esperar();
            return true;
        }

        /// <summary>La página a la vista: la ventana emergente de arriba, la modal de arriba o la página actual del Shell.</summary>
        public Page PaginaActual
        {
            get
            {
                if (Popups.PopupStack.Count > 0)
                    return Popups.PopupStack[Popups.PopupStack.Count - 1];
                var modales = App.MainPage.Navigation.ModalStack;
                if (modales.Count > 0)
                    return modales[modales.Count - 1] is NavigationPage n ? n.CurrentPage : modales[modales.Count - 1];
                return (App.MainPage as Shell)?.CurrentPage ?? App.MainPage;
            }
        }

        /// <summary>La pantalla como texto: el título de la página y los textos visibles; encima, la ventana emergente si la hay.</summary>
        public string Pantalla()
        {
            var texto = new StringBuilder();
            var shell = App.MainPage as Shell;
            var pagina = shell?.CurrentPage ?? App.MainPage;
            var modales = App.MainPage.Navigation.ModalStack;
            if (modales.Count > 0)
                pagina = modales[modales.Count - 1];
            Escribir(texto, pagina);
            if (Popups.PopupStack.Count > 0)
            {
                texto.AppendLine("--- ventana ---");
                Escribir(texto, Popups.PopupStack[Popups.PopupStack.Count - 1]);
            }
            return texto.ToString();
        }

        static void Escribir(StringBuilder texto, Page pagina)
        {
            texto.AppendLine("# " + pagina.Title);
            foreach (var elemento in pagina.Descendientes(true))
            {
                string linea = null;
                switch (elemento)
                {
                    case Label l: linea = l.Text ?? l.FormattedText?.ToString(); break;
                    case Button b: linea = "[" + b.Text + "]"; break;
                    case Entry e: linea = "<" + (string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text) + ">"; break;
                    case SearchBar s: linea = "<" + (string.IsNullOrEmpty(s.Text) ? s.Placeholder : s.Text) + ">"; break;
                    case ItemsView v when v.ItemsSource != null: linea = "(lista de " + v.ItemsSource.Cast<object>().Count() + ")"; break;
                }
                if (!string.IsNullOrWhiteSpace(linea))
                    texto.AppendLine(linea);
            }
        }

        class ContadorDePeticiones : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            int enCurso;

            public int EnCurso => Volatile.Read(ref enCurso);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> evento)
            {
                if (evento.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref enCurso);
                else if (evento.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref enCurso);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }

    public static class Elementos
    {
        /// <summary>Los elementos bajo este, en orden; con soloVisibles, sin entrar en los ocultos.</summary>
        public static IEnumerable<Element> Descendientes(this Element elemento, bool soloVisibles = false)
        {
            foreach (var hijo in ((IElementController)elemento).LogicalChildren.ToList())
            {
                if (soloVisibles && hijo is VisualElement v && !v.IsVisible)
                    continue;
                yield return hijo;
                foreach (var nieto in hijo.Descendientes(soloVisibles))
                    yield return nieto;
            }
        }

        /// <summary>Toca el elemento: ejecuta sus gestos de toque, como el dedo en la pantalla.</summary>
        public static void Tocar(this View vista)
        {
            foreach (var toque in vista.GestureRecognizers.OfType<TapGestureRecognizer>())
                toque.SendTapped(vista);
        }
    }
}

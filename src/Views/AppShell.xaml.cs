/*
 * Sets up the application's Xamarin.Forms Shell: the constructor loads the XAML, binds the shell
 * to the shared TiendaOnlineViewModel.Current instance and registers each entry of the routes
 * dictionary with Shell routing. Routes are registered only during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Fenroza.ViewModels;

namespace Fenroza.Views
{
    public partial class AppShell : Shell
    {
        bool IsAppShellInicializado = false;

        /// <summary>
        /// Returns the live dictionary rather than a copy, but entries added after the constructor
        /// has run are never registered.
        /// </summary>
        public Dictionary<string, Type> Routes { get { return routes; } }

        /// <summary>
        /// A new Command is created on every read. The parameter must be an absolute URI string, or
        /// the Uri constructor throws.
        /// </summary>
        public ICommand HelpCommand => new Command<string>((url) =>
        {
            Device.OpenUri(new Uri(url));
        });

        public ICommand RandomPageCommand => new Command(async () => await NavigateToRandomPageAsync());

        private Random rand = new Random();

        private Dictionary<string, Type> routes = new Dictionary<string, Type>();

        public AppShell()
        {
            InitializeComponent();

            BindingContext = TiendaOnlineViewModel.Current;

            RegisterRoutes();
        }

        internal async void SeleccionarPrimerTab()
        {
            // The "///" prefix makes this an absolute route, which replaces the current navigation
            // stack. Because the method is async void, callers cannot await it or catch its
            // exceptions.
            await GoToAsync("///modules/inicio");
        }

        #region Métodos privados

        /// <summary>
        /// ToList takes a snapshot of the dictionary so that List.ForEach can be used to register
        /// each key-to-page mapping.
        /// </summary>
        private void RegisterRoutes() => routes.ToList().ForEach(o => Routing.RegisterRoute(o.Key, o.Value));

        private async Task NavigateToRandomPageAsync()
        {
        }

        #endregion Métodos privados

        #region Eventos

        private void OnNavigating(object sender, ShellNavigatingEventArgs e)
        {
        }

        private void OnNavigated(object sender, ShellNavigatedEventArgs e)
        {
        }

        #endregion Eventos
    }
}

/*
 * Xamarin.Forms page bound to the shared store view model. On its first appearance it loads the
 * store data and, for signed-in users who are not guests, starts a web-service search for new
 * replies, handing the page itself to that service. Received replies are shown as popup pages,
 * which CerrarPopupPageAsync removes from the top of the popup stack.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.WebServices;
using Xamarin.Forms.OpenWhatsApp;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeContent : ContentPage, IRepuestasRecibidasDeMensajesEnviados, IVista
    {
        /// <summary>
        /// Static, so shared by all instances. It is true while a page is on screen and false after
        /// OnDisappearing.
        /// </summary>
        public static bool IsActivo { get; set; }

        private bool IsOnAppearing = false;

        public HomeContent()
        {       
            BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
            IsOnAppearing = false;
        }

        protected override async void OnAppearing()
        {
            // The flag is set before the first await. A second appearance during loading therefore
            // does not start another load, and later appearances skip loading entirely.
            if (!IsOnAppearing)
            {
                IsOnAppearing = true;
                await TiendaOnlineViewModel.Current.CargarDatosDeTiendaOnline(Navigation);
                if (!UserSesion.userSesion.IsInvitado)
                {
                    await new NuevasRepuestasRecibidasWebService(this).Buscar();
                }
            }

            IsActivo = true;
        }

        protected override void OnDisappearing()
        {
            IsActivo = false;
        }

        private async Task ActualizarFotosDePortada()
        {

        }

        private void OnClickedImagenInHome(object s,EventArgs e)
        {
          

        }

        private async void SearchBarBuscador_SearchButtonPressed(object sender, EventArgs e)
        {
           

        }

        private void SearchBarBuscador_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        public async void VisualizarRespuestasRecibidas(List<RespuestaRecibidaDelMensajeEnviado> repuestasRecibidas)
        {
            // Each popup push is awaited before the next reply. An empty list shows nothing.
            foreach (RespuestaRecibidaDelMensajeEnviado respuestaRecibida in repuestasRecibidas)
            {
                RespuestaRecibidaDelMensajeEnviadoView view = new RespuestaRecibidaDelMensajeEnviadoView(respuestaRecibida,this);

                await PopupNavigation.Instance.PushAsync(view);
            }
        }

        public async void CerrarPopupPageAsync()
        {
            // Removes only the topmost popup page.
            await PopupNavigation.Instance.PopAsync();
        }

        void IVista.ActualizarVista()
        {
        }
    }
}

/*
 * Backs a modal picker of search suggestions. InitializeAsync loads suggestions for an empty
 * query, and CommandBuscar reloads them for the given text. Each result is wrapped in a
 * BusquedaSugeridaViewModel. CommandBuscarProductoSeleccionado hands the selected item's
 * BusquedaSugerida to the IBusquedasSugeridas caller and closes the modal. Requests carry the
 * company and group ids from the static WebService state, so the current group selection narrows
 * the suggestions.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class BusquedasSugeridasViewModel : ViewModelBase
    {
        private ObservableCollection<BusquedaSugeridaViewModel> _BusquedasSugeridas;
        private string _Buscar;
        private BusquedaSugeridaViewModel _ItemSelected;
        private IBusquedasSugeridas busquedasSugeridas;

        public BusquedasSugeridasViewModel(INavigation navigation , IBusquedasSugeridas busquedasSugeridas)
        {
            Navigation = navigation;
            this.busquedasSugeridas = busquedasSugeridas;
            BusquedasSugeridas = new ObservableCollection<BusquedaSugeridaViewModel>();
        }

        public ObservableCollection<BusquedaSugeridaViewModel> BusquedasSugeridas { get { return _BusquedasSugeridas; } set { _BusquedasSugeridas = value; this.RaisePropertyChanged("BusquedasSugeridas"); } }

        public string Buscar{ get { return _Buscar; } set { _Buscar = value; this.RaisePropertyChanged("Buscar"); } }

        public bool IsVisibleResultado { get => !IsBusy; }

        public BusquedaSugeridaViewModel ItemSeleccionado { get => _ItemSelected; set { _ItemSelected = value;  this.RaisePropertyChanged("ItemSeleccionado"); } }

        /// <summary>
        /// The command parameter is converted with ToString; a null parameter sends a null search
        /// text.
        /// </summary>
        public ICommand CommandBuscar { get => new Command(async (buscar) => {  await BuscarAsync(buscar?.ToString()); }); }

        private async Task BuscarAsync(string busqueda)
        {
            IsBusy = true;
            try
            {
                WebService webService = new WebService("fenroza/busquedasSugeridas.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId.ToString());
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("Buscar", busqueda);
                await webService.SendPostJsonAsync();
                // The status code is not checked here. Any exception from the request or the
                // deserialization lands in the catch and leaves the previous list in place.
                List<BusquedaSugerida> lista = JsonConvert.DeserializeObject<List<BusquedaSugerida>>(webService.GetHttpRespuesta().Content);
                
                ObservableCollection<BusquedaSugeridaViewModel> nuevaLista = new ObservableCollection<BusquedaSugeridaViewModel>();
                foreach (BusquedaSugerida item in lista)
                {
                    nuevaLista.Add(new BusquedaSugeridaViewModel(item));
                }
                // Clearing the old collection, then setting null, then assigning the new
                // collection, makes bound views see an empty list, then no list, then the new one.
                BusquedasSugeridas.Clear();
                BusquedasSugeridas = null;
                BusquedasSugeridas = nuevaLista;
             
            }
            catch (Exception) { }
            // This is reached after errors too, so the busy state is always cleared.
            IsBusy = false;
        }

        public ICommand CommandBuscarProductoSeleccionado { get => new Command(async () => { await BuscarProductoSeleccionadoAsync(); }); }


        public async Task BuscarProductoSeleccionadoAsync()
        {
            // Without a selection, nothing happens and the modal stays open.
            if(ItemSeleccionado != null)
            {
                // The caller is notified before the modal closes.
                this.busquedasSugeridas.RealizarBusquedaSugerida(ItemSeleccionado.BusquedaSugerida);
               await Navigation.PopModalAsync();
            }
        }


        public override async Task InitializeAsync(object navigationData=null)
        {
            await this.BuscarAsync(string.Empty);
        }
    }
}

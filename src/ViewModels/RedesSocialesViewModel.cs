/*
 * Loads and presents a company's social-network links. RedesSocialesViewModel fetches the list
 * from the server in a fire-and-forget call started by its constructor; GetListRedesSocialesAsync
 * can also be awaited directly. RedSocialButtonViewModel exposes one network's color, icon and
 * name and hands its Url to the system to open. RedSocialViewModel only holds a RedSocial.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class RedesSocialesViewModel : ViewModelBase
    {
        public RedesSocialesViewModel(INavigation navigation)
        {

            Navigation = navigation;

            // Set before the load starts, so the list is empty rather than null until the response
            // arrives.
            _ItemsRedesSociales = new List<RedSocial>();

            LoadItemsRedesSociales();

        }

        /// <summary>
        /// The chained constructor runs first and already starts the server load; the list given
        /// here is stored afterwards.
        /// </summary>
        public RedesSocialesViewModel(INavigation navigation, List<RedSocial> listaRedesSociales) : this(navigation)
        {
            this.Navigation = navigation;
            _ItemsRedesSociales = listaRedesSociales;

        }


        private List<RedSocial> _ItemsRedesSociales;
        public List<RedSocial> ItemsRedesSociales
        {
            get
            {
                return _ItemsRedesSociales;
            }
            set
            {
                _ItemsRedesSociales = value;
                RaisePropertyChanged("ItemsRedesSociales");
            }
        }

        async void LoadItemsRedesSociales()
        {
            // Writes through the property, so a change notification is raised and bindings see the
            // new list when it arrives.
            ItemsRedesSociales = await GetListRedesSocialesAsync();
        }

        /// <summary>
        /// Any non-200 status or any exception returns an empty list. On a 200 status the whole
        /// body is deserialized as a JSON array of RedSocial.
        /// </summary>
        public async Task<List<RedSocial>> GetListRedesSocialesAsync()
        {

            List<RedSocial> lista = new List<RedSocial>();

            try
            {

                WebService webService = new WebService("coleccion/empresaRedesSociales.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                webService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId);


                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                   lista = JsonConvert.DeserializeObject<List<RedSocial>>(webService.GetHttpRespuesta().Content);
                }

            }
            catch (Exception) { }

            return lista;
        }


    }


    public class RedSocialButtonViewModel : ViewModelBase
    {

        readonly RedSocial redSocial;

        public RedSocialButtonViewModel(RedSocial redSocial)
        {
            this.redSocial = redSocial;
        }

        /// <summary>
        /// Color, icon and name come straight from the RedSocial, so an unset value reaches the
        /// binding as null.
        /// </summary>
        public string Color
        {
            get
            {
                return redSocial.Color;
            }
        }
        public string SourceIcono
        {
            get
            {
                return redSocial.SourceIcono;
            }
        }

        public string Nombre
        {
            get
            {
                return redSocial.Nombre;
            }
        }

        public ICommand CommandAbrirRedSocial
        {
            get
            {
                return new DelegateCommand(async () => AbrirRedSocialAsync());
            }
        }

        /// <summary>
        /// Does nothing when the Url is empty or is not an absolute URI, such as text without a
        /// scheme. Otherwise Device.OpenUri hands it to the system.
        /// </summary>
        void AbrirRedSocialAsync()
        {

            Uri uri;
            if (!string.IsNullOrEmpty(redSocial.Url) && Uri.TryCreate(redSocial.Url, UriKind.Absolute, out uri))
            {
                Device.OpenUri(uri);
            }
            
        }

    }

    public class RedSocialViewModel : ViewModelBase
    {

        readonly RedSocial redSocial;

        public RedSocialViewModel(RedSocial redSocial)
        {
            this.redSocial = redSocial;
        }

    }

}

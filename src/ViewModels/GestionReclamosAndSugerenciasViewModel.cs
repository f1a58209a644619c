/*
 * Fetches the company's complaints and suggestions from the server and exposes two flags that the
 * screen binds to while the request runs. GetListado disables the search control and marks an
 * operation in progress. It then posts the session token and company id. After the call it
 * restores both flags, whatever the outcome. The caller receives the list as the method's return
 * value, not through a bound property.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionReclamosAndSugerenciasViewModel : ViewModelBase
    {
        #region Attributes
        /// <summary>
        /// Backing field of IsEnableRealizarBusqueda; starts true, so searching is allowed at
        /// first.
        /// </summary>
        private bool _IsEnableActualizar { get; set; }
        private bool _IsRealizandoOperacion { get; set; }
        #endregion

        #region Constructor

        public GestionReclamosAndSugerenciasViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            this._IsEnableActualizar = true;
            this._IsRealizandoOperacion = false;
        }

        #endregion

        #region Getters and Setters
        public bool IsEnableRealizarBusqueda
        {
            get
            {
                return this._IsEnableActualizar;
            }
            set
            {
                this._IsEnableActualizar = value;
                RaisePropertyChanged("IsEnableRealizarBusqueda");
            }
        }

        public bool IsRealizandoOperacion {
            get {
                return this._IsRealizandoOperacion;
            }
            set {
                this._IsRealizandoOperacion = value;
                RaisePropertyChanged("IsRealizandoOperacion");
            }
        }
        #endregion

        #region Metodos
        internal async Task<List<ReclamoOrSugerencia>> GetListado()
        {
            // Both flags go through their setters so the screen updates before the request starts.
            this.IsEnableRealizarBusqueda = false;
            this.IsRealizandoOperacion = true;
            // Starts empty, so a non-200 status or a caught exception returns an empty list rather
            // than null.
            List<ReclamoOrSugerencia> Listado = new List<ReclamoOrSugerencia>();
            try
            {
                WebService webService = new WebService("console/reclamosAndSugerencias.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                // EmpresaId is passed as it is here, whereas the reply call converts it with
                // ToString first.
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                
                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                    // The empty list is replaced only when the status is 200.
                    Listado = JsonConvert.DeserializeObject<List<ReclamoOrSugerencia>>(webService.GetHttpRespuesta().Content);
                }
            }
            catch (Exception e)
            {

            }

            // Runs after success and after a caught exception alike, so the search control is
            // always re-enabled and the busy flag cleared.
            this.IsEnableRealizarBusqueda = true;
            this.IsRealizandoOperacion = false;
            return Listado;
        }

        #endregion
    }
}

/*
 * Fetches the searches that returned no results since a chosen day, for the console screen.
 * GetListado turns the two flags around the request, so the view disables its search button and
 * shows progress meanwhile. Afterwards it restores both flags whether the request succeeded or
 * not.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class BusquedasSinResultadosViewModel : ViewModelBase
    {
        private bool _IsEnableRealizarBusqueda;
        private bool _IsRealizandoOperacion;

        public BusquedasSinResultadosViewModel(INavigation navigation)
        {
            Navigation = navigation;
            _IsEnableRealizarBusqueda = true;
            _IsRealizandoOperacion = false;

        }

        public bool IsEnableRealizarBusqueda { get { return _IsEnableRealizarBusqueda; } set { _IsEnableRealizarBusqueda = value; RaisePropertyChanged("IsEnableRealizarBusqueda"); } }
        public bool IsRealizandoOperacion { get { return _IsRealizandoOperacion; } set { _IsRealizandoOperacion = value; RaisePropertyChanged("IsRealizandoOperacion"); } }
        

        /// <summary>
        /// A non-200 reply or an exception returns an empty list rather than propagating.
        /// </summary>
        internal async System.Threading.Tasks.Task<List<BusquedaSinResultado>> GetListado(DateTime date)
        {
            IsEnableRealizarBusqueda = false;
            IsRealizandoOperacion = true;
            List<BusquedaSinResultado> lista = new List<BusquedaSinResultado>();
            try
            {
                WebService webService = new WebService("console/busquedasSinResultados.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId",WebService.EmpresaId);
                // Only the calendar day is sent, as a zero-padded year-month-day string; the time
                // of day is dropped.
                webService.AddParametroJson("FechaDeInicio", date.ToString("yyyy-MM-dd"));
                await webService.SendPostJsonAsync();
                if (webService.StatusCodeIs200())
                {
                    lista = JsonConvert.DeserializeObject<List<BusquedaSinResultado>>(webService.GetHttpRespuesta().Content);
                } 
            }
            catch (Exception) { }
            // This also runs after the catch, so the button is always re-enabled and progress
            // hidden before returning.
            IsEnableRealizarBusqueda = true;
            IsRealizandoOperacion = false;
            return lista;
        }
    }
}

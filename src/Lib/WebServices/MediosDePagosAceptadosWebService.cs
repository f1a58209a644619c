/*
 * Fetches the payment methods a company accepts and wraps each in a view model.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class MediosDePagosAceptadosWebService : WebService
    {
        public MediosDePagosAceptadosWebService(int empresa_id) : base()
        {
            SetNameService("fenroza/mediosDePagosAceptadosPorEmpresa.php");
            AddParametroJson("EmpresaId", empresa_id);
        }

        /// <summary>
        /// The response is a bare JSON array, read straight into a list. A non-200 status, a failed
        /// send or a body that is null or does not parse ends with an empty collection, never null.
        /// </summary>
        public async Task<ObservableCollection<MedioDePagoAceptadoViewModel>> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var resultado = JsonConvert.DeserializeObject<List<MedioDePagoAceptado>>(
                                            GetHttpRespuesta().Content);
                    var medioDePagoAceptadoCollectionViewModel = new ObservableCollection<MedioDePagoAceptadoViewModel>();
                    // Keeps the order of the array.
                    foreach (var item in resultado)
                    {
                        medioDePagoAceptadoCollectionViewModel.Add(new MedioDePagoAceptadoViewModel(item));
                    }
                    return medioDePagoAceptadoCollectionViewModel;
                }
            }
            catch (Exception e)
            {

            }
            return new ObservableCollection<MedioDePagoAceptadoViewModel>();
        }
    }
}

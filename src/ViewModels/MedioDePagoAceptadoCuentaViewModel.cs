/*
 * Wraps one MedioDePagoAceptadoCuenta for display and exposes only its Datos text;
 * MedioDePagoAceptadoViewModel builds one of these per account.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels
{
    public class MedioDePagoAceptadoCuentaViewModel : ViewModelBase
    {
        private MedioDePagoAceptadoCuenta medioDePago;

        public MedioDePagoAceptadoCuentaViewModel(MedioDePagoAceptadoCuenta medioDePago)
        {
            this.medioDePago = medioDePago;
        }


        public string Datos
        {
            get
            {
                return this.medioDePago.Datos;
            }
        }
    }
}

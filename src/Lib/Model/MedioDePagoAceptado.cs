/*
 * Accepted payment method with an icon, display text and its accounts.
 */
using System.Collections.ObjectModel;

namespace Fenroza.Lib.Model
{
    public class MedioDePagoAceptado
    {
        public string SourceIcono { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        /// <summary>
        /// Cuentas is a public field, not a property, and the constructor creates it empty.
        /// </summary>
        public ObservableCollection<MedioDePagoAceptadoCuenta> Cuentas;

        public MedioDePagoAceptado()
        {
            Cuentas = new ObservableCollection<MedioDePagoAceptadoCuenta>();
        }
    }
}

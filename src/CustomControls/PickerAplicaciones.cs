/*
 * Picker that fills ItemsSource from ColeccionWebService.GetListAplicaciones during construction,
 * then sets its Title prompt.
 */
using Fenroza.Lib.WebServices;
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    class PickerAplicaciones:Picker
    {
        public PickerAplicaciones()
        {
            // Each new instance creates its own ColeccionWebService and loads its items
            // immediately.
            Cargar();
            this.Title = "Seleccione una aplicación";
        }

        private void Cargar()
        {
            var coleccionWebServices = new ColeccionWebService();
            this.ItemsSource = coleccionWebServices.GetListAplicaciones();
        }
    }
}

/*
 * Picker that, on construction, sets ItemsSource from ColeccionWebService.GetListEmpresaGrupos and
 * then its Title prompt.
 */
using Fenroza.Lib.WebServices;
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    class PickerGrupoDeEmpresas:Picker
    {
        public PickerGrupoDeEmpresas()
        {
            this.Cargar();
            this.Title = "Seleccione un grupo de empresa";
        }

        /// <summary>
        /// Marked async but contains no await, so it completes synchronously before the constructor
        /// sets Title.
        /// </summary>
        public async void Cargar()
        {
            var coleccionWebServices = new ColeccionWebService();
            this.ItemsSource = coleccionWebServices.GetListEmpresaGrupos();
        }
    }
}

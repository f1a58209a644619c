/*
 * Shares one popup page whose view model loads a listing on the page's first appearance; later
 * appearances skip loading unless ActualizarListado is called directly.
 */
using System.Threading.Tasks;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresasPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        static EmpresasPage instanciaUnica = new EmpresasPage();

        EmpresasViewModel vm;

        private EmpresasPage()
        {
            BindingContext = this.vm =  new EmpresasViewModel();
            InitializeComponent();
        }
		public static EmpresasPage Current { get { return instanciaUnica; } }
	   bool IsListadoCargado;
		protected override async void OnAppearing()
		{
			if (!IsListadoCargado)
			{
				
				await ActualizarListado();
			}
		}
		public async Task ActualizarListado()
		{
			await vm.ActualizarListado();
			// Set only after the load finishes, so a load that throws leaves it false and the next
			// appearance retries.
			IsListadoCargado = true;
		}
    }
}

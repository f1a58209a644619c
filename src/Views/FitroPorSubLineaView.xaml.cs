/*
 * Binds a view model built from the parent filters view model and a SubLinea, then exposes
 * selection and that view model to callers.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FitroPorSubLineaView : ContentView
    {
        public FitroPorSubLineaView(FiltrosPorSubLineasViewModel FiltrosPorSubLineasViewModel, SubLinea SubLinea)
        {
            BindingContext = new FiltroPorSubLineaViewModel(FiltrosPorSubLineasViewModel, SubLinea);
            InitializeComponent();
        }

        /// <summary>
        /// If BindingContext is later replaced by another type, the as-cast yields null and this
        /// throws.
        /// </summary>
        internal void Seleccionar()
        {
            (BindingContext as FiltroPorSubLineaViewModel).Seleccionar();
        }

		internal FiltroPorSubLineaViewModel GetViewModel()
		{
			return (BindingContext as FiltroPorSubLineaViewModel);
		}
	}
}

/*
 * Shows suggested searches: builds a view model from the injected source and this page's
 * navigation, binds it before loading the XAML, hands list taps to the view model, and loads
 * suggestions on appearing only while none are held.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusquedasSugeridasPage : ContentPage
    {
        BusquedasSugeridasViewModel vm;

        public BusquedasSugeridasPage(IBusquedasSugeridas busquedasSugeridas)
        {
            vm = new BusquedasSugeridasViewModel(Navigation, busquedasSugeridas);
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // from the start.
            BindingContext = vm;
            InitializeComponent();
            listViewBusquedasSugeridas.ItemTapped += ListViewBusquedasSugeridas_ItemTapped;
            SearchBar.Focus();
        }

        private async void ListViewBusquedasSugeridas_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            await vm.BuscarProductoSeleccionadoAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (vm.BusquedasSugeridas == null || vm.BusquedasSugeridas.Count == 0)
            {
                ((BusquedasSugeridasViewModel)BindingContext).InitializeAsync(null);
            }
            SearchBar.Focus();
        }
    }
}

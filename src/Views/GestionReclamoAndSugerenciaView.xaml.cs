/*
 * Builds a view model from the given complaint-or-suggestion item and this view's Navigation,
 * binds it before loading the XAML, and passes a focus event on to the view model.
 */
using Fenroza.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Model;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionReclamoAndSugerenciaView : ContentView
    {
        private GestionReclamoAndSugerenciaViewModel viewModel;

        public GestionReclamoAndSugerenciaView(ReclamoOrSugerencia reclamoOrSugerencia)
        {
            this.viewModel = new GestionReclamoAndSugerenciaViewModel(Navigation, reclamoOrSugerencia);
            // Set before InitializeComponent, so XAML bindings resolve against this view model
            // from the start.
            this.BindingContext = this.viewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Its FocusEventArgs signature fits a Focused or Unfocused event handler.
        /// </summary>
        private async void CommandHabilitarResponder(object sender, FocusEventArgs e)
        {
            await this.viewModel.HabilitarResponderAsync();
        }
    }
}

/*
 * Shows a Xamarin.Forms view for managing a cover photo, with two ways to build it: from a photo,
 * creating its own view model with this view's Navigation, or from an existing form view model
 * used as binding context.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionFotoDePortadaView : ContentView
    {
        /// <summary>
        /// Set only by the photo constructor, so it stays null when the form view model constructor
        /// is used.
        /// </summary>
        GestionFotoDePortadaViewModel vm;

        public GestionFotoDePortadaView(FotoDePortada fotoDePortada)
        {
            this.vm = new GestionFotoDePortadaViewModel(Navigation, fotoDePortada);
            // The binding context is set before InitializeComponent, so the XAML bindings already
            // have their source when they load.
            this.BindingContext = vm;
            InitializeComponent();
        }

        public GestionFotoDePortadaView(GestionFotoDePortadaFormularioViewModel gestionFotoDePortadaFormularioViewModel)
        {
            this.BindingContext = gestionFotoDePortadaFormularioViewModel;
            InitializeComponent();
        }
    }
}

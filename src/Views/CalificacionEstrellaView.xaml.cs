/*
 * Draws a single star whose view model supplies its Puntaje. The view model is set as
 * BindingContext before InitializeComponent so the XAML bindings read from it, while the parent
 * row sets Color and IsAplicarColor directly.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalificacionEstrellaView : ContentView {

        public CalificacionEstrellaView() {
            this.BindingContext = new CalificacionEstrellaViewModel();
            InitializeComponent();
            IsAplicarColor = false;
        }

        /// <summary>
        /// Links the star to its rating control and type; IsAplicarColor keeps its default of
        /// false.
        /// </summary>
        public CalificacionEstrellaView(ICalificacion calificacion, TipoDeCalificacion tipoDeCalifacion) {
            this.BindingContext = new CalificacionEstrellaViewModel(calificacion, tipoDeCalifacion);
            InitializeComponent();
        }

        public Color Color { set => estrella.TextColor = value; }
        public bool IsAplicarColor { get; set; }
        public int Puntaje { get => (this.BindingContext as CalificacionEstrellaViewModel).Puntaje; }
    }
}

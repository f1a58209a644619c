/*
 * Lists the cover photos for management. On the first appearance the view model loads them and the
 * page refills its container with one GestionFotoDePortadaView per photo. Current lets other code
 * call RecargarFotosDePortada later to rebuild the list.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionFotosDePortadaPage : ContentPage
    {
        // ===============================================================================
        // ATRIBUTOS
        // ===============================================================================
        private bool IsCargado;

        /// <summary>
        /// La página abierta; el formulario de la foto de portada la recarga después de guardar.
        /// </summary>
        public static GestionFotosDePortadaPage Current { get; private set; }

        // ===============================================================================
        // CONSTRUCTORES
        // ===============================================================================
        public GestionFotosDePortadaPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // as soon as they are created.
            BindingContext = new GestionFotosDePortadaViewModel(Navigation);
            InitializeComponent();
            // Each new instance replaces the previous one here.
            Current = this;
        }

        // ===============================================================================
        // MÉTODOS
        // ===============================================================================

        protected override void OnAppearing()
        {
            // Loads only the first time the page appears. Coming back from another page keeps the
            // list as it is.
            if (!IsCargado)
            {
                RecargarFotosDePortada();
                IsCargado = true;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions.
        /// </summary>
        public async void RecargarFotosDePortada()
        {
            GestionFotosDePortadaViewModel vm = BindingContext as GestionFotosDePortadaViewModel;
            await vm.LoadFotosAsync();

            // Cleared only after loading finishes, so the old photos stay visible while the new
            // ones load.
            fotosDePortada.Children.Clear();

            foreach (FotoDePortada fotoDePortada in vm.FotosDePortada)
            {
                fotosDePortada.Children.Add(new GestionFotoDePortadaView(fotoDePortada));
            }
        }
    }
}

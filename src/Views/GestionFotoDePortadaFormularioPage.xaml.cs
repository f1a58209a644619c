/*
 * Builds a form page for creating or editing a cover photo. Each constructor creates a form view
 * model that gets this page as its IFormFotoDePortada, binds it, loads the XAML and then adds a
 * GestionFotoDePortadaView that shares the same view model. The edit constructor also preselects
 * the company group and API key of the existing photo. The getters expose the selector controls'
 * current ids and names and the page's navigation through the interface.
 */
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionFotoDePortadaFormularioPage : ContentPage, IFormFotoDePortada
    {
        GestionFotoDePortadaViewModel gestionFotoDePortadaViewModel;
        public IListaBase IlistaBase { get; set; }

        /// <summary>
        /// Constructor para crear el formulario
        /// </summary>
        public GestionFotoDePortadaFormularioPage()
        {
            var vm = new GestionFotoDePortadaFormularioViewModel(this);
            this.BindingContext = vm;
            //Inicializar componentes xaml
            InitializeComponent();
            // This has to run after InitializeComponent, because the fotoDePortada container is
            // only created by the XAML load.
            this.fotoDePortada.Children.Add(new GestionFotoDePortadaView(vm));
        }

        /// <summary>
        /// Recibe la foto de portada para actualizarla
        /// </summary>
        /// <param name="gestionFotoDePortadaViewModel"></param>
        public GestionFotoDePortadaFormularioPage(GestionFotoDePortadaViewModel gestionFotoDePortadaViewModel)
        {
            //Viewmodel para editar una foto de portada existente           
            var vm = new GestionFotoDePortadaFormularioViewModel(this, gestionFotoDePortadaViewModel);
            this.BindingContext = vm;
            //Inicializar componentes xaml
            InitializeComponent();
            this.fotoDePortada.Children.Add(new GestionFotoDePortadaView(vm));
            // This needs gestionFotoDePortadaViewModel.FotoDePortada to be non-null, and it runs
            // after InitializeComponent so that both selectors exist.
            this.empresaGrupo.Seleccionar(gestionFotoDePortadaViewModel.FotoDePortada.EmpresaGrupoId);
            this.apiKey.Seleccionar(gestionFotoDePortadaViewModel.FotoDePortada.ApiKeyId);
        }

        bool IsActualizarImagen = false;
        Plugin.Media.Abstractions.MediaFile mediaFileImagen;
        bool IsEliminar = false;

        public Xamarin.Forms.INavigation getINavigation()
        {
            return this.Navigation;
        }

        public int GetEmpresaGrupoId()
        {
            return this.empresaGrupo.GetId();
        }

        public int GetApiKeyId()
        {
            return this.apiKey.GetId();
        }

        public string GetEmpresGrupoNombre()
        {
            return this.empresaGrupo.GetNombre();
        }

        public string GetApiKeyNombre()
        {
            return this.apiKey.GetNombre();
        }

        public void ActualizarListaDeFotosDePortada()
        {
            // When no list page is active, Current is null and the refresh is skipped.
            if (GestionFotosDePortadaPage.Current != null)
            {
                GestionFotosDePortadaPage.Current.RecargarFotosDePortada();
            }
        }
    }
}

/*
 * A Xamarin.Forms page whose constructor loads its compiled XAML and binds it to a
 * GestionFotoDelProductoViewModel built from the product view model it receives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using System.ComponentModel;
using Acr.UserDialogs;
using Fenroza.ViewModels;
using Fenroza.Lib.Interfaces;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionFotoDelProductoContent : ContentPage
    {
        public IListaBase IlistaBase { get; set; }
        bool IsEliminar;
        public GestionFotoDelProductoContent(ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            // Must run first, because it creates the fotoDelProducto element that the constructor
            // subscribes to below.
            InitializeComponent();
            this.BindingContext = new GestionFotoDelProductoViewModel(productoBuscadoViewModel);
            // Foto_PropertyChanged is called on each property change raised by the photo element.
            fotoDelProducto.PropertyChanged += Foto_PropertyChanged;

        }


        private void Foto_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        async void IconoPage_Clicked(System.Object sender, System.EventArgs e)
        {

        }



        async void Button_Clicked(object sender, EventArgs e)
        {
        }

        private async void Guardar()
        {
        }
    }
}

/*
 * Hosts a Xamarin.Forms page that hands itself, as IHastagDelProducto, and the searched-product
 * view model to a HashtagDelProductoViewModel, which becomes its binding context.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using System.Collections;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HashtagDelProductoPage : ContentPage, IHastagDelProducto
    {
        /// <summary>
        /// Gives the view model the page's own Navigation through the interface.
        /// </summary>
        INavigation IHastagDelProducto.Navigation { get => Navigation; }
        private HashtagDelProductoViewModel vm;
        public HashtagDelProductoPage(ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings already
            // see this view model when they are created.
            vm = new HashtagDelProductoViewModel(this, productoBuscadoViewModel);
            BindingContext = vm;
            InitializeComponent();
        }

        public void ActualizarVista()
        {
        }
    }
}

/*
 * Xamarin.Forms page showing a product-or-service form, bound to a form view model built from the
 * shared list view model and an optional item that defaults to null.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class ProductoOrServicioFormPage : ContentPage
   {
      public ProductoOrServicioFormPage(ProductosAndServiciosViewModel ProductosAndServiciosViewModel, EmpresaProducto EmpresaProducto = null)
      {
         // Set before InitializeComponent so the XAML bindings find their context as they are
         // created.
         BindingContext = new ProductoOrServicioFormViewModel(ProductosAndServiciosViewModel, EmpresaProducto);
         InitializeComponent();
      }
   }
}

/*
 * Shows a searched product's hashtags as labels. The cover hashtag comes first, in bold gray,
 * followed by each of the product's hashtag names. The labels are built when the view is
 * constructed and rebuilt whenever the binding context changes.
 */
using Fenroza.CustomControls;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoBuscadoHashtagsView : ContentView
    {
        public ProductoBuscadoHashtagsView(ProductoBuscado productoBuscado)
        {
            // The context is set before the handler below is subscribed, so this first assignment
            // does not raise it. The direct call at the end of the constructor builds the labels
            // instead.
            BindingContext = productoBuscado;
            InitializeComponent();

            BindingContextChanged += ProductoBuscadoHashtagsView_BindingContextChanged;

            ActualizarVista();
        }

        void ActualizarVista()
        {
            ProductoBuscado producto = BindingContext as ProductoBuscado;

            // Clearing the labels first stops each rebuild from adding duplicates to the earlier
            // ones.
            hashtags.Children.Clear();
            
            // Este es el objetivo de la busqueda
            if (!string.IsNullOrEmpty(producto.HashtagDePortadaNombre))
            {
                LabelHashtag label = new LabelHashtag(producto.HashtagDePortadaNombre)
                {
                    TextColor = Color.Gray,
                    FontAttributes = FontAttributes.Bold
                };
                hashtags.Children.Add(label);
            }

            // Hashtags del producto que coinciden con criterio de búsqueda
            foreach (string nombreHashTag in producto.NombresDeHashtag)
            {
                hashtags.Children.Add(new LabelHashtag(nombreHashTag));
            }
        }

        private void ProductoBuscadoHashtagsView_BindingContextChanged(object sender, EventArgs e)
        {
            ActualizarVista();
        }
    }
}

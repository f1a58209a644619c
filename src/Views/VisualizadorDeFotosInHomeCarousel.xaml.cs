/*
 * Carousel page that pages through a set of cover photos and opens on the photo whose source
 * matches an image passed in by the caller.
 */
using System;
using System.Linq;
using Fenroza.Lib.Clases;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualizadorDeFotosInHomeCarousel : CarouselPage
    {
        public VisualizadorDeFotosInHomeCarousel(ResultadoFotosDePortada resultadoFotosDePortada, Image imageSelecionada)
        {
            InitializeComponent();

            this.ItemsSource = resultadoFotosDePortada.Fotos;

            // Chooses the first photo whose Source text occurs inside the image source's string
            // form; if none matches, SelectedItem is left unset.
            foreach (FotoDePortada item in resultadoFotosDePortada.Fotos)
            {
                if (imageSelecionada.Source.ToString().Contains(item.Source))
                {
                    this.SelectedItem = item;

                    // Stopping here keeps the earliest match when several photos' sources occur in
                    // that string.
                    break;
                }
            }
        }
    }
}

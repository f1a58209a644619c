/*
 * Builds a view from compiled XAML, sets labelIsFavorito's text, and hides that label when
 * UserSesion.userSesion.IsInvitado is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeyendaDeDisponibilidad : ContentView
    {
        public LeyendaDeDisponibilidad()
        {
            // Must run first because it creates labelIsFavorito.
            InitializeComponent();
            labelIsFavorito.Text = "\uf005";
            if (UserSesion.userSesion.IsInvitado)
            {
                this.labelIsFavorito.IsVisible = false;
            }
        }
    }
}

/*
 * Lists social networks. The page binds to a RedesSocialesViewModel built from the given list and
 * adds one RedSocialButtonView per entry to the redesSociales container.
 */
using System.Collections.Generic;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedesSocialesPage : ContentPage
    {
        private  List<RedSocial> listaRedesSociales;

        public RedesSocialesPage(List<RedSocial> listaRedesSociales)
        {
            BindingContext = new RedesSocialesViewModel(Navigation, listaRedesSociales);
            InitializeComponent();              
            
            this.listaRedesSociales = listaRedesSociales;
            
            // This loop must follow InitializeComponent, which creates redesSociales from the
            // XAML; an empty list simply leaves the container empty.
            foreach (RedSocial redSocial in listaRedesSociales)
            {
                redesSociales.Children.Add(new RedSocialButtonView(redSocial));
            }
        }
    }
}

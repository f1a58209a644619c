/*
 * Presents a popup page whose bindings resolve against the payment-method view model passed in by
 * the caller.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Fenroza.ViewModels;
using Acr.UserDialogs;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallesDelMedioDePagoAceptadoPage : PopupPage
    {
        public DetallesDelMedioDePagoAceptadoPage(MedioDePagoAceptadoViewModel medioDePagoAceptadoViewModel)
        {
            // The binding context is set before InitializeComponent so the XAML bindings find the
            // view model as soon as the controls are created.
            this.BindingContext = medioDePagoAceptadoViewModel;
            InitializeComponent();
        }
    
        /// <summary>
        /// The signature matches a button Clicked event handler.
        /// </summary>
        private async void ButtonAceptar_Clicked(object sender, EventArgs e)
        {
           
        }

    
    }
}

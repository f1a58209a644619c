/*
 * Opens a web page for picking a hex color, using the URL held in WebService.Empresa, by pushing a
 * WebViewPage onto the navigation stack. The page is built on first use, stored in a static field
 * and reused by every instance on later opens.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HerramientaWebSelectorColorHexViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by all instances; once created it keeps the title and URL it was built with.
        /// </summary>
        public static Views.WebViewPage webViewPage;
        public HerramientaWebSelectorColorHexViewModel(INavigation navigation)
        {
            Navigation = navigation;
        }
        #region Commnads

        public ICommand CommandAbrirHerramientaWeb
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AbrirHerramientaWebAsync();

                });
            }
        }

        private async Task AbrirHerramientaWebAsync()
        {
            // With no URL configured, the command does nothing.
            if (!String.IsNullOrEmpty(WebService.Empresa.UrlWebSelectorColorHex))
            {
                if(HerramientaWebSelectorColorHexViewModel.webViewPage == null) { 
                     HerramientaWebSelectorColorHexViewModel.webViewPage = new WebViewPage("Copie el color HEX", WebService.Empresa.UrlWebSelectorColorHex);
                }
                await this.Navigation.PushAsync(HerramientaWebSelectorColorHexViewModel.webViewPage);
            }
        }
        #endregion
    }
}

// Sustituto de Rg.Plugins.Popup: una pila de ventanas emergentes sobre la página principal que aparecen y desaparecen como en el teléfono.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// Empty in this stub; the real PopupPage adds animation, closing on a background tap and
    /// system padding.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigationEnPila : IPopupNavigation
    {
        readonly List<PopupPage> pila = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => pila;

        /// <summary>
        /// Here animate is ignored and nothing is drawn; the page only gets a parent and its
        /// appearing event.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (pila.Contains(page))
                throw new InvalidOperationException("The page has been pushed already.");
            pila.Add(page);
            page.Parent = Application.Current?.MainPage;
            page.IsPlatformEnabled = true;
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (pila.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            var page = pila[pila.Count - 1];
            pila.Remove(page);
            ((IPageController)page).SendDisappearing();
            page.IsPlatformEnabled = false;
            page.Parent = null;
            return Task.CompletedTask;
        }
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; set; } = new PopupNavigationEnPila();
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class PopupNavigationExtensions
    {
    }
}

/*
 * Shell search handler that empties its suggestion list when the query goes blank and waits after
 * a selection before reading the Shell state. BusquedasSugeridas and SelectedItemNavigationTarget
 * are set by callers. GetNavigationTarget maps that target type back to its registered route key
 * through AppShell.Routes.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Fenroza.Helpers;
using Fenroza.Lib.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
    public class BuscadorHandler : SearchHandler
    {
        public System.Collections.Generic.IList<BusquedaSugerida> BusquedasSugeridas { get; set; }
        public System.Type SelectedItemNavigationTarget { get; set; }
        protected override void OnQueryChanged(string oldValue, string newValue)
        {
            base.OnQueryChanged(oldValue, newValue);
            // A null, empty or whitespace-only query clears ItemsSource, so suggestions from the
            // previous text are not left on screen.
            if (string.IsNullOrWhiteSpace(newValue))
            {
                ItemsSource = null;
            }
        }
        protected override async void OnItemSelected(object item)
        {
            base.OnItemSelected(item);
            // The one-second wait runs after the base selection handling, so the Shell state is
            // read only after that delay.
            await Task.Delay(1000);

            _ = (Application.Current.MainPage as Shell).CurrentState;
        }
        string GetNavigationTarget()
        {
            // Returns the key of the first route entry whose value equals
            // SelectedItemNavigationTarget. With no match, FirstOrDefault yields the default entry
            // and its key.
            return (Shell.Current as Views.AppShell).Routes.FirstOrDefault(route => route.Value.Equals(SelectedItemNavigationTarget)).Key;
        }

    }
}

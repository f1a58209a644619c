/*
 * Rebuilds a row of icon images each time the view's binding context changes, adding one image per
 * source string on the bound menu item view model.
 */
using System;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuDelUsuarioItemIconosVisualesView : ContentView
	{
		public MenuDelUsuarioItemIconosVisualesView()
		{
			InitializeComponent();
            // Subscribing in the constructor makes every later context assignment rebuild the row,
            // not only the first one.
            BindingContextChanged += MenuDelUsuarioItemIconosVisualesView_BindingContextChanged;
		}

        void MenuDelUsuarioItemIconosVisualesView_BindingContextChanged(object sender, EventArgs e)
        {
            // One icon a source, 25 wide plus its margins: the 31 that WidthColumnIconosVisuales reserves for each.
            iconosVisuales.Children.Clear();
            // A null or differently typed context leaves the row empty, since it was cleared just
            // above.
            if (BindingContext is MenuDelUsuarioItemViewModel item)
            {
                foreach (string source in item.SourceIconosVisuales)
                {
                    iconosVisuales.Children.Add(new Image { Source = source, WidthRequest = 25, HeightRequest = 25, Margin = new Thickness(3, 0) });
                }
            }
        }
    }
}

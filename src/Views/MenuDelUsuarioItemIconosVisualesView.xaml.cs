using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuDelUsuarioItemIconosVisualesView : ContentView
	{
		/// <summary>
		/// No binding is set on this view in the menu row, so it inherits the row's binding context
		/// and changes whenever that context changes.
		/// </summary>
		public MenuDelUsuarioItemIconosVisualesView()
		{
			InitializeComponent();
            BindingContextChanged += MenuDelUsuarioItemIconosVisualesView_BindingContextChanged;
		}

        void MenuDelUsuarioItemIconosVisualesView_BindingContextChanged(object sender, EventArgs e)
        {
        }
    }
}

/*
 * Content view around a picker of Aplicacion items with a tappable equis element. Tapping equis
 * clears the selection, and each selection change shows or collapses equis and its column. GetId
 * and GetNombre read the selected item, returning 0 or an empty string when nothing is selected.
 * Seleccionar picks an item by its Id.
 */
using Fenroza.Lib.Model;
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FiltroAplicaciones : ContentView
	{
        public FiltroAplicaciones()
        {
            InitializeComponent();
            aplicaciones.SelectedIndexChanged += EmpresaGrupo_SelectedIndexChanged;

            var gesture = new TapGestureRecognizer();
            gesture.Tapped += OnTappedObjeto;
            equis.GestureRecognizers.Add(gesture);
        }


        private void OnTappedObjeto(object sender, EventArgs e)
        {
            // Setting SelectedIndex to -1 raises SelectedIndexChanged, and that handler then hides
            // equis.
            if (sender.Equals(equis))
            {
                aplicaciones.SelectedIndex = -1;
            }
        }


        private void EmpresaGrupo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (aplicaciones.SelectedIndex == -1)
            {
                // Width 0 collapses the column so the hidden equis takes no space. Width 30
                // reserves room for it when it is shown.
                columnaEquis.Width = 0;
                equis.IsVisible = false;
            }
            else
            {
                columnaEquis.Width = 30;
                equis.IsVisible = true;
            }
        }

        public int GetId() { 

            if(aplicaciones.SelectedIndex==-1){
                return 0;
            }

            return (aplicaciones.SelectedItem as Aplicacion).Id;
        }

        internal void Seleccionar(int apiKeyId)
        {
            // i counts positions in ItemsSource to match the picker's index. If apiKeyId 7 is the
            // Id of the third item, i is 2 and SelectedIndex becomes 2. With no match, or a null
            // ItemsSource, the selection stays as it was.
            int i = 0;

            if (aplicaciones.ItemsSource != null) {
                foreach (var registro in aplicaciones.ItemsSource)
                {
                    if (((Aplicacion)registro).Id.Equals(apiKeyId))
                    {
                        aplicaciones.SelectedIndex = i;
                        return;
                    }

                    i++;
                }
            }
        }

        public string GetNombre()
        {
            if (aplicaciones.SelectedIndex == -1)
            {
                return "";
            }

            return (aplicaciones.SelectedItem as Aplicacion).Nombre;
        }

      
    }
}

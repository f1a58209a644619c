/*
 * Content view pairing the empresaGrupo selector with a tappable equis element that clears its
 * selection. Tapping equis sets SelectedIndex to -1, which raises SelectedIndexChanged, collapsing
 * columnaEquis and hiding equis; any real selection widens the column and shows equis again.
 * GetId, GetNombre and Seleccionar let callers read or set the chosen EmpresaGrupo.
 */
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiltroGrupoDeEmpresas : ContentView
    {
        public FiltroGrupoDeEmpresas()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, since the XAML-declared fields are only
            // assigned from then on.
            this.empresaGrupo.SelectedIndexChanged += EmpresaGrupo_SelectedIndexChanged;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTappedObjeto;
            equis.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void OnTappedObjeto(object sender, System.EventArgs e)
        {
            if (sender.Equals(equis))
            {
                empresaGrupo.SelectedIndex = -1;
            }
        }

        private void EmpresaGrupo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (empresaGrupo.SelectedIndex == -1)
            {
                this.columnaEquis.Width = 0;
                this.equis.IsVisible = false;
            }
            else
            {
                this.columnaEquis.Width = 30;
                this.equis.IsVisible = true;
            }
        }

        public int GetId()
        {
            // With no selection, GetId returns 0 instead of throwing.
            if (empresaGrupo.SelectedIndex == -1)
            {
                return 0;
            }
            EmpresaGrupo empresaGrupoSeleccionado;
            empresaGrupoSeleccionado = (empresaGrupo.SelectedItem as EmpresaGrupo);
            return empresaGrupoSeleccionado.Id;
        }

        public string GetNombre()
        {
            if (empresaGrupo.SelectedIndex == -1)
            {
                return "";
            }
            EmpresaGrupo empresaGrupoSeleccionado;
            empresaGrupoSeleccionado = (empresaGrupo.SelectedItem as EmpresaGrupo);
            return empresaGrupoSeleccionado.Nombre;
        }

        internal void Seleccionar(int empresaGrupoId)
        {
            if (this.empresaGrupo.ItemsSource != null)
            {
                // i tracks the item's position in ItemsSource; for Ids 5, 8 and 12, Seleccionar(8)
                // selects index 1. A null ItemsSource or no match leaves the selection unchanged.
                int i = 0;
                foreach (var item in this.empresaGrupo.ItemsSource)
                {
                    // Each item is cast to EmpresaGrupo, so any other item type throws
                    // InvalidCastException.
                    if (((EmpresaGrupo)item).Id.Equals(empresaGrupoId))
                    {
                        this.empresaGrupo.SelectedIndex = i;
                        return;
                    }
                    i++;
                }
            }
        }
    }
}

/*
 * A view showing one branch's work schedule, bound to a view model built from the parent branch
 * form's view model and that schedule.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class EmpresaRegistroSucursalHorarioDeTrabajoView : ContentView
  {
    public EmpresaRegistroSucursalHorarioDeTrabajoView(EmpresaRegistroFormSucursalViewModel EmpresaRegistroFormSucursalViewModel, SucursalHorarioDeTrabajo SucursalHorarioDeTrabajo)
    {

      // The binding context is set before InitializeComponent, so the XAML's bindings already have
      // their source when they are created.
      this.BindingContext = new EmpresaRegsitroSucursalHorarioDeTrabajoViewModel(EmpresaRegistroFormSucursalViewModel, SucursalHorarioDeTrabajo);
      InitializeComponent();

    }
  }
}

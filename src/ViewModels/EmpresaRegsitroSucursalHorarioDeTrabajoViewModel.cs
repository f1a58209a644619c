/*
 * Lets the user edit one working-hours block of a branch. Each bindable property reads and writes
 * directly on the SucursalHorarioDeTrabajo passed in, so edits land on that object without a
 * separate save step. The day list and the removal of the block both belong to the parent
 * EmpresaRegistroFormSucursalViewModel, and this view model only asks for confirmation before
 * handing the block back to it.
 */
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.Model;
using System.Collections.Generic;
using System.Windows.Input;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Fenroza.ViewModels
{
    public class EmpresaRegsitroSucursalHorarioDeTrabajoViewModel : ViewModelBase
    {
        /// <summary>
        /// The block under edit; every property below reads and writes this one object, which the
        /// parent also holds.
        /// </summary>
        SucursalHorarioDeTrabajo SucursalHorarioDeTrabajo;

        EmpresaRegistroFormSucursalViewModel EmpresaRegistroFormSucursalViewModel;

        public EmpresaRegsitroSucursalHorarioDeTrabajoViewModel(EmpresaRegistroFormSucursalViewModel EmpresaRegistroFormSucursalViewModel, SucursalHorarioDeTrabajo SucursalHorarioDeTrabajo)
        {
            this.EmpresaRegistroFormSucursalViewModel= EmpresaRegistroFormSucursalViewModel;
            this.SucursalHorarioDeTrabajo= SucursalHorarioDeTrabajo;
        }


        /// <summary>
        /// Read through on every access rather than stored here, so this view always sees the list
        /// the parent holds at that moment.
        /// </summary>
        public List<DiaDeLaSemana> DiasDeLaSemana
        {
            get { return EmpresaRegistroFormSucursalViewModel.DiasDeLaSemana; }
           
        }

        private DiaDeLaSemana _DiaDeLaSemanaSeleccionado;
        public DiaDeLaSemana DiaDeLaSemanaSeleccionado
        {
            // The day comes from the block's DiaNumero, not from the backing field: with DiaNumero
            // 3, the list entry whose Numero is 3 is returned even if nothing was picked here. The
            // backing field is only returned when the list is null or no entry matches.
            get
            {
                if (DiasDeLaSemana != null)
                {
                    foreach (DiaDeLaSemana diaDeLaSemana in DiasDeLaSemana)
                    {
                        if (diaDeLaSemana.Numero.Equals(SucursalHorarioDeTrabajo.DiaNumero))
                        {
                            return diaDeLaSemana;
                        }
                    }
                }
                return _DiaDeLaSemanaSeleccionado;
            }
            set
            {
                _DiaDeLaSemanaSeleccionado = value;
                // A null selection leaves DiaNumero and DiaNombre as they were, so the getter
                // still finds the old day.
                if (_DiaDeLaSemanaSeleccionado != null)
                {
                    SucursalHorarioDeTrabajo.DiaNumero= _DiaDeLaSemanaSeleccionado.Numero;
                    SucursalHorarioDeTrabajo.DiaNombre= _DiaDeLaSemanaSeleccionado.Nombre;
                }
                RaisePropertyChanged("DiaDeLaSemanaSeleccionado");
            }
        }

        /// <summary>
        /// The hour and minute setters store whatever value the picker sends, with no range check
        /// here.
        /// </summary>
        public int BloqueHoraInicio
        {
            get { return SucursalHorarioDeTrabajo.HoraInicioHora; }
            set { 
                SucursalHorarioDeTrabajo.HoraInicioHora= value;
                RaisePropertyChanged("BloqueHoraInicio");
            }
        }

        public int BloqueMinutosInicio
        {
            get { return SucursalHorarioDeTrabajo.HoraInicioMinutos; }
            set {
                SucursalHorarioDeTrabajo.HoraInicioMinutos = value;
                RaisePropertyChanged("BloqueMinutosInicio");
            }
        }

        public int BloqueHoraFinal
        {
            get { return SucursalHorarioDeTrabajo.HoraFinalHora; }
            set {
                SucursalHorarioDeTrabajo.HoraFinalHora= value;
                RaisePropertyChanged("BloqueHoraFinal");
            }
        }

        public int BloqueMinutosFinal
        {
            get { return SucursalHorarioDeTrabajo.HoraFinalMinutos; }
            set {
                SucursalHorarioDeTrabajo.HoraFinalMinutos = value;
                RaisePropertyChanged("BloqueMinutosFinal");
            }
        }

        public ICommand CommandEliminarBloqueDeTrabajo => new DelegateCommand(async () => await EliminarBloqueDeTrabajoAsync());
        public async Task EliminarBloqueDeTrabajoAsync()
        {
            // Only the "Si" answer, which DisplayAlert returns as true, goes on to the parent's
            // removal.
            if (await Application.Current.MainPage.DisplayAlert("Confirmar eliminación", "¿Realmente desea elimiar el bloque de hora '" + SucursalHorarioDeTrabajo?.ToString() + "'?", "Si", "No")) 
            {
                EmpresaRegistroFormSucursalViewModel.EliminarBloqueDeTrabajo(SucursalHorarioDeTrabajo);
            }
        }

    }
}

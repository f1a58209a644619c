/*
 * Backs one star in a rating control: it shows a fixed glyph, exposes the score of the rating type
 * it stands for, and on tap passes that type to the ICalificacion owner's
 * SeleccionarCalificacionAsync.
 */
using System;
using System.Windows.Input;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels
{
	public class CalificacionEstrellaViewModel : ViewModelBase
    {
        ICalificacion Calificacion;
        TipoDeCalificacion tipoDeCalifacion;

        /// <summary>
        /// Leaves both fields null; tapping a star built this way does nothing because the command
        /// checks the rating type first.
        /// </summary>
        public CalificacionEstrellaViewModel(){}

        public CalificacionEstrellaViewModel(ICalificacion calificacion, TipoDeCalificacion tipoDeCalifacion)
        {
            this.Calificacion = calificacion;
            this.tipoDeCalifacion = tipoDeCalifacion;
        }

        public string IconAwesome
        {
            get { return "\uf005"; }
        }

        public ICommand CommandSeleccionarCalificacion
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await SeleccionarCalificacionAsync();
                });
            }
        }

        public int Puntaje
        {
            get { return tipoDeCalifacion.Puntaje; }
        }

        async System.Threading.Tasks.Task SeleccionarCalificacionAsync()
        {
            if(tipoDeCalifacion != null)
            {
                await Calificacion.SeleccionarCalificacionAsync(tipoDeCalifacion);
            }
        }
    }
}

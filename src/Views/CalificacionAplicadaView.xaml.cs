/*
 * Shows a row of stars for a rating in two ways. When Calificaciones is bound,
 * DibujarEstrellasParaCalificar draws one gray star per TipoDeCalificacion, each given this view
 * and its type. When Puntaje is bound, RecargarCalificacion draws five fixed stars colored up to
 * the score. Both rebuild the estrellas container and listEstrellas together and append
 * labelDescripcion after the stars. The CLR setters only store fields, so redrawing happens in the
 * bindable-property callbacks, which run through bindings or SetValue.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalificacionAplicadaView : ContentView, ICalificacion {
        /// <summary>
        /// Built in code rather than XAML so both drawing methods can add it as the last child
        /// after the stars; it shows either the Descripcion or the selected type's Nombre in
        /// parentheses.
        /// </summary>
        public Label labelDescripcion { get; set; }
        /// <summary>
        /// Mirrors the stars currently in estrellas, so recoloring and selection can walk them
        /// without touching the label.
        /// </summary>
        public List<CalificacionEstrellaView> listEstrellas { get; set; }
        /// <summary>
        /// Receives every selection through the TipoDeCalificacionSeleccionada setter, so it must
        /// be assigned before any selection is made.
        /// </summary>
        public IObjetoCalificado ObjetoCalificado { get; set; }

        public CalificacionAplicadaView() {
            InitializeComponent();

            labelDescripcion = new Label();
            listEstrellas = new List<CalificacionEstrellaView>();
        }

        #region Propiedades

        private String _Descripcion = "";
        public String Descripcion {
            get {
                return _Descripcion;
            }
            set {
                _Descripcion = value;
            }
        }

        private int _Puntaje = 0;
        public int Puntaje {
            get {
                return _Puntaje;
            }
            set {
                _Puntaje = value;
            }
        }
        private string _Color = "#FFFFFF";
        public string Color {
            get {
                return _Color;
            }
            set {
                _Color = value;
            }
        }

        private List<TipoDeCalificacion> _Calificaciones;
        public List<TipoDeCalificacion> Calificaciones {
            get {
                return _Calificaciones;
            }

            set {
                _Calificaciones = value;
            }
        }

        private TipoDeCalificacion _TipoDeCalificacionSeleccionada;
        public TipoDeCalificacion TipoDeCalificacionSeleccionada {
            get {
                return _TipoDeCalificacionSeleccionada;
            }

            // Writes through to ObjetoCalificado, so a value that arrives before ObjetoCalificado
            // is assigned throws a NullReferenceException.
            set {
                _TipoDeCalificacionSeleccionada = value;
                ObjetoCalificado.TipoDeCalificacionSeleccionada = value;
            }
        }

        #endregion //Propiedades

        #region BindableProperty

        public static readonly BindableProperty DescripcionProperty =
        BindableProperty.Create(nameof(Descripcion), typeof(string), typeof(CalificacionAplicadaView), "", BindingMode.TwoWay,
            null, null, DescripcionPropertyChanged);
        /// <summary>
        /// Wraps a non-empty value in parentheses after a leading space, so "X" becomes " (X)";
        /// null or empty clears the label.
        /// </summary>
        private static void DescripcionPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CalificacionAplicadaView control = (CalificacionAplicadaView)bindable;
            control.Descripcion = (String)newValue;
            if (String.IsNullOrEmpty(control.Descripcion)) {
                control.labelDescripcion.Text = "";
            } else {
                control.labelDescripcion.Text = " (" + control.Descripcion + ")";
            }
        }

        public static readonly BindableProperty PuntajeProperty =
        BindableProperty.Create(nameof(Puntaje), typeof(int), typeof(CalificacionAplicadaView), 0, BindingMode.TwoWay,
            null, null, PuntajePropertyChanged);
        /// <summary>
        /// Redraws the five fixed stars with the current Color; a score of 0 or less leaves the row
        /// empty.
        /// </summary>
        private static void PuntajePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CalificacionAplicadaView control = (CalificacionAplicadaView)bindable;
            control.Puntaje = (int)newValue;
            control.RecargarCalificacion();
        }

        public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(string), typeof(CalificacionAplicadaView), "#FFFFFF", BindingMode.TwoWay,
            null, null, ColorPropertyChanged);
        /// <summary>
        /// Recolors the label, but among the stars only those flagged IsAplicarColor take the new
        /// color; the stars from DibujarEstrellasParaCalificar carry false and are painted gray.
        /// </summary>
        private static void ColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CalificacionAplicadaView control = (CalificacionAplicadaView)bindable;
            control.Color = (String)newValue;
            control.labelDescripcion.TextColor = Xamarin.Forms.Color.FromHex(control.Color);
            foreach (CalificacionEstrellaView item in control.listEstrellas) {
                if (item.IsAplicarColor) {
                    item.Color = Xamarin.Forms.Color.FromHex(control.Color);
                } else {
                    item.Color = Xamarin.Forms.Color.Gray;
                }
            }
        }

        public static readonly BindableProperty CalificacionesProperty =
        BindableProperty.Create(nameof(Calificaciones), typeof(List<TipoDeCalificacion>), typeof(CalificacionAplicadaView), null, BindingMode.TwoWay,
            null, null, CalificacionesPropertyChanged);
        /// <summary>
        /// Rebuilds the row of stars; Calificaciones must not be null here, because the redraw
        /// iterates over it.
        /// </summary>
        private static void CalificacionesPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CalificacionAplicadaView control = (CalificacionAplicadaView)bindable;
            control.Calificaciones = (List<TipoDeCalificacion>)newValue;
            control.DibujarEstrellasParaCalificar();
        }

        public static readonly BindableProperty TipoDeCalificacionSeleccionadaProperty =
        BindableProperty.Create(nameof(TipoDeCalificacionSeleccionada), typeof(TipoDeCalificacion), typeof(CalificacionAplicadaView), null, BindingMode.TwoWay,
            null, null, TipoDeCalificacionSeleccionadaPropertyChanged);
        private static void TipoDeCalificacionSeleccionadaPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            CalificacionAplicadaView control = (CalificacionAplicadaView)bindable;
            control.TipoDeCalificacionSeleccionada = (TipoDeCalificacion)newValue;
        }

        #endregion //BindableProperty

        /// <summary>
        /// Clears the label text so a name from an earlier selection does not linger, then adds one
        /// gray, unflagged star per type in list order; the label and centering are applied only
        /// when at least one star exists.
        /// </summary>
        private void DibujarEstrellasParaCalificar() {
            estrellas.Children.Clear();
            listEstrellas.Clear();
            labelDescripcion.Text = "";

            foreach (var item in Calificaciones) {
                var est = new CalificacionEstrellaView(this, item);
                est.IsAplicarColor = false;
                est.Color = Xamarin.Forms.Color.Gray;
                listEstrellas.Add(est);
                estrellas.Children.Add(est);
            }

            if (Calificaciones.Count > 0) {
                estrellas.JustifyContent = FlexJustify.Center;
                estrellas.Children.Add(labelDescripcion);
            }
        }

        /// <summary>
        /// Unlike DibujarEstrellasParaCalificar, this keeps the label text, so a Descripcion set
        /// earlier stays visible.
        /// </summary>
        private void RecargarCalificacion() {
            estrellas.Children.Clear();
            listEstrellas.Clear();

            if (Puntaje > 0) {
                // Always builds five stars. For Puntaje 3, stars 1 to 3 take Color with
                // IsAplicarColor true, so later Color changes reach them, and stars 4 and 5 stay
                // gray. A Puntaje above 5 colors all five.
                for (int i = 1; i <= 5; i++) {
                    CalificacionEstrellaView estrella = new CalificacionEstrellaView();
                    if (i <= Puntaje) {
                        estrella.Color = Xamarin.Forms.Color.FromHex(Color);
                        estrella.IsAplicarColor = true;
                    } else {
                        estrella.IsAplicarColor = false;
                        estrella.Color = Xamarin.Forms.Color.Gray;
                    }

                    listEstrellas.Add(estrella);
                    estrellas.Children.Add(estrella);
                }
                estrellas.Children.Add(labelDescripcion);
            }
        }

        /// <summary>
        /// Colors every star whose own Puntaje is at or below the chosen type's Puntaje and grays
        /// the rest. For example, a type with Puntaje 2 colors the stars with Puntaje 1 and 2 in
        /// that type's Color. It then shows the type's Nombre and records the type as the
        /// selection.
        /// </summary>
        public async Task SeleccionarCalificacionAsync(TipoDeCalificacion tipoDeCalifacion) {

            foreach (var item in listEstrellas) {
                if (item.Puntaje <= tipoDeCalifacion.Puntaje) {
                    item.Color = Xamarin.Forms.Color.FromHex(tipoDeCalifacion.Color);
                } else {
                    item.Color = Xamarin.Forms.Color.Gray;
                }
            }

            labelDescripcion.TextColor = Xamarin.Forms.Color.FromHex(tipoDeCalifacion.Color);
            labelDescripcion.Text = " (" + tipoDeCalifacion.Nombre + ")";
            TipoDeCalificacionSeleccionada = tipoDeCalifacion;
        }
    }
}

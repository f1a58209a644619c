/*
 * Map page whose view model wraps the customMap control, and callers use it to add pins, recenter
 * the map and overlay labels. Each pin is stored in ListPin and also added to the map's Pins, and
 * the view model records the last centered position.
 */
using Fenroza.CustomControls;
using Fenroza.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoogleMapContent : ContentPage
    {
        private List<CustomPin> ListPin;

        public GoogleMapContent()
        {
            InitializeComponent();

            BindingContext = new GoogleMapViewModel(customMap);
            ListPin = new List<CustomPin>();
        }

        /// <summary>
        /// Write-only, it forwards to the view model assigned in the constructor.
        /// </summary>
        public bool IsTrazarRuta { set { ((GoogleMapViewModel)BindingContext).IsTrazarRuta = value; } }


        public void AddPin(CustomPin pin)
        {
            ListPin.Add(pin);
            // Reassigns the same growing list each time, so CustomPins holds every pin added so
            // far.
            customMap.CustomPins = ListPin;
            customMap.Pins.Add(pin);
        }

        public void MoveToRegion(double latidud, double longitud, double distancia = 1)
        {
            // The radius is in miles, so the default of 1 spans one mile around the point.
            customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latidud, longitud), Distance.FromMiles(distancia)));

            var vmGooggleMap = (GoogleMapViewModel)BindingContext;
            vmGooggleMap.UltimoPuntoLatitud = latidud;
            vmGooggleMap.UltimoPuntoLongitud = longitud;
        }

        public void AddTitulo(string _Text, double _FontSize, FontAttributes _FontAttributes, Color _TextColor)
        {            
            var vistaAbsolute = vista.Children;
            vistaAbsolute.Add(new Label()
            {
                IsEnabled = false,
                Text = _Text,
                FontSize = _FontSize,
                FontAttributes = _FontAttributes,
                TextColor = _TextColor
            });
        }
    }
}

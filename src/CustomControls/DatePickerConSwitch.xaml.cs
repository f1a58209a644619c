/*
 * Content view pairing a date picker with a switch that decides whether the picker is editable.
 * setFecha loads a date from text and sets the switch to match. getFecha returns the date as
 * yyyy-MM-dd, or the text "null" when the switch is off.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DatePickerConSwitch : ContentView
	{
		public DatePickerConSwitch ()
		{
			InitializeComponent ();

            // The handler is attached before IsToggled is set, so if that assignment changes the
            // value, Habilitado_Toggled runs and the picker's enabled state follows the switch.
            habilitado.Toggled += Habilitado_Toggled;
            habilitado.IsToggled = true;

        }

        private void Habilitado_Toggled(object sender, ToggledEventArgs e)
        {
            fecha.IsEnabled = habilitado.IsToggled;
        }

        public void setFecha(string xfecha)
        {
            try
            {
                // Null or empty input turns the switch off. Unparsable input leaves the previous
                // date and disables the picker, while the switch is still turned on.
                if (string.IsNullOrEmpty(xfecha))
                {
                    fecha.IsEnabled = false;
                    habilitado.IsToggled = false;
                }
                else
                {
                    // DateTime.Parse uses the current culture. Text it cannot read throws and
                    // falls into the catch below.
                    fecha.Date = DateTime.Parse(xfecha );
                    habilitado.IsToggled = true;
                }

            }
            catch (Exception)
            {
                fecha.IsEnabled = false;
                habilitado.IsToggled = true;
            }                        

        }

        public string getFecha() 
        {
            if (habilitado.IsToggled)
            {
                return fecha.Date.ToString("yyyy-MM-dd");
            }            

            // Returns the four-letter string "null", not a null reference, so callers always
            // receive a string.
            return "null";
        }
    }
}

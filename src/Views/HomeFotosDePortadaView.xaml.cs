/*
 * Content view that acts as its own binding source and, when constructed, schedules a repeating
 * eight-second timer on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeFotosDePortadaView : ContentView
    {
        bool IsEnableTransicionAumatica { get; set; }

        public HomeFotosDePortadaView()
        {
            // Set before InitializeComponent so that compiled XAML bindings resolve against this
            // view's own properties when they are first created.
            BindingContext = this;
            InitializeComponent();

            IsEnableTransicionAumatica = false;

            ActivarTransicionAutomatica();
        }

        private void ActivarTransicionAutomatica()
        {
            // Any exception from scheduling the timer is swallowed, so the constructor still
            // finishes.
            try
            {
                // Returning true tells Xamarin.Forms to keep repeating the callback every eight
                // seconds.
                Device.StartTimer(TimeSpan.FromSeconds(8), () =>
                {
                    return true;
                });
            }
            catch (Exception)
            {
            }
        }

        private int GetSiguientePosicion()
        {
            return 0;
        }


        private void Timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            
        }

        public List<Fenroza.ViewModels.HomeFotoDePortadaViewModel> ListadoAleatario
        {
            get
            {
                return null;
            }
        }

        public async Task LoadFotos()
        {
           
        }

        public void Recargar()
        {
           
        }
    }
}

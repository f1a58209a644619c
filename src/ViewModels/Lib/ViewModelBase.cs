/*
 * Base view model that raises PropertyChanged for its busy and status-banner properties and offers
 * two helpers that give the banner a loading or a success look. Each setter stores its value and
 * raises the event every time, even when the value is unchanged. InitializeAsync is a virtual hook
 * whose default does nothing and completes at once.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Fenroza.Lib.Interfaces;

namespace Fenroza.ViewModels.Lib
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public DelegateCommand _myCommand;

        private bool _IsBusy;
        private string _StatusOperacionViewIconAwesome;
        private bool _StatusOperacionViewIsVisible;
        private string _StatusOperacionViewColor;
        private bool _IsVisibleRealizarOperacion;

        public Xamarin.Forms.INavigation Navigation { get; set; }
        public IViewModel ViewModel { get; set; }
        public bool IsEjecutarNextCommand { get; set; }

        public ViewModelBase()
        {
            // Defaults: the banner is hidden and green, the operation control is visible, and the
            // view model is not busy.
            IsEjecutarNextCommand = true;
            StatusOperacionViewIsVisible = false;
            StatusOperacionViewColor = "Green";
            IsVisibleRealizarOperacion = true;
            IsBusy = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string StatusOperacionViewIconAwesome
        {
            get { return this._StatusOperacionViewIconAwesome; }
            set
            {
                this._StatusOperacionViewIconAwesome = value;
                this.RaisePropertyChanged("StatusOperacionViewIconAwesome");
            }
        }

        public bool StatusOperacionViewIsVisible
        {
            get { return this._StatusOperacionViewIsVisible; }
            set
            {
                this._StatusOperacionViewIsVisible = value;
                this.RaisePropertyChanged("StatusOperacionViewIsVisible");
            }
        }

        public string StatusOperacionViewColor
        {
            get { return this._StatusOperacionViewColor; }
            set
            {
                this._StatusOperacionViewColor = value;
                this.RaisePropertyChanged("StatusOperacionViewColor");
            }
        }

        public bool IsVisibleRealizarOperacion
        {
            get { return this._IsVisibleRealizarOperacion; }
            set
            {
                this._IsVisibleRealizarOperacion = value;
                this.RaisePropertyChanged("IsVisibleRealizarOperacion");
            }
        }

        public bool IsBusy
        {
            get { return this._IsBusy; }
            set
            {
                this._IsBusy = value;
                this.RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// The setters here pass their names explicitly; a call with no argument from inside a
        /// property gets that property's name through CallerMemberName.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Turns the banner orange and sets IsVisibleRealizarOperacion to false.
        /// StatusOperacionViewExitoso does not set it back, so after loading and then success it
        /// stays false until something else sets it.
        /// </summary>
        public void StatusOperacionViewLoading()
        {
            this.StatusOperacionViewIsVisible = true;
            this.StatusOperacionViewColor = "Orange";
            this.StatusOperacionViewIconAwesome = "\uF110";
            this.IsVisibleRealizarOperacion = false;
        }

        /// <summary>
        /// Reuses the banner shown by the loading helper, switching only its color and icon.
        /// </summary>
        public void StatusOperacionViewExitoso()
        {
            this.StatusOperacionViewIsVisible = true;
            this.StatusOperacionViewColor = "Green";
            this.StatusOperacionViewIconAwesome = "\uF164";
        }


        public virtual Task InitializeAsync(object navigationData = null)
        {
            // Task.FromResult(false) serves as an already completed Task; overrides can replace it
            // with real loading driven by navigationData.
            return Task.FromResult(false);
        }
    }
}

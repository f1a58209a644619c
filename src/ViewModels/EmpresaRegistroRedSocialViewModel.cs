/*
 * Wraps one RedSocial model for a list row, with read-only properties that read straight from the
 * model and a combined status string. Two commands act on the entry: one pushes the edit form
 * page, and one opens the entry's Url on the device.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.Model;
using System.Threading.Tasks;
using Fenroza.Views;
using Acr.UserDialogs;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroRedSocialViewModel : ViewModelBase
    {
        /// <summary>
        /// The parent list view model and the RedSocial both come from the constructor and are
        /// passed together to the edit form page.
        /// </summary>
        EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel;
        RedSocial RedSocial;

        public EmpresaRegistroRedSocialViewModel(INavigation navigation, EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel, RedSocial RedSocial)
        {
            Navigation = navigation;
            this.EmpresaRegistroRedesSocialesViewModel = EmpresaRegistroRedesSocialesViewModel;
            this.RedSocial = RedSocial;
        }

        public string SourceIcono
        {
            get
            {
                return RedSocial.SourceIcono;
            }
        }

        public string Nombre
        {
            get
            {
                return RedSocial.Nombre;
            }
        }

        public string Url
        {
            get
            {
                return RedSocial.Url;
            }
        }

        public string TextIsActivaAndCantVisualizaciones
        {
            get
            {
                // For example, IsActiva true and ContViews 12 give "Activa: Si    Cant.
                // visualizaciones: 12". Nothing in this class raises a change notification for
                // this text.
                return "Activa: " + (RedSocial.IsActiva ? "Si" : "No") + "    Cant. visualizaciones: "  + RedSocial.ContViews;
            } 
        }

        #region CommandEditarRedSocial
        /// <summary>
        /// Each read of the property builds a new DelegateCommand around the same async method.
        /// </summary>
        public ICommand CommandEditarRedSocial { get { return new DelegateCommand(async () => { await EditarRedSocialAsync(); }); } }
        public async Task EditarRedSocialAsync()
        {
            // The page gets the parent list view model and this same RedSocial instance, not a
            // copy made here.
            await Navigation.PushAsync(new EmpresaRegistroFormRedSocialPage(EmpresaRegistroRedesSocialesViewModel, RedSocial));
        }
        #endregion

        #region CommandAbriUrl
        public ICommand CommandAbriUrl { get { return new DelegateCommand(async () => { await AbriUrlAsync(); }); } }
        public async Task AbriUrlAsync()
        {
            // An empty or null Url opens nothing; a non-empty one that is not an absolute URI
            // opens nothing either.
            Uri uri;
            if (!String.IsNullOrEmpty(RedSocial.Url) && Uri.TryCreate(RedSocial.Url, UriKind.Absolute, out uri))
            {
                Device.OpenUri(uri);
            }
        }

        #endregion
    }
}

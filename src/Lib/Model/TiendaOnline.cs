/*
 * Aggregates an online store's data: company, session, cover photos, cover hashtags, featured
 * products, social networks, payment methods and assigned permission ids. Each ...ConViewModel
 * method builds a fresh ObservableCollection on every call by wrapping each model in its view
 * model, so callers get new objects each time. The two web service results are converted only when
 * present and successful. Both first have their photo paths completed, so the view models receive
 * full sources. The plain lists are wrapped as they are.
 */
using Fenroza.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenroza.Lib.Model
{
   public class TiendaOnline
   {
      /// <summary>
      /// Empresa and UserSesion get no default in the constructor and stay null until assigned.
      /// </summary>
      public Empresa                      Empresa                    { get; set; }
      public UserSesion                   UserSesion                 { get; set; }
      public ResultadoFotosDePortada      FotosDePortadas            { get; set; }
      public List<Hashtag>                HashtagsDePortada          { get; set; }
      public RespuestaBuscadorDeProductos RespuestaProductosDestacados { get; set; }
      public List<RedSocial>              RedesSociales              { get; set; }
      public List<MedioDePagoAceptado>    MediosDePagosAceptados     { get; set; }
      /// <summary>
      /// Plain int ids, comparable with Permiso's static ids.
      /// </summary>
      public List<int>                    PermisosAsignados          { get; set; }
      //------------------------------------------------------------------
      public TiendaOnline()
      {
         // MediosDePagosAceptados starts empty here, so its helper works before the list is
         // assigned.
         FotosDePortadas            = new ResultadoFotosDePortada();
         HashtagsDePortada          = new List<Hashtag>();
         RespuestaProductosDestacados = new RespuestaBuscadorDeProductos();
         RedesSociales              = new List<RedSocial>();
         MediosDePagosAceptados     = new List<MedioDePagoAceptado>();
         PermisosAsignados          = new List<int>();
      }
      //------------------------------------------------------------------
      public ObservableCollection<HomeFotoDePortadaViewModel> FotosDePortadasConViewModel()
      {
         ObservableCollection<HomeFotoDePortadaViewModel> fotosConViewModel = new ObservableCollection<HomeFotoDePortadaViewModel>();
         // A null or failed result yields an empty collection rather than an error.
         if (FotosDePortadas != null && FotosDePortadas.IsOperacionExitosa)
         {
            // Runs before wrapping so each view model receives photos with their position text and
            // full Source.
            FotosDePortadas.EstablecerSourceInFotos();

            foreach (FotoDePortada foto in this.FotosDePortadas.Fotos)
            {
               fotosConViewModel.Add(new HomeFotoDePortadaViewModel(foto));
            }
         }
         return fotosConViewModel;
      }
      //------------------------------------------------------------------
      public ObservableCollection<FiltroHashtagViewModel> HashtagsDePortadaConViewModel()
      {
         ObservableCollection<FiltroHashtagViewModel> hashtagsConViewModels = new ObservableCollection<FiltroHashtagViewModel>();
         // Assumes the list is not null; the constructor fills it, so it must not be reassigned to
         // null.
         foreach (Hashtag hashtag in this.HashtagsDePortada)
         {
            hashtagsConViewModels.Add(new FiltroHashtagViewModel(hashtag));
         }
         return hashtagsConViewModels;
      }
      //------------------------------------------------------------------
      public ObservableCollection<ProductoBuscadoViewModel> ProductosDestacadosConViewModel()
      {
         ObservableCollection<ProductoBuscadoViewModel> productosConViewModels = new ObservableCollection<ProductoBuscadoViewModel>();
         if (this.RespuestaProductosDestacados != null && this.RespuestaProductosDestacados.IsOperacionExitosa)
         {
            // Completes the product and branch photo paths before the view models are created.
            this.RespuestaProductosDestacados.EstablecerSourceInFotos();
            foreach (ProductoBuscado productoBuscado in this.RespuestaProductosDestacados.Productos)
            {
               productosConViewModels.Add(new ProductoBuscadoViewModel(productoBuscado));
            }
         }
         return productosConViewModels;
      }
      //------------------------------------------------------------------
      public ObservableCollection<RedSocialButtonViewModel> RedesSocialesConViewModel()
      {
         ObservableCollection<RedSocialButtonViewModel> retornarColeccion = new ObservableCollection<RedSocialButtonViewModel>();
         // Like the hashtag loop, this relies on the list being non-null, as the constructor
         // leaves it.
         foreach (RedSocial redSocial in this.RedesSociales)
         {
            retornarColeccion.Add(new RedSocialButtonViewModel(redSocial));
         }
         return retornarColeccion;
      }
      //------------------------------------------------------------------
      public ObservableCollection<MedioDePagoAceptadoViewModel> MediosDePagosAceptadosConViewModel()
      {
         ObservableCollection<MedioDePagoAceptadoViewModel> retornarColeccion = new ObservableCollection<MedioDePagoAceptadoViewModel>();
         foreach (MedioDePagoAceptado medioDePagoAceptado in this.MediosDePagosAceptados)
         {
            retornarColeccion.Add(new MedioDePagoAceptadoViewModel(medioDePagoAceptado));
         }
         return retornarColeccion;
      }
      //------------------------------------------------------------------
   }
}

/*
 * Search result for one product, with its per-branch offers and photos.
 * RespuestaBuscadorDeProductos.EstablecerSourceInFotos rewrites SourceFoto with its photo
 * directory. It then calls EstablecerSourceInFotosSucursales, so each branch photo name also
 * becomes a full path.
 */
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class ProductoBuscado
   {
      public int                                Id                       { get; set; }
      public int                                EmpresaId                { get; set; }
      public string                             Codigo                   { get; set; }
      public string                             Nombre                   { get; set; }
      public string                             Descripcion              { get; set; }
      public int                                HashtagDePortadaId       { get; set; }
      public string                             HashtagDePortadaNombre   { get; set; }
      public List<string>                       NombresDeHashtag         { get; set; }
      public string                             Generico                 { get; set; }
      public decimal                            TipoIvaPorcentaje        { get; set; }
      public int                                Stock                    { get; set; }
      /// <summary>
      /// Arrives as a ready string, unlike Producto, which derives its stock image name from Stock.
      /// </summary>
      public string                             ImagenDeStock            { get; set; }
      public decimal                            Precio                   { get; set; }
      public bool                               IsProductoDestacado      { get; set; }
      public string                             DestacadoColor           { get; set; }
      public bool                               IsActivo                 { get; set; }
      public DateTime                           UltimoUpdate             { get; set; }
      public bool                               IsProductoFavorito       { get; set; }
      public string                             Requisitos               { get; set; }
      public int                                CantSimilares            { get; set; }
      public string                             SourceFoto               { get; set; }
      /// <summary>
      /// Each entry carries that branch's own price and stock text; see ProductoBuscadoSucursal.
      /// </summary>
      public List<ProductoBuscadoSucursal>      Sucursales               { get; set; }
      public List<Foto>                         Fotos                    { get; set; }
      //------------------------------------------------------------------
      public ProductoBuscado()
      {
         this.Id         = 0;
         // The lists start empty so loops over branches, hashtags and photos work before data
         // arrives.
         this.Sucursales = new List<ProductoBuscadoSucursal>();
         // Empty, not null: the prefixing step skips empty values, so a product without a photo
         // stays empty.
         this.SourceFoto = "";
         this.NombresDeHashtag = new List<string>();
         Fotos = new List<Foto>();
      }
      //------------------------------------------------------------------
      internal void EstablecerSourceInFotosSucursales(string directorioFotoSucursales)
      {
         // Rewrites the names in place, so each call prepends the directory again; run it once per
         // loaded product.
         foreach (ProductoBuscadoSucursal sucursal in this.Sucursales)
         {
            // Branches without a photo keep their empty or null value instead of becoming just the
            // directory.
            if (!string.IsNullOrEmpty(sucursal.SucursalSourceFoto))
            {
               // A directory "fotos/" and the name "s1.jpg" give "fotos/s1.jpg".
               sucursal.SucursalSourceFoto = directorioFotoSucursales + sucursal.SucursalSourceFoto;
            }
         }
      }
      //------------------------------------------------------------------
   }
}

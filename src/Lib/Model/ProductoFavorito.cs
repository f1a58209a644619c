/*
 * Favorite product entry with its per-branch offers and ready-made display strings. These are a
 * session-dependent price and stock text, a similar-products count and icon glyphs. Each string is
 * recomputed on read from the stored fields.
 */
using System;
using System.Collections.Generic;
namespace Fenroza.Lib.Model
{
   public class ProductoFavorito
   {
      public int                          ClienteProductoFavoritoId   { get; set; }
      public int                          EmpresaId                   { get; set; }
      public string                       EmpresaNombre               { get; set; }
      public string                       ProductoCodigo              { get; set; }
      public string                       ProductoNombre              { get; set; }
      public string                       Generico                    { get; set; }
      public int                          ProductoStock               { get; set; }
      public string                       ImagenDeStock               { get; set; }
      /// <summary>
      /// ProductoPrecio and ProductoStock drive the session-dependent text the same way as in
      /// ProductoBuscadoSucursal. Guests get the sign-up prompt when the price is positive. Others
      /// get "Bs. 8.00    Disponible: 2" for price 8 and stock 2, and zero parts are left out.
      /// </summary>
      public decimal                      ProductoPrecio              { get; set; }
      /// <summary>
      /// Declared as a public field, not a property, and filled with an empty list by the
      /// constructor.
      /// </summary>
      public List<ProductoFavoritoSucursal> Sucursales;
      /// <summary>
      /// The text helper shows "Similares: 4" for 4, and an empty string for 0 or less.
      /// </summary>
      public int                          CantSimilares               { get; set; }
      public string                       Requisitos                  { get; set; }
      //------------------------------------------------------------------
      public ProductoFavorito()
      {
         Sucursales = new List<ProductoFavoritoSucursal>();
      }
      //------------------------------------------------------------------
      public string PrecioAndStockCondicionadoConUserSesion            { get { string textoRetornar = ""; if (ProductoPrecio > 0 && UserSesion.userSesion.IsInvitado) { return "Registrate para visualizar precios"; } if (ProductoPrecio > 0) { textoRetornar = textoRetornar + "Bs. " + ProductoPrecio.ToString("N2"); } if (ProductoStock > 0) { if (!textoRetornar.Equals("")) { textoRetornar = textoRetornar + "    "; } textoRetornar = textoRetornar + "Disponible: " + ProductoStock.ToString(); } return textoRetornar; } }
      //------------------------------------------------------------------
      public string CantProductosSimilares                             { get { string textoRetornar = ""; if (CantSimilares > 0) { textoRetornar = "Similares: " + CantSimilares.ToString(); } return textoRetornar; } }
      public string IconAwesomeQuitarFavorito                          { get { string icon = "\uf00d"; return icon; } }
      /// <summary>
      /// Returns a glyph only when Requisitos has text; otherwise it returns an empty string, so
      /// nothing shows.
      /// </summary>
      public string IconAwesomeIsRequisitos                            { get { if (!string.IsNullOrEmpty(Requisitos)) { return "\uf071"; } return ""; } }
      //------------------------------------------------------------------
   }
}

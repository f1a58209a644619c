/*
 * Catalog product with price, VAT and stock, plus read-only properties that derive display values
 * from them. These are a VAT-inclusive unit price, price strings, a photo URL built from the
 * shared web service base, and an image name chosen from four stock bands. Each derived value is
 * recomputed on every read, so a change to Precio, TipoIvaPorcentaje or Stock shows up at once.
 */
using Fenroza.Lib.WebServices.Base;
using System;

namespace Fenroza.Lib.Model
{
   public class Producto
   {
      public int      EmpresaId               { get; set; }
      public string   EmpresaNombre           { get; set; }
      public int      SucursalId              { get; set; }
      public string   SucursalNombre          { get; set; }
      public int      Id                      { get; set; }
      public string   Codigo                  { get; set; }
      public int      LineaId                 { get; set; }
      public string   Nombre                  { get; set; }
      public string   Generico                { get; set; }
      public string   Codbarra                { get; set; }
      public decimal  TipoIvaPorcentaje       { get; set; }
      public int      Stock                   { get; set; }
      public decimal  Costo                   { get; set; }
      public decimal  Precio                  { get; set; }
      public bool     IsProductoDestacado     { get; set; }
      public bool     IsActivo                { get; set; }
      public DateTime UltimoUpdate            { get; set; }
      public bool     IsProductoFavorito      { get; set; }
      //------------------------------------------------------------------
      public decimal  PrecioUnitarioConIva              { get { decimal precio = this.Precio; if (TipoIvaPorcentaje > 0) { precio = precio * ((TipoIvaPorcentaje / 100) + 1); } return precio; }  }
      /// <summary>
      /// Joins WebService.url_base with the company and product ids; company 5 and product 42 give
      /// url_base + "empresas/5/fotosProductos/42".
      /// </summary>
      public string   Imagen                            { get { return WebService.url_base + "empresas/" + EmpresaId.ToString() + "/fotosProductos/" + Id.ToString(); } }
      /// <summary>
      /// PrecioUnitarioConIva adds VAT only when the percentage is positive: Precio 100 at 16 gives
      /// 100 × 1.16 = 116, shown as "116.00 Bs.S c/u" with the current culture's separators.
      /// </summary>
      public String   PrecioConFormato                  { get { return PrecioUnitarioConIva.ToString("N2") + " Bs.S c/u"; } }
      /// <summary>
      /// Same text, but empty when Stock is 0 or negative, so out-of-stock items show no price.
      /// </summary>
      public String   PrecioConFormatoSoloSiHayStock    { get { if (Stock > 0) { return PrecioUnitarioConIva.ToString("N2") + " Bs.S c/u"; } else { return ""; } } }
      public String   ImagenDeStock                     { get { return "orden" + getNumeroDeOrden().ToString() + "stock.png"; } }
      //------------------------------------------------------------------
      private int getNumeroDeOrden()
      {
         // Bands: Stock of 0 or less gives 0, 1–3 gives 1, 4–7 gives 2, and 8 or more gives 3;
         // Stock 5 yields "orden2stock.png".
         if (Stock <= 0)
         {
            return 0;
         }
         if (Stock >= 1 && Stock <= 3)
         {
            return 1;
         }
         if (Stock >= 4 && Stock <= 7)
         {
            return 2;
         }
         return 3;
      }
      //------------------------------------------------------------------
      public Producto()
      {
      }
      //------------------------------------------------------------------
   }
}

/*
 * One branch's offer of a searched product: location, hours, status colors, price and stock. Its
 * read-only text property builds the price and stock line from the shared UserSesion.userSesion.
 * The same object therefore renders differently for guests and registered users.
 */
using Fenroza.Lib.Clases;

namespace Fenroza.Lib.Model
{
   public class ProductoBuscadoSucursal
   {
      public int     SucursalId                                        { get; set; }
      public string  SucursalNombre                                    { get; set; }
      public string  SucursalIdentificacionConTipo                     { get; set; }
      public string  SucursalDireccion                                 { get; set; }
      public string  SucursalHorarioDeTrabajo                          { get; set; }
      public string  SucursalColor                                     { get; set; }
      public string  SucursalSourceFoto                                { get; set; }
      public string  SucursalCoordenadas                               { get; set; }
      public double  SucursalLatitud                                   { get; set; }
      public double  SucursalLongitud                                  { get; set; }
      /// <summary>
      /// Stock and Precio drive the text property. A guest sees the sign-up prompt whenever Precio
      /// &gt; 0. Otherwise the price and stock parts appear only when positive, joined by four
      /// spaces: Precio 12.5 and Stock 3 give "Bs. 12.50    Disponible: 3".
      /// </summary>
      public int     Stock                                             { get; set; }
      public string  ImagenDeStock                                     { get; set; }
      /// <summary>
      /// UserSesion.userSesion is read only when Precio is positive, because &amp;&amp;
      /// short-circuits; a zero price with zero stock yields an empty string.
      /// </summary>
      public decimal Precio                                            { get; set; }
      public string  Requisitos                                        { get; set; }
      public bool    IsAbierto                                         { get; set; }
      public string  StatusNombre                                      { get; set; }
      public string   StatusColorTexto                                 { get; set; }
      //------------------------------------------------
      public bool    IsHabilitadoAgregarProductoAlCarrito              { get; set; }
      //------------------------------------------------------------------
      public string  PrecioAndStockCondicionadoConUserSesion           { get { string textoRetornar = ""; if (Precio > 0 && UserSesion.userSesion.IsInvitado) { return "Registrate para visualizar precios"; } if (Precio > 0) { textoRetornar = textoRetornar + "Bs. " + Precio.ToString("N2"); } if (Stock > 0) { if (!textoRetornar.Equals("")) { textoRetornar = textoRetornar + "    "; } textoRetornar = textoRetornar + "Disponible: " + Stock.ToString(); }return textoRetornar;  } }
      //------------------------------------------------------------------
   }
}

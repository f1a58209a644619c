/*
 * Describes a sent order as a header over a collection of branch groups, each holding its own
 * products. The header covers the buyer, the company, delivery data and status flags. The grand
 * total is not stored: TotalCompraGenerral walks Sucursales on every read and adds each group's
 * SubTotal, which in turn adds quantity times price for each product. Dates and coordinates arrive
 * as strings and are never parsed here.
 */
using System.Collections.ObjectModel;

namespace Fenroza.Lib.Model
{
   public class PedidoEnviado
   {
      public int                         ClienteCompraId             { get; set; }
      public string                      FechaDeRegistro             { get; set; }
      public int                         EmpresaId                   { get; set; }
      public string                      EmpresaNombre               { get; set; }
      public string                      EmpresaLogo                 { get; set; }
      public string                      NumeroDeCompra              { get; set; }
      public string                      ClienteNombre               { get; set; }
      public string                      ClienteIdentificacion       { get; set; }
      public string                      ClienteDireccionFiscal      { get; set; }
      public string                      ClienteTipoGeneroId         { get; set; }
      public string                      ClienteTelefono             { get; set; }
      public string                      ClienteEmail                { get; set; }
      public string                      ClienteFotoPerfil           { get; set; }
      public string                      EnvioDireccion              { get; set; }
      public string                      EnvioPuntoDeReferencia      { get; set; }
      public string                      EnvioLatitud                { get; set; }
      public string                      EnvioLongitud               { get; set; }
      public string                      EnvioObservacion            { get; set; }
      /// <summary>
      /// These are independent booleans rather than one status value, and nothing here keeps them
      /// mutually exclusive, so more than one can be true at once.
      /// </summary>
      public bool                        IsPorAprobar                { get; set; }
      public bool                        IsPorConfirmarPago          { get; set; }
      public bool                        IsDarPedidoPorRecibido      { get; set; }
      public bool                        IsPorSerDespachado          { get; set; }
      public bool                        IsDarPedidoPorEntregado     { get; set; }
      public bool                        IsPorVerificarPago          { get; set; }
      /// <summary>
      /// Feeds TotalCompraGenerral: with group subtotals 25 and 10.50 the total is 35.50, and an
      /// empty collection yields 0.
      /// </summary>
      public ObservableCollection<PedidoEnviadoSucursal> Sucursales   { get; set; }
      //------------------------------------------------------------------
      public decimal                     TotalCompraGenerral         { get { decimal total = 0; foreach (PedidoEnviadoSucursal sucursal in Sucursales) { total = total + sucursal.SubTotal; } return total; } }
      //------------------------------------------------------------------
      public PedidoEnviado()
      {
         // Starts empty so the total can be read before any group is added.
         Sucursales      = new ObservableCollection<PedidoEnviadoSucursal>();
         // Empty instead of null, so code that reads the photo path gets a string even when none
         // was set.
         ClienteFotoPerfil = "";
      }
      //------------------------------------------------------------------
   }
}

/*
 * Permission record with Id and Nombre, plus a static int id for each management permission.
 * Callers can compare these ids against plain int lists such as TiendaOnline.PermisosAsignados.
 */
namespace Fenroza.Lib.Model
{
   public class Permiso
   {
      public int    Id   { get; set; }
      public string Nombre { get; set; }
      public Permiso() { }
      //------------------------------------------------------------------
      public static int Gestion_de_reclamos_y_sugerencias = 1;
      /// <summary>
      /// Each id is set by hand, not by counting: they run from 1 to 15 and the last one jumps to
      /// 18, so check each value instead of assuming consecutive numbers.
      /// </summary>
      public static int Gestion_de_hashtag = 2;
      public static int Gestion_de_fotos_de_productos = 3;
      public static int Gestion_de_pedidos_recibidos = 4;
      public static int Gestion_de_pagos_recibidos = 5;
      public static int Gestion_de_pedidos_por_facturar = 6;
      public static int Gestion_de_pedidos_por_despachar = 7;
      public static int Gestion_de_productos_destacados = 8;
      public static int Gestion_de_fotos_de_portada = 9;
      public static int Gestion_de_busquedas_sin_resultados = 10;
      public static int Gestion_de_asignacion_de_permisos = 11;
      public static int Gestion_de_edicion_de_registro_de_empresa = 12;
      public static int Gestion_de_fichas_de_productos_y_servicios = 13;
      public static int Gestion_de_inventario_de_productos_y_servicios = 14;
      public static int Gestion_de_lineas_and_sub_lineas = 15;
      public static int Gestion_de_inter_empresas = 18;
   }
}

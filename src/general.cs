/*
 * Offers static helpers, mainly a generic deep copy that round-trips an object through Newtonsoft
 * JSON.
 */
using System;
using System.Net.Http;
using global::Fenroza.Lib.Model;
using global::Fenroza.Lib.WebServices.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;

public class General
{
    public static T Clone<T>(T source)
    {
        // Runs before the null check, so even a null source of a non-serializable type throws.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("El tipo debe ser serializable.", "source");
        }
        if (object.ReferenceEquals(source, null))
        {
            return default(T);
        }
        // The copy keeps only what Json.NET serializes, so skipped members come back at their
        // defaults.
        string json = JsonConvert.SerializeObject(source);
        return JsonConvert.DeserializeObject<T>(json);
    }

    internal static string SafeSqlLiteral(string direccion_de_envio_predeterminada, int v)
    {
        return direccion_de_envio_predeterminada;
    }
}

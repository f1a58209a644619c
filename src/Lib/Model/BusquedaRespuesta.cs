/*
 * Generic paged search result read from JSON under the names results, page, total_pages and
 * total_results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fenroza.Lib.Model
{
    [DataContract]
    public class BusquedaRespuesta<T>
    {
      [DataMember(Name = "results")]
      public IReadOnlyList<T> Results { get; private set; }

      [DataMember(Name = "page")]
      public int PageNumber { get; private set; }

      [DataMember(Name = "total_pages")]
      public int TotalPages { get; private set; }

      [DataMember(Name = "total_results")]
      public int TotalResults { get; private set; }
    }
}

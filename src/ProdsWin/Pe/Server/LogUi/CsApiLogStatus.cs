/*
 * Supplies the log level choices offered for CSAPI logging, each pairing a display name with the
 * numeric level written to the config file.
 */
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi {
   public class CsApiLogStatus {
      public string Name { get; set; }
      public int Level { get; set; }

      public CsApiLogStatus(string name, int level) {
         Name = name;
         Level = level;
      }

      /// <summary>
      /// Builds a new list on each call; when isV9 is false it ends at Error (2), and when true two
      /// more entries named "1" and "0" add levels 1 and 0.
      /// </summary>
      public static List<CsApiLogStatus> CreateStatuses(bool isV9) {

         if (!isV9) {
            return new List<CsApiLogStatus>() {
               new CsApiLogStatus("Verbose", 5),
               new CsApiLogStatus("Info", 4),
               new CsApiLogStatus("Warning", 3),
               new CsApiLogStatus("Error", 2)
            };
         }

         return new List<CsApiLogStatus>() {
            new CsApiLogStatus("Verbose", 5),
            new CsApiLogStatus("Info", 4),
            new CsApiLogStatus("Warning", 3),
            new CsApiLogStatus("Error", 2),
            new CsApiLogStatus("1", 1),
            new CsApiLogStatus("0", 0)
         };
      }
   }
}

/*
 * Builds the ordered log actions for the server product. It first records the Wpp archive group
 * and a view over the ETW archive groups in the shared UI state. It then adds the ETW trace
 * actions and appends CSAPI actions from the version-specific builder chosen by IsV9.
 */
using Diag.Collect.LogProd;
using Diag.Collect.Scripts;
using static Diag.ProductName;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi {
   class LogProdActions {
      private PeServerUiState _peServerUiState;

      /// <summary>
      /// True only when Error holds a non-empty string.
      /// </summary>
      public bool IsError => !Error.IsNullOrEmpty();
      public string Error { get; private set; }

      public LogProdActions(PeServerUiState peServerUiState) {
         _peServerUiState = peServerUiState;
      }

      public List<LogAction> Create(UserData userData) {
         var result = new List<LogAction>();

         // This changes the shared EtwTrace state, so each call to Create appends another group
         // entry and another view.
         _peServerUiState.EtwTrace.ArchiveGroups.Add($"{ProductShortName.SpeServer}.Wpp");
         _peServerUiState.EtwTrace.Views.Add(new ViewByGroups { Path = @"Applications\Protection Engine\Server\Files\Product Logging\Trace Session", ViewType = Database.Models.DalreLin.SdViewType.ArchiveGroups,
            Groups = _peServerUiState.EtwTrace.ArchiveGroups });
         // The ETW actions go into result before the CSAPI ones, so they come first in the
         // returned list.
         _peServerUiState.EtwTrace.AddLogActions(result, ProductShortName.SpeServer, _peServerUiState.ComponentTitle);

         // Csapi 
         if (_peServerUiState.IsV9) {
            var actions9 = new LogProdActions9(_peServerUiState);
            actions9.AddCsapi(result, userData);
         }
         else {
            var actions8 = new LogProdActions8(_peServerUiState);
            actions8.AddCsapi(result, userData);
         }

         return result;
      }
   }
}

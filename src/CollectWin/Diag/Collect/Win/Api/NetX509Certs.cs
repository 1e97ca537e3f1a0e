/*
 * Reads the Root and CertificateAuthority X.509 stores for both the current user and the local
 * machine, and enqueues one cache record per certificate tagged with its store name and location.
 * OnExecute walks the two locations, WriteCerts(StoreLocation) walks the store list, and
 * WriteCerts(StoreName, StoreLocation) opens one store read-only and copies each certificate's
 * properties. A failure in one store goes to the log file and telemetry, then the next store is
 * tried, while cancellation propagates to OnExecute as a Canceled result.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;
using static Diag.Script.CmdResult;

namespace Diag.Collect.Win.Api {
  public class NetX509Certs : DbWriteCmd {
    public override string NameSpace {get {return new ObjectName().Namespace;}}
    protected override string InitialTitle { get { return "Collecting Wsa Providers";}}
    
    protected override CmdResult OnExecute(UserData userData, Message message) {
      try {

        WriteCerts(StoreLocation.CurrentUser, message);
        WriteCerts(StoreLocation.LocalMachine, message);
        return Ok();
      }
      catch (OperationCanceledException) { return Canceled();
      }
      catch (Exception exception) {
        exception.LogDatabase(this);
        return ErrorExceptionReported(exception.Message);
      }
    }

    /// <summary>
    /// Together with the call order in OnExecute, this list sets the record order: CurrentUser
    /// Root, CurrentUser CA, then LocalMachine Root and CA.
    /// </summary>
    private static readonly List<StoreName> _certStores = new List<StoreName> {
      StoreName.Root,
      StoreName.CertificateAuthority,
    };
    //----------------------------------------------------------------------------------------------------------------
    private void WriteCerts(StoreLocation storeLocation, Message message) {
      foreach (var storeName in _certStores) {
        WriteCerts(storeName, storeLocation, message);
      }
    }
    
    private void WriteCerts(StoreName storeName, StoreLocation storeLocation, Message message) {
      
      try {
        var store = new X509Store(storeName, storeLocation);
        store.Open(OpenFlags.ReadOnly);
        var enumerator = store.Certificates.GetEnumerator();

        while (enumerator.MoveNext()) {
          var cert = enumerator.Current;
          // Cancellation is checked before each certificate, so a cancel can stop a pass in the
          // middle of a store.
          message.CheckCancellation();

          NetX509CertificateCache cached = new NetX509CertificateCache {
            Archived        = cert.Archived,
            AsString        = cert.ToString(),
            FriendlyName    = cert.FriendlyName,
            HasPrivateKey   = cert.HasPrivateKey,
            Issuer          = cert.Issuer,
            NotAfter        = cert.NotAfter,
            NotBefore       = cert.NotBefore,
            SerialNumber    = cert.SerialNumber,
            StoreLocation   = storeLocation.ToString(),
            StoreName       = storeName.ToString(),
            Subject         = cert.Subject,
            Thumbprint      = cert.Thumbprint,
            Version         = cert.Version,
          };

          Enqueue(cached);
        }
      }
      catch (OperationCanceledException) { throw; }
      catch (Exception e) {
        LogFile.Current.Write(e);
        e.SendTelemetry(new ObjectName().FullName);
      }
    }
  }
}

using System;
using Diag.Lib;
using Diag.Sandbox;
using Diag.Ui.Lib;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Base class for the sources that supply the decryption key and IV.
    /// </summary>
    abstract class DecryptSource
    {
        /// <summary>
        /// The Source.
        /// </summary>
        internal static SourceType Source;

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <value>The URL.</value>
        internal abstract string Url { get; }

        /// <summary>
        /// Gets the type of the URL.
        /// </summary>
        /// <value>The type of the URL.</value>
        internal abstract SourceType UrlType { get; }

        /// <summary>
        /// Gets the decryption.
        /// </summary>
        /// <param name="urls">The urls.</param>
        /// <returns>DecryptionKeyIv.</returns>
        internal abstract DecryptionKeyIv GetDecryption(string urls);

        /// <summary>
        /// Creates the URL.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="urlParameters">The URL parameters.</param>
        /// <returns>System.String.</returns>
        protected string CreateUrl(string server, string urlParameters)
        {
            return $"{server}{@"/api/decrypt/"}{urlParameters}";
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        internal static void SetSource()
        {
            // Computed from network access; Create reads this field, so SetSource must run first.
            // Otherwise it holds the enum default, Internal.
            Source = NetworkAccess.IsOnAlvovioNetwork() ? SourceType.Internal : SourceType.External;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>DecryptSource.</returns>
        internal static DecryptSource Create()
        {
            // Any value other than Internal gives the external source.
            if (Source == SourceType.Internal)
            {
                return new InternalDecryptSource();
            }
            return new ExternalDecryptSource();
        }

        internal enum SourceType
        {
            Internal,
            External,
        }
    }
}

using Diag.Lib;
using Diag.Sandbox;
using Diag.Ui.Lib;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// A decrypt source which provides the decrypt key from the decryption internal server.
    /// </summary>
    /// <seealso cref="DecryptSource" />
    internal class InternalDecryptSource : DecryptSource
    {
        private const string KeyDecryptServer = @"https://keyservice-internal.example";

        /// <summary>
        /// Gets the URL for the internal decryption service.
        /// </summary>
        /// <value>The URL.</value>
        internal override string Url => KeyDecryptServer;

        /// <summary>
        /// Gets the URL type.
        /// </summary>
        /// <value>The type of the URL.</value>
        internal override SourceType UrlType => SourceType.Internal;

        /// <summary>
        /// Gets the decryption.
        /// </summary>
        /// <param name="urlParameters">The URL parameters.</param>
        /// <returns>DecryptionKeyIv.</returns>
        internal override DecryptionKeyIv GetDecryption(string urlParameters)
        {
            // Under the sandbox the broker makes the request; a missing key or IV gives null.
            if (SandboxServices.IsSandboxed)
            {
                var r = SandboxServices.DecryptInternal(urlParameters);
                if (r == null || !r.Ok || string.IsNullOrEmpty(r.Key) || string.IsNullOrEmpty(r.Iv))
                {
                    LogFile.Current.Write("Brokered internal decryption returned no usable key.");
                    return null;
                }
                return new DecryptionKeyIv { Key = r.Key, IV = r.Iv };
            }
            var url = CreateUrl(Url, urlParameters);
            // Timeout is 60000 ms, one minute. Exceptions from the request or the JSON parsing are
            // not caught here, so they reach the caller.
            var responseString = JsonWebRequest.Get(url, 60000);
            // The whole response body must be the JSON object with "key" and "iv"; unlike the
            // external dialog, there is no trimming.
            return responseString.FromJsonString<DecryptionKeyIv>(Json.SystemTextJsonVersion);
        }
    }
}

/*
 * Wraps one HttpWebRequest. Method, ContentType and AllowAutoRedirect pass straight through to it,
 * while Timeout and IgnoreCertificate are only held and are applied when GetResponse is called.
 * GetResponse wraps the reply in an SdWebResponse and keeps it, so disposing the request also
 * disposes the last response. Set all properties before calling GetResponse, because later changes
 * do not reach the request already sent.
 */
using System;
using System.IO;
using System.Net;

namespace Diag.Lib
{
    /// <summary>
    /// One HTTP request whose server certificate check can be switched off. Failures surface as
    /// WebException, as from HttpWebRequest.
    /// </summary>
    public sealed class SdWebRequest : IDisposable
    {
        private readonly HttpWebRequest _request;
        /// <summary>
        /// Null until GetResponse succeeds, and disposed by Dispose.
        /// </summary>
        private SdWebResponse _response;

        private SdWebRequest(HttpWebRequest request)
        {
            _request = request;
        }

        public static SdWebRequest Create(string url) => new SdWebRequest((HttpWebRequest)WebRequest.Create(url));

        public string Method
        {
            get => _request.Method;
            set => _request.Method = value;
        }

        public string ContentType
        {
            get => _request.ContentType;
            set => _request.ContentType = value;
        }

        /// <summary>
        /// Milliseconds; null or 0 keeps the default timeout.
        /// </summary>
        public int? Timeout { get; set; }

        public bool IgnoreCertificate { get; set; }

        public bool AllowAutoRedirect
        {
            get => _request.AllowAutoRedirect;
            set => _request.AllowAutoRedirect = value;
        }

        public SdWebResponse GetResponse()
        {
            // A lifted comparison with a null int? is false, so null, 0 or a negative value leaves
            // both the connect and the read/write timeouts at their defaults.
            if (Timeout > 0)
            {
                _request.Timeout = Timeout.Value;
                _request.ReadWriteTimeout = Timeout.Value;
            }
            // The callback is set on this request only and accepts every certificate, whatever the
            // chain errors.
            if (IgnoreCertificate)
                _request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;

            _response = new SdWebResponse((HttpWebResponse)_request.GetResponse());
            return _response;
        }

        public void Dispose()
        {
            // The null check covers a request whose GetResponse was never called or threw.
            _response?.Dispose();
        }
    }

    /// <summary>
    /// The answer to an SdWebRequest.
    /// </summary>
    public sealed class SdWebResponse : IDisposable
    {
        private readonly HttpWebResponse _response;

        internal SdWebResponse(HttpWebResponse response)
        {
            _response = response;
        }

        public HttpStatusCode StatusCode => _response.StatusCode;

        public Stream GetResponseStream() => _response.GetResponseStream();

        public string GetResponseHeader(string headerName) => _response.GetResponseHeader(headerName);

        public void Dispose()
        {
            _response.Dispose();
        }
    }
}

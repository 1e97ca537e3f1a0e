/*
 * Wraps a WinHTTP request handle. Headers are collected in a list, and one of the Send overloads
 * sends them with an optional body and waits for the response. The status, headers, body and
 * server certificate are then read through the same handle. Three flags record progress through
 * send, receive and header query, and most readers throw InvalidOperationException when the step
 * they depend on has not run, so a Send call must come first. Every Send path ends by querying the
 * status code, which sets the flag that PreferredProxyAuthScheme requires.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Security;

namespace Diag.Lib
{
    class HttpRequest : WinHttpObject
    {
        internal HttpRequest(Connection connection, IntPtr hRequest)
            : base(hRequest)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// These flags are set in order by the Send methods and by QueryHeader, and nothing here
        /// resets them.
        /// </summary>
        private bool has_sent_request = false;
        private bool has_received_response = false;
        private bool has_queried_headers = false;

        public string ProxyUsername { get; set; }
        public ISecureString ProxyPassword { private get; set; }
        public WinHttp.AuthScheme ProxyAuthScheme { get; set; }
        /// <summary>
        /// The same value is passed for all four WinHTTP timeouts (resolve, connect, send and
        /// receive), in milliseconds. It is applied to the handle at once, and there is no getter.
        /// </summary>
        public int RequestTimeout { set { Check(WinHttp.WinHttpSetTimeouts(Handle, value, value, value, value)); } }

        private List<KeyValuePair<string, string>> RequestHeaders = new List<KeyValuePair<string, string>>();
        public void AddHeader(string name, string value)
        {
            RequestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }
        public void SetHeader(string name, string value)
        {
            // Drops every earlier entry with this name, compared case-insensitively, then appends.
            // For example, after AddHeader("Accept", "a") and SetHeader("accept", "b") only
            // accept: b remains, while AddHeader alone would keep both.
            RequestHeaders.RemoveAll(kvp => kvp.Key.Equals(name, StringComparison.InvariantCultureIgnoreCase));
            AddHeader(name, value);
        }

        /// <summary>
        /// Sends without a body and repeats the send while it fails with Win32 error 12032. Any
        /// other result stops the loop, and Check then throws if the last attempt failed.
        /// </summary>
        public void SendRequestIgnoreCertificate()
        {
            bool again;
            bool result;
            do
            {
                var lastError = 0;
                again = false;
                // UInt32.MaxValue as the header length lets WinHTTP measure the header string
                // itself. A null HeaderString sends no extra headers.
                result = WinHttp.WinHttpSendRequest(Handle, HeaderString, UInt32.MaxValue, IntPtr.Zero, 0, 0, null);
                if (!result)
                {
                    lastError = Marshal.GetLastWin32Error();
                    if (lastError == 12032)
                    {
                        again = true;
                    }
                }
            } while (again);
            Check(result);
            has_sent_request = true;

            // Blocks until the response arrives. has_received_response must be set before
            // QueryHeader runs, because QueryHeader asserts it.
            Check(WinHttp.WinHttpReceiveResponse(Handle, null));
            has_received_response = true;
            QueryHeader(WinHttp.InfoLevel.StatusCode);
        }

        public void SendRequestIgnoreCertificate(string post_data)
        {
            if (post_data == null)
            {
                SendRequestIgnoreCertificate();
                return;
            }
            else
            {
                var post_bytes = Encoding.UTF8.GetBytes(post_data);
                SendRequestIgnoreCertificate(post_bytes);
            }
        }
        public void SendRequestIgnoreCertificate(byte[] post_bytes)
        {
            if (post_bytes == null)
            {
                SendRequestIgnoreCertificate();
                return;
            }
            int length = post_bytes.Length;
            // The body is copied into unmanaged memory for the native call and released in the
            // finally block, whether sending succeeds or throws.
            IntPtr data = Marshal.AllocHGlobal(length);
            try
            {
                Marshal.Copy(post_bytes, 0, data, length);

                bool again;
                bool result;
                do
                {
                    var lastError = 0;
                    again = false;
                    result = WinHttp.WinHttpSendRequest(Handle, HeaderString, UInt32.MaxValue, data, (uint)length, (uint)length, null);
                    if (!result)
                    {
                        lastError = Marshal.GetLastWin32Error();
                        if (lastError == 12032)
                        {
                            again = true;
                        }
                    }
                } while (again);
                Check(result);
                has_sent_request = true;

                Check(WinHttp.WinHttpReceiveResponse(Handle, null));
                has_received_response = true;
                QueryHeader(WinHttp.InfoLevel.StatusCode);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// Unlike the retrying variants, this sends once, so any send failure goes straight to
        /// Check.
        /// </summary>
        public void SendRequest()
        {
            Check(WinHttp.WinHttpSendRequest(Handle, HeaderString, UInt32.MaxValue, IntPtr.Zero, 0, 0, null));
            has_sent_request = true;

            Check(WinHttp.WinHttpReceiveResponse(Handle, null));
            has_received_response = true;
            QueryHeader(WinHttp.InfoLevel.StatusCode);
        }
        public void SendRequest(string post_data)
        {
            if (post_data == null)
            {
                SendRequest();
                return;
            }
            else
            {
                var post_bytes = Encoding.UTF8.GetBytes(post_data);
                SendRequest(post_bytes);
            }
        }
        public void SendRequest(byte[] post_bytes)
        {
            if (post_bytes == null)
            {
                SendRequest();
                return;
            }
            else
            {
                int length = post_bytes.Length;
                IntPtr data = Marshal.AllocHGlobal(length);
                try
                {
                    Marshal.Copy(post_bytes, 0, data, length);
                    Check(WinHttp.WinHttpSendRequest(Handle, HeaderString, UInt32.MaxValue, data, (uint)length, (uint)length, null));
                    has_sent_request = true;

                    Check(WinHttp.WinHttpReceiveResponse(Handle, null));
                    has_received_response = true;
                    QueryHeader(WinHttp.InfoLevel.StatusCode);
                }
                finally
                {
                    Marshal.FreeHGlobal(data);
                }
            }
        }

        /// <summary>
        /// Builds one 'Name: value' line per entry, joined by AppendDelimited with CRLF. Returns
        /// null when no headers were added, so the send passes no header string.
        /// </summary>
        private string HeaderString
        {
            get
            {
                if (RequestHeaders.Count == 0) return null;
                StringBuilder retval = new StringBuilder();
                foreach (var kvp in RequestHeaders)
                {
                    retval.AppendDelimited(kvp.Key + ": " + kvp.Value, "\r\n");
                }
                return retval.ToString();
            }
        }

        /// <summary>
        /// Returns the preferred auth scheme only when the challenge targets the proxy. A challenge
        /// from the server yields None.
        /// </summary>
        public WinHttp.AuthScheme PreferredProxyAuthScheme
        {
            get
            {
                FailIfHeadersNotQueried();
                WinHttp.AuthScheme supported, preferred;
                WinHttp.AuthTarget target;
                Check(WinHttp.WinHttpQueryAuthSchemes(Handle, out supported, out preferred, out target));
                return target == WinHttp.AuthTarget.Proxy ? preferred : WinHttp.AuthScheme.None;
            }
        }


        /// <summary>
        /// Two-step query: a first call with no buffer and size 0 must fail. Error 12150 returns
        /// null, as an absent header. Error 122 leads to a second call with a buffer of the
        /// reported size, trimmed if fewer bytes come back. Any other error throws. Results are
        /// UTF-16 bytes that callers decode with Encoding.Unicode.
        /// </summary>
        private byte[] QueryHeader(WinHttp.InfoLevel which, string name = null, uint index = 0)
        {
            FailIfResponseNotReceived();
            uint size = 0;
            uint index_out = index;
            // Assert throws InvalidOperationException if this sizing call unexpectedly succeeds.
            Assert(!WinHttp.WinHttpQueryHeaders(Handle, which, name, null, ref size, ref index_out));
            var errNum = Marshal.GetLastWin32Error();
            if (errNum == 12150)
            {
                has_queried_headers = true;
                return null;
            }
            else if (errNum == 122)
            {
                has_queried_headers = true;
                if (size > 0)
                {
                    byte[] unicode_bytes = new byte[size];
                    Check(WinHttp.WinHttpQueryHeaders(Handle, which, name, unicode_bytes, ref size, ref index));
                    if (size < unicode_bytes.Length) Array.Resize(ref unicode_bytes, (int)size);
                    return unicode_bytes;
                }
            }
            else
            {
                WinHttp.ThrowExceptionForLastError();
            }
            return null;
        }

        /// <summary>
        /// The raw block holds UTF-16 entries, each ended by a two-byte zero. For the bytes of
        /// "A:b" followed by 00 00, i is 0 and j stops at 6. BisectAt splits "A:b" into key A and
        /// value b, and i moves to 8. Entries for which BisectAt gives no value are skipped, and
        /// leading spaces and tabs are trimmed from values.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ResponseHeaders
        {
            get
            {
                var raw_headers = QueryHeader(WinHttp.InfoLevel.RawHeaders);
                List<KeyValuePair<string, string>> retval = new List<KeyValuePair<string, string>>();
                if (raw_headers != null)
                {
                    for (int i = 0; i < raw_headers.Length - 1; )
                    {
                        int j = i + 2;
                        // Steps two bytes at a time, so a zero byte inside one UTF-16 character
                        // does not end the entry. Only a pair that is zero in both bytes does.
                        while (j < raw_headers.Length - 1 && (raw_headers[j] | raw_headers[j + 1]) != 0)
                        {
                            j += 2;
                        }
                        string value;
                        var key = Encoding.Unicode.GetString(raw_headers, i, j - i).TrimEnd('\0').BisectAt(':', false, out value);
                        if (value != null)
                        {
                            value = value.TrimStart(' ', '\t');
                            retval.Add(new KeyValuePair<string, string>(key, value));
                        }
                        i = j + 2;
                    }
                }
                return retval;
            }
        }

        public string GetResponseHeaderValue(string header_name)
        {
            var bytes = QueryHeader(WinHttp.InfoLevel.Custom, header_name);
            if (bytes == null) return null;
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Queries index 0, 1, 2 and so on until QueryHeader returns null. A header sent three
        /// times yields three strings, and an absent one yields an empty list.
        /// </summary>
        public IEnumerable<string> GetResponseHeaderValues(string header_name)
        {
            var retval = new List<string>();
            uint index = 0;
            while (true)
            {
                var result = QueryHeader(WinHttp.InfoLevel.Custom, header_name, index);
                if (result == null) return retval;
                retval.Add(Encoding.Unicode.GetString(result));
                ++index;
            }
        }
        /// <summary>
        /// Copies the encoded certificate out of the native context into a managed array, and frees
        /// the context in finally, even on the return path. Returns null when the query fails, the
        /// pointer is zero or the encoded data is empty.
        /// </summary>
        public X509Certificate2 GetResponseServerCertificate()
        {
            IntPtr pCertCtxt = IntPtr.Zero;
            uint bufferLen = (uint)IntPtr.Size;
            if (WinHttp.WinHttpQueryOption(Handle, WinHttp.Option.ServerCertContext, out pCertCtxt, ref bufferLen))
            {
                if (pCertCtxt.ToInt64() != 0)
                {
                    try
                    {
                        var dwCertEncodingType = Marshal.ReadInt32(pCertCtxt); // dwCertEncodingType
                        // The fields sit at multiples of IntPtr.Size because the pointer field is
                        // aligned: offsets 0, 8 and 16 on 64-bit, and 0, 4 and 8 on 32-bit.
                        var pbCertEncoded = Marshal.ReadIntPtr(pCertCtxt, IntPtr.Size);  // pbCertEncoded
                        var cbCertEncoded = Marshal.ReadInt32(pCertCtxt, 2 * IntPtr.Size); // cbCertEncoded

                        if (pbCertEncoded.ToInt64() != 0 && cbCertEncoded > 0)
                        {
                            var buffer = new byte[cbCertEncoded];
                            Marshal.Copy(pbCertEncoded, buffer, 0, cbCertEncoded);

                            return new X509Certificate2(buffer);
                        }
                    }
                    finally
                    {
                        WinHttp.CertFreeCertificateContext(pCertCtxt);
                    }
                }
            }
            else
            {
                var lastError = Marshal.GetLastWin32Error();
                return null;
            }
            return null;
        }

        public uint ResponseDataAvailable
        {
            get
            {
                FailIfRequestNotSent();
                uint data;
                Check(WinHttp.WinHttpQueryDataAvailable(Handle, out data));
                return data;
            }
        }

        /// <summary>
        /// Parses the status text, for example "200", into a number. 0 stands for no status header.
        /// </summary>
        public uint ResponseStatusCode
        {
            get
            {
                FailIfRequestNotSent();
                var bytes = QueryHeader(WinHttp.InfoLevel.StatusCode);
                if (bytes == null) return 0;
                return UInt32.Parse(Encoding.Unicode.GetString(bytes));
            }
        }

        public string ResponseStatusText
        {
            get
            {
                FailIfRequestNotSent();
                var bytes = QueryHeader(WinHttp.InfoLevel.StatusText);
                if (bytes == null) return null;
                return Encoding.Unicode.GetString(bytes);
            }
        }

        /// <summary>
        /// Reads at most max_bytes of what is available now. With max_bytes 4096 and 1000 available
        /// it asks for 1000, and if only 600 arrive the first 600 bytes are copied into a shorter
        /// array. Returns null when nothing is available.
        /// </summary>
        public byte[] ReadResponseData(uint max_bytes)
        {
            var n = Math.Min(max_bytes, ResponseDataAvailable);
            if (n == 0) return null;
            var retval = new byte[n];
            uint bytes_read = 0;
            Check(WinHttp.WinHttpReadData(Handle, retval, n, out bytes_read));
            if (bytes_read == n) return retval;
            var less = new byte[bytes_read];
            Array.Copy(retval, less, bytes_read);
            return less;
        }

        public Connection Connection { get; private set; }

        public InternetSession Session { get { return Connection.Session; } }


        private void FailIfRequestNotSent()
        {
            Assert(has_sent_request);
        }

        private void FailIfResponseNotReceived()
        {
            Assert(has_received_response);
        }

        private void FailIfHeadersNotQueried()
        {
            Assert(has_queried_headers);
        }

        void Assert(bool b)
        {
            if (!b)
            {
                throw new InvalidOperationException("Response not yet received");
            }
        }
    }
}

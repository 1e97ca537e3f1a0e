using Diag.Collect.Lib;
using Diag.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Diag.Collect.Lib.HTTP
{
	internal class HttpRequest : WinHttpObject
	{
		public Connection Connection { get; private set; }
		public InternetSession Session { get { return Connection.Session; } }

		bool has_sent_request = false;
		bool has_received_response = false;
		bool has_queried_headers = false;

		List<KeyValuePair<string, string>> RequestHeaders = new List<KeyValuePair<string, string>>();

		internal HttpRequest(Connection connection, nint hRequest)
			: base(hRequest)
		{
			Connection = connection;
		}

		// Set default proxy credentials and auth.
		// Optional, get more specific with WinHttp API directly.
		public string ProxyUsername { get; set; }
		public ISecureString ProxyPassword { private get; set; }
		public WinHttp.AuthScheme ProxyAuthScheme { get; set; }

		public int RequestTimeout
		{
			set { Check(WinHttp.WinHttpSetTimeouts(Handle, value, value, value, value)); }
		}

		public void AddHeader(string name, string value)
		{
			RequestHeaders.Add(new KeyValuePair<string, string>(name, value));
		}

		// Replaces any headers of the same name (case-insensitive).
		public void SetHeader(string name, string value)
		{
			RequestHeaders.RemoveAll(h => h.Key.Equals(name, StringComparison.InvariantCultureIgnoreCase));
			AddHeader(name, value);
		}

		// Send request and return when response headers are received.
		// Error code 12175 means the certificate has at least one of these problems:
		// - SGC/Server-Gated Cryptography required
		// - untrusted root certificate
		// - incorrect usage
		// - host name mismatch
		// - invalid date range
		// The request then fails: the platform's certificate checks stay on.
		public void SendRequestIgnoreCertificate()
		{
			bool retry;
			bool ok;
			do
			{
				int err = 0;
				retry = false;

				ok = WinHttp.WinHttpSendRequest(
					Handle,
					HeaderString,
					unchecked((uint)-1),
					IntPtr.Zero, 0, 0,
					null);
				if (!ok)
				{
					err = Marshal.GetLastWin32Error();
				}

				if (err == 12032)
				{
					// Re-do the send request.
					retry = true;
				}
			} while (retry);

			Check(ok);
			has_sent_request = true;
			Check(WinHttp.WinHttpReceiveResponse(Handle, null));
			has_received_response = true;
			QueryHeader(WinHttp.InfoLevel.StatusCode);
		}

		// Send request and return when response headers are received.
		// Error code 12175 means the certificate has at least one of these problems:
		// - SGC/Server-Gated Cryptography required
		// - untrusted root certificate
		// - incorrect usage
		// - host name mismatch
		// - invalid date range
		// The request then fails: the platform's certificate checks stay on.
		public void SendRequestIgnoreCertificate(string post_data)
		{
			if (post_data == null)
			{
				SendRequestIgnoreCertificate();
			}
			else
			{
				var bytes = Encoding.UTF8.GetBytes(post_data);
				SendRequestIgnoreCertificate(bytes);
			}
		}

		// Send request and return when response headers are received.
		// Error code 12175 means the certificate has at least one of these problems:
		// - SGC/Server-Gated Cryptography required
		// - untrusted root certificate
		// - incorrect usage
		// - host name mismatch
		// - invalid date range
		// The request then fails: the platform's certificate checks stay on.
		public void SendRequestIgnoreCertificate(byte[] post_bytes)
		{
			if (post_bytes == null)
			{
				SendRequestIgnoreCertificate();
			}
			else
			{
				int size = post_bytes.Length;
				IntPtr unmanagedBytes = Marshal.AllocHGlobal(size);
				try
				{
					Marshal.Copy(post_bytes, 0, unmanagedBytes, size);

					bool retry;
					bool ok;
					do
					{
						int err = 0;
						retry = false;

						ok = WinHttp.WinHttpSendRequest(
							Handle,
							HeaderString,
							unchecked((uint)-1),
							unmanagedBytes, (uint)size, (uint)size,
							null);
						if (!ok)
						{
							err = Marshal.GetLastWin32Error();
						}

						if (err == 12032)
						{
							// Re-do the send request.
							retry = true;
						}
					} while (retry);

					Check(ok);
					has_sent_request = true;
					Check(WinHttp.WinHttpReceiveResponse(Handle, null));
					has_received_response = true;
					QueryHeader(WinHttp.InfoLevel.StatusCode);
				}
				finally
				{
					Marshal.FreeHGlobal(unmanagedBytes);
				}
			}
		}

		// Send request and return when response headers are received.
		public void SendRequest()
		{
			Check(WinHttp.WinHttpSendRequest(
				Handle,
				HeaderString,
				unchecked((uint)-1),
				IntPtr.Zero, 0, 0,
				null));
			has_sent_request = true;
			Check(WinHttp.WinHttpReceiveResponse(Handle, null));
			has_received_response = true;
			QueryHeader(WinHttp.InfoLevel.StatusCode);
		}

		// Send request and return when response headers are received.
		public void SendRequest(string post_data)
		{
			if (post_data == null)
			{
				SendRequest();
			}
			else
			{
				var bytes = Encoding.UTF8.GetBytes(post_data);
				SendRequest(bytes);
			}
		}

		// Send request and return when response headers are received.
		public void SendRequest(byte[] post_bytes)
		{
			if (post_bytes == null)
			{
				SendRequest();
			}
			else
			{
				int size = post_bytes.Length;
				IntPtr unmanagedBytes = Marshal.AllocHGlobal(size);
				try
				{
					Marshal.Copy(post_bytes, 0, unmanagedBytes, size);

					Check(WinHttp.WinHttpSendRequest(
						Handle,
						HeaderString,
						unchecked((uint)-1),
						unmanagedBytes, (uint)size, (uint)size,
						null));
					has_sent_request = true;
					Check(WinHttp.WinHttpReceiveResponse(Handle, null));
					has_received_response = true;
					QueryHeader(WinHttp.InfoLevel.StatusCode);
				}
				finally
				{
					Marshal.FreeHGlobal(unmanagedBytes);
				}
			}
		}

		// Joins the RequestHeaders using CrLf.
		string HeaderString
		{
			get
			{
				if (RequestHeaders.Count == 0)
				{
					return null;
				}

				var str = new StringBuilder();
				foreach (var h in RequestHeaders)
				{
					str.AppendDelimited(h.Key + ": " + h.Value, "\r\n");
				}
				return str.ToString();
			}
		}

		// Required to set credentials for proxy.
		public WinHttp.AuthScheme PreferredProxyAuthScheme
		{
			get
			{
				FailIfHeadersNotQueried();
				Check(WinHttp.WinHttpQueryAuthSchemes(Handle, out var current, out var preferred, out var target));
				if (target == WinHttp.AuthTarget.Proxy)
				{
					return preferred;
				}
				else
				{
					return WinHttp.AuthScheme.None;
				}
			}
		}

		// Read header data from response.
		// Return value will be null if the header is not found.
		byte[] QueryHeader(WinHttp.InfoLevel which, string name = null, uint index = 0)
		{
			FailIfResponseNotReceived();

			uint size = 0;
			uint i = index;
			bool r1 = WinHttp.WinHttpQueryHeaders(Handle, which, name, null, ref size, ref index);
			Assert(!r1);

			int err = Marshal.GetLastWin32Error();
			if (err == 12150) // ERROR_WINHTTP_HEADER_NOT_FOUND
			{
				has_queried_headers = true;
				return null;
			}
			else if (err == 122) // ERROR_INSUFFICIENT_BUFFER
			{
				has_queried_headers = true;
				if (size > 0)
				{
					byte[] value = new byte[size];
					Check(WinHttp.WinHttpQueryHeaders(Handle, which, name, value, ref size, ref i));
					Array.Resize(ref value, (int)size);
					return value;
				}
				// Header is present but has no value.
			}
			else
			{
				// This does not return.
				WinHttp.ThrowExceptionForLastError();
			}
			return null;
		}

		// Read headers from response.
		public IEnumerable<KeyValuePair<string, string>> ResponseHeaders
		{
			get
			{
				var buffer = QueryHeader(WinHttp.InfoLevel.RawHeaders);
				var headers = new List<KeyValuePair<string, string>>();

				if (buffer != null)
				{
					// Response header format is in little-endian order.
					var str = Encoding.Unicode;

					// Lines are separated by null characters;
					// each header line has the form "Key: value".
					for (int i = 0; i < buffer.Length - 1; /* +=2 see below */)
					{
						int j = i + 2;
						// break char is null, so \0\0
						while (j < buffer.Length - 1 && (buffer[j] | buffer[j + 1]) != 0)
						{
							j += 2;
						}
						string val;
						var name = str.GetString(buffer, i, j - i).TrimEnd('\0').BisectAt(':', false, out val);
						// A line without ':' (the status line) gives (out val) == null
						if (val != null)
						{
							val = val.TrimStart(' ', '\t');
							headers.Add(new KeyValuePair<string, string>(name, val));
						}
						i = j + 2;
					}
				}

				return headers;
			}
		}

		// Read one specific header from response.
		// Return value will be null if the header is not found.
		public string GetResponseHeaderValue(string header_name)
		{
			var value = QueryHeader(WinHttp.InfoLevel.Custom, header_name);
			return value == null ? null : Encoding.Unicode.GetString(value);
		}

		// Read all (usually; not always) response header values specified by header name.
		// This is usually used only when there are multiple headers with the same name.
		public IEnumerable<string> GetResponseHeaderValues(string header_name)
		{
			var values = new List<string>();
			for (uint i = 0; ; i++)
			{
				var value = QueryHeader(WinHttp.InfoLevel.Custom, header_name, i);
				if (value == null)
					return values;
				else
					values.Add(Encoding.Unicode.GetString(value));
			}
		}

		// Only available after SendRequest.
		public X509Certificate2 GetResponseServerCertificate()
		{
			IntPtr cert = IntPtr.Zero;
			uint size = (uint)IntPtr.Size;

			if (WinHttp.WinHttpQueryOption(Handle, WinHttp.Option.ServerCertContext, out cert, ref size))
			{
				if (cert.ToInt64() != 0)
				{
					try
					{
						int bits = Marshal.ReadInt32(cert); // dwCertEncodingType within CERT_CONTEXT
						IntPtr pCertEncoded = Marshal.ReadIntPtr(cert, IntPtr.Size);
						int cbCertEncoded = Marshal.ReadInt32(cert, 2 * IntPtr.Size);
						if (pCertEncoded.ToInt64() != 0 && cbCertEncoded > 0)
						{
							// The encoded certificate is passed to X509Certificate2 as-is.
							byte[] buffer = new byte[cbCertEncoded];
							Marshal.Copy(pCertEncoded, buffer, 0, cbCertEncoded);
							return new X509Certificate2(buffer);
						}
					}
					finally
					{
						WinHttp.CertFreeCertificateContext(cert);
					}
				}
			}
			else
			{
				int err = Marshal.GetLastWin32Error();
				return null;
			}
			return null;
		}

		public uint ResponseDataAvailable
		{
			get
			{
				FailIfRequestNotSent();
				uint available;
				Check(WinHttp.WinHttpQueryDataAvailable(Handle, out available));
				return available;
			}
		}

		// Default should be 200.
		// Some error statuses may not generate exceptions, e.g.,
		// proxy authentication required, not found, etc.
		public uint ResponseStatusCode
		{
			get
			{
				FailIfRequestNotSent();

				var statusCode = QueryHeader(WinHttp.InfoLevel.StatusCode);
				if (statusCode == null)
				{
					return 0;
				}
				return uint.Parse(Encoding.Unicode.GetString(statusCode));
			}
		}

		public string ResponseStatusText
		{
			get
			{
				FailIfRequestNotSent();

				var statusText = QueryHeader(WinHttp.InfoLevel.StatusText);
				if (statusText == null)
				{
					return null;
				}
				return Encoding.Unicode.GetString(statusText);
			}
		}

		public byte[] ReadResponseData(uint max_bytes)
		{
			uint size = Math.Min(max_bytes, ResponseDataAvailable);
			if (size == 0)
			{
				return null;
			}

			byte[] bytes = new byte[size];
			uint read;
			Check(WinHttp.WinHttpReadData(Handle, bytes, size, out read));

			if (read == size)
			{
				return bytes;
			}
			else // (read < size) 
			{
				byte[] actual = new byte[read];
				Array.Copy(bytes, actual, read);
				return actual;
			}
		}

		void FailIfRequestNotSent()
		{
			Assert(has_sent_request);
		}

		void FailIfResponseNotReceived()
		{
			Assert(has_received_response);
		}

		void FailIfHeadersNotQueried()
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

/*
 * Holds a WinHTTP session handle. Create checks platform support and opens it, optionally
 * bypassing any proxy, and the constructor limits it to TLS 1.0 through 1.2. Connect makes
 * Connection objects that share it. Property setters push options straight to the handle, and
 * Timeout is remembered so ReadWriteTimeout can reuse it.
 */
using System;

namespace Diag.Collect.Lib.HTTP
{
	// Make a web request using native methods.
	//
	// This is not completely thread-safe.
	// A static object should not be accessed from multiple threads
	// unless the object itself is completely thread-safe (object members not changed after creation).
	internal class InternetSession : WinHttpObject
	{
		int? _Timeout;

		InternetSession(nint hSession)
			: base(hSession)
		{			
			// Allow only secure protocols.
			var protocols = WinHttp.SecureProtocols.TLS1 |
				WinHttp.SecureProtocols.TLS1_1 |
				WinHttp.SecureProtocols.TLS1_2;
			// If the combined protocol set is refused, TLS 1.0 alone is tried, and only that
			// retry's result goes through Check.
			if (!WinHttp.WinHttpSetOption(hSession, WinHttp.Option.SecureProtocols, ref protocols, sizeof(uint)))
			{
				protocols = WinHttp.SecureProtocols.TLS1;
				Check(WinHttp.WinHttpSetOption(hSession, WinHttp.Option.SecureProtocols, ref protocols, sizeof(uint)));
			}
		}

		// user_agent is used for http header on sent requests
		public static InternetSession Create(string user_agent, bool disable_proxy = false)
		{
			if (!WinHttp.WinHttpCheckPlatform())
				throw new PlatformNotSupportedException();

			nint hSession = (nint)Check(
				WinHttp.WinHttpOpen(
					user_agent,
					disable_proxy ? WinHttp.AccessType.NoProxy : (WinHttp.AccessType)0,
					null,
					null,
					WinHttp.Flags.None));

			return new InternetSession(hSession);
		}

		public Connection Connect(string server, ushort port)
		{
			nint hConnection = (nint)Check(
				WinHttp.WinHttpConnect(Handle, server, port, 0x00));

			return new Connection(this, hConnection);
		}

		// Return true to allow automatic redirect, false for manual.
		public bool AllowRedirect
		{
			set
			{
				var policy = (WinHttp.RedirectPolicy)(value ? 1 : 0);
				Check(
					WinHttp.WinHttpSetOption(Handle, WinHttp.Option.RedirectPolicy, ref policy, sizeof(uint)));
			}
		}

		// timeout in milliseconds
		// -1 for infinite
		public int Timeout
		{
			get { return _Timeout.HasValue ? _Timeout.Value : -1; }
			set
			{
				_Timeout = value;

				Check(
					WinHttp.WinHttpSetTimeouts(Handle, value, value, value, value));
			}
		}

		public int ReadWriteTimeout
		{
			// Resolve and connect use the stored Timeout when one is set. Example: Timeout 5000
			// then ReadWriteTimeout 60000 gives 5000 for resolve and connect and 60000 for send
			// and receive.
			set { Check(WinHttp.WinHttpSetTimeouts(Handle, _Timeout.HasValue ? _Timeout.Value : value, _Timeout.HasValue ? _Timeout.Value : value, value, value)); }
		}
	}
}

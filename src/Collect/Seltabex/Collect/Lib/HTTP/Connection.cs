/*
 * Wraps a WinHTTP connection handle for one server and port, and opens request handles on it as
 * HttpRequest objects tied back to this connection.
 */
namespace Diag.Collect.Lib.HTTP
{
	internal class Connection : WinHttpObject
	{
		public InternetSession Session { get; private set; }

		// For the WinHttpOpenRequest API.
		static readonly string[] AcceptTypes =
		{
			"*/*", null
		};

		internal Connection(InternetSession session, nint hConnection)
			: base(hConnection)
		{
			Session = session;
		}

		// path becomes /path, except if leading '/' exists.
		// verb must be uppercase.
		public HttpRequest OpenRequest(string path, string verb = "GET", bool secure = false)
		{
			// Only a secure request gets this flag; otherwise no flags are passed.
			var flags = (WinHttp.Flags)(secure ? 0x00800000 : 0);

			nint hRequest = (nint)Check(
				WinHttp.WinHttpOpenRequest(Handle, verb, path, null, null, AcceptTypes, flags));

			return new HttpRequest(this, hRequest);
		}
	}
}

/*
 * Declares the native WinHTTP entry points, plus the enum values passed to them, so managed code
 * can open a session, connect, open and send a request, read headers and body data, and close
 * handles. Every import sets SetLastError, so after a false or zero return the error code is kept
 * for ThrowExceptionForLastError to turn into a Win32Exception. Two imports are private and
 * reached through public wrappers that take a nullable IntPtr. WinHttpSetOption has one overload
 * per option buffer type, and each overload passes the value by reference along with its byte
 * length.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Diag.Collect.Lib.HTTP
{
	/// <summary>
	/// P/Invoke declarations over winhttp.dll (and the one crypt32.dll call) used by
	/// InternetSession, Connection and HttpRequest.
	/// </summary>
	internal static class WinHttp
	{
		/// <summary>
		/// Shared by every winhttp import, so the library name appears only once.
		/// </summary>
		const string WinHttpDll = "winhttp.dll";

		/// <summary>
		/// Values are OR-ed together for the dwFlags of WinHttpOpen and WinHttpOpenRequest; for
		/// example, Secure | EscapeDisable gives 0x00800040.
		/// </summary>
		[Flags]
		public enum Flags : uint
		{
			None = 0,
			Async = 0x10000000,
			EscapePercent = 0x00000004,
			NullCodePage = 0x00000008,
			EscapeDisable = 0x00000040,
			BypassProxyCache = 0x00000100,
			Secure = 0x00800000,
		}

		/// <summary>
		/// One value is passed per call, not a combination.
		/// </summary>
		public enum AccessType : uint
		{
			DefaultProxy = 0,
			NoProxy = 1,
			NamedProxy = 3,
			AutomaticProxy = 4,
		}

		/// <summary>
		/// A bitmask: the supported-schemes output of WinHttpQueryAuthSchemes can hold several
		/// bits, for example Ntlm | Negotiate = 0x12.
		/// </summary>
		[Flags]
		public enum AuthScheme : uint
		{
			None = 0,
			Basic = 0x00000001,
			Ntlm = 0x00000002,
			Passport = 0x00000004,
			Digest = 0x00000008,
			Negotiate = 0x00000010,
		}

		public enum AuthTarget : uint
		{
			Server = 0,
			Proxy = 1,
		}

		/// <summary>
		/// Selects what WinHttpQueryHeaders returns; with Custom, the header to read is named in
		/// pwszName.
		/// </summary>
		public enum InfoLevel : uint
		{
			StatusCode = 19,
			StatusText = 20,
			RawHeaders = 21,
			RawHeadersCrLf = 22,
			Custom = 65535,
		}

		/// <summary>
		/// The overload of WinHttpSetOption chosen by the caller decides which buffer type is sent
		/// with each option id.
		/// </summary>
		public enum Option : uint
		{
			ServerCertContext = 78,
			SecureProtocols = 84,
			RedirectPolicy = 88,
		}

		/// <summary>
		/// Bits combine to allow several protocols, for example TLS1_1 | TLS1_2 = 0x00000A00.
		/// </summary>
		[Flags]
		public enum SecureProtocols : uint
		{
			SSL2 = 0x00000008,
			SSL3 = 0x00000020,
			TLS1 = 0x00000080,
			TLS1_1 = 0x00000200,
			TLS1_2 = 0x00000800,
		}

		public enum RedirectPolicy : uint
		{
			Never = 0,
			DisallowHttpsToHttp = 1,
			Always = 2,
		}

		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpCheckPlatform();

		/// <summary>
		/// Returns IntPtr.Zero on failure; a non-zero handle must be released with
		/// WinHttpCloseHandle.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern IntPtr WinHttpOpen(string pszAgentW, AccessType dwAccessType,
			string pszProxyW, string pszProxyBypassW, Flags dwFlags);

		[DllImport(WinHttpDll, SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern IntPtr WinHttpConnect(IntPtr hSession, string pswzServerName,
			ushort nServerPort, uint dwReserved);

		[DllImport(WinHttpDll, SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern IntPtr WinHttpOpenRequest(IntPtr hConnect, string pwszVerb, string pwszObjectName,
			string pwszVersion, string pwszReferrer, string[] ppwszAcceptTypes, Flags dwFlags);

		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpCloseHandle(IntPtr hInternet);

		/// <summary>
		/// All four timeouts are in milliseconds.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpSetTimeouts(IntPtr hInternet, int nResolveTimeout,
			int nConnectTimeout, int nSendTimeout, int nReceiveTimeout);

		/// <summary>
		/// dwBufferLength is the byte size of the enum, which is 4 because it is based on uint.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpSetOption(IntPtr hInternet, Option dwOption,
			ref SecureProtocols lpBuffer, uint dwBufferLength);

		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpSetOption(IntPtr hInternet, Option dwOption,
			ref RedirectPolicy lpBuffer, uint dwBufferLength);

		/// <summary>
		/// For ServerCertContext, the returned pointer is a certificate context that must be
		/// released with CertFreeCertificateContext.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpQueryOption(IntPtr hInternet, Option dwOption,
			out IntPtr lpBuffer, ref uint lpdwBufferLength);

		/// <summary>
		/// Kept private so callers go through the wrapper, which maps a null context to
		/// IntPtr.Zero.
		/// </summary>
		[DllImport(WinHttpDll, EntryPoint = "WinHttpSendRequest", SetLastError = true, CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		static extern bool SendRequest(IntPtr hRequest, string lpszHeaders, uint dwHeadersLength,
			IntPtr lpOptional, uint dwOptionalLength, uint dwTotalLength, IntPtr dwContext);

		// The callers pass null for the context; null is sent as 0.
		public static bool WinHttpSendRequest(IntPtr hRequest, string lpszHeaders, uint dwHeadersLength,
			IntPtr lpOptional, uint dwOptionalLength, uint dwTotalLength, IntPtr? dwContext)
		{
			return SendRequest(hRequest, lpszHeaders, dwHeadersLength,
				lpOptional, dwOptionalLength, dwTotalLength, dwContext ?? IntPtr.Zero);
		}

		[DllImport(WinHttpDll, EntryPoint = "WinHttpReceiveResponse", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		static extern bool ReceiveResponse(IntPtr hRequest, IntPtr lpReserved);

		// The reserved argument must be null.
		public static bool WinHttpReceiveResponse(IntPtr hRequest, IntPtr? lpReserved)
		{
			return ReceiveResponse(hRequest, lpReserved ?? IntPtr.Zero);
		}

		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpQueryAuthSchemes(IntPtr hRequest, out AuthScheme lpdwSupportedSchemes,
			out AuthScheme lpdwFirstScheme, out AuthTarget pdwAuthTarget);

		// lpBuffer null asks for the needed size (in bytes) in lpdwBufferLength.
		[DllImport(WinHttpDll, SetLastError = true, CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpQueryHeaders(IntPtr hRequest, InfoLevel dwInfoLevel, string pwszName,
			byte[] lpBuffer, ref uint lpdwBufferLength, ref uint lpdwIndex);

		/// <summary>
		/// Reports how many bytes can be read now; a successful call that reports zero means the
		/// body has been fully read.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpQueryDataAvailable(IntPtr hRequest, out uint lpdwNumberOfBytesAvailable);

		/// <summary>
		/// lpdwNumberOfBytesRead can be smaller than requested, and only that many bytes of
		/// lpBuffer are valid.
		/// </summary>
		[DllImport(WinHttpDll, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WinHttpReadData(IntPtr hRequest, [Out] byte[] lpBuffer,
			uint dwNumberOfBytesToRead, out uint lpdwNumberOfBytesRead);

		/// <summary>
		/// Imported from crypt32 rather than winhttp, because certificate contexts belong to that
		/// library.
		/// </summary>
		[DllImport("crypt32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CertFreeCertificateContext(IntPtr pCertContext);

		/// <summary>
		/// Throws the error of the last failed call, with the system's text for it.
		/// </summary>
		public static void ThrowExceptionForLastError()
		{
			// Must run right after the failing call, since another interop call in between can
			// replace the saved error code.
			throw new Win32Exception(Marshal.GetLastWin32Error());
		}
	}
}

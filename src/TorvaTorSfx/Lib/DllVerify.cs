/*
 * Checks the code signature of files, either through the signature embedded in each file or
 * through a catalog file in the application folder, using the Windows WinVerifyTrust API.
 * VerifyFile tries the embedded signature first and falls back to the catalog when that signature
 * is not valid or its certificate subject matches neither known subject. It opens each file for
 * shared read and keeps the stream in a static list, so others cannot write the file until
 * ReleaseAllFileHandles. The static constructor installs DllVerifiedAssembly, whose Verify checks
 * each path once through VerifyFile. VerifyAll checks the running executable and then the
 * application folder against a manifest, throwing DllVerifyException on the first failure. The
 * nested structs and WinTrustData own the unmanaged memory that WINTRUST_DATA points at and free
 * it on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace Diag.Lib
{
    public static partial class DllVerify
    {
        #region WinTrust

        /// <summary>
        /// Turns WinVerifyTrust results into SigStatusType; each call uses the generic verify
        /// action and INVALID_HANDLE_VALUE as the window handle.
        /// </summary>
        private sealed class WinTrust
        {
            /// <summary>
            /// Copied from List 13.5 of Windows Trust Verification Sample.
            /// http://msdn.microsoft.com/en-us/library/aa388208%28VS.85%29.aspx.
            /// </summary>
            private enum WinVerifyTrustResult : uint
            {
                Success = 0x00000000,
                ProviderUnknown = 0x800B0001,
                ActionUnknown = 0x800B0002,
                SubjectFormUnknown = 0x800B0003,
                SubjectNotTrusted = 0x800B0004, // Not a "signed file" also
                FileNotSigned = 0x800B0100,
                SubjectExplicitlyDistrusted = 0x800B0111,
                SignatureOrFileCorrupt = 0x80096010, /*Applies to WinVerifyTrust() API. 
                                                This could be because of a .CPI file, and we just need to verify against the .cat file */

                SubjectCertExpired = 0x800B0101,
                SubjectCertificateRevoked = 0x0800B010,
                TimeStampNotVerified = 0x80096005,
            }

            /// <summary>
            /// Action GUID passed to each WinVerifyTrust call here; it selects the generic
            /// Authenticode verify policy.
            /// </summary>
            private const string WINTRUST_ACTION_GENERIC_VERIFY_V2 =
                "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";

            /// <summary>
            /// Passed as the hwnd of WinVerifyTrust, where this value means no interactive user,
            /// and as hMemberFile of the catalog info.
            /// </summary>
            internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

            /// <summary>
            /// Algorithm name GetFilehash passes to CryptCATAdminAcquireContext2, so the member tag
            /// sent to the catalog check is a SHA256 hash.
            /// </summary>
            private static readonly string _CRYPT_SHA256_ALGORITHM = "SHA256";
            private static readonly string _CRYPT_SHA128_ALGORITHM = "SHA1";

            /// <summary>
            /// SetLastError is off, so the outcome is only the returned HRESULT, read as
            /// WinVerifyTrustResult.
            /// </summary>
            [DllImport( "wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode )]
            private static extern WinVerifyTrustResult WinVerifyTrust(
                [In] IntPtr hwnd,
                [In, MarshalAs( UnmanagedType.LPStruct )] Guid pgActionID,
                [In] ref WinTrustData.WINTRUST_DATA pWVTData
                );

            /// <summary>
            /// Returns false on failure; the context handle it yields is what
            /// CryptCATAdminCalcHashFromFileHandle2 hashes with.
            /// </summary>
            [DllImport( "wintrust.dll", SetLastError = true )]
            static extern bool CryptCATAdminAcquireContext2(
                    out IntPtr hCatAdmin,
                    [In] IntPtr pgSubSystem,
                    [In, MarshalAs( UnmanagedType.LPWStr )] string sHashAlgorithm,
                    [In] IntPtr pStrongHashPolicy,
                    [In] Int32 Flags );

            /// <summary>
            /// HashSize goes in as the buffer length and comes back as the number of hash bytes
            /// written.
            /// </summary>
            [DllImport( "wintrust.dll", SetLastError = true )]
            static extern bool CryptCATAdminCalcHashFromFileHandle2(
                    [In] IntPtr hCatAdmin,
                    [In] IntPtr hwnd,
                    ref Int32 HashSize,
                    [In] byte[] Hash,
                    [In] Int32 Flags );

            /// <summary>
            /// Verify the embedded file signature.
            /// </summary>
            /// <param name="fileName"></param>
            /// <returns></returns>
            public static SigStatusType VerifyEmbeddedSignature( string fileName )
            {
                WinTrustData wtd = new WinTrustData( fileName );
                Guid action1 = new Guid( WINTRUST_ACTION_GENERIC_VERIFY_V2 );
                WinVerifyTrustResult x = WinVerifyTrust( INVALID_HANDLE_VALUE, action1, ref wtd.data );
                
                // The result is logged in decimal and hex as well, because a code missing from the
                // enum prints only as a number.
                CertLogger.IsWrite($"VerifyEmbeddedSignature(fileName) WinVerifyTrust returned: decimal: {(int)x}, hex: 0x{Convert.ToString((int)x, 16)}, string: {x.ToString()} for {fileName}");

                // Only three codes map to specific statuses; any other, revoked or expired
                // certificates included, counts as Invalid.
                switch ( x )
                {
                    case WinVerifyTrustResult.Success: return SigStatusType.Valid;
                    case WinVerifyTrustResult.FileNotSigned: return SigStatusType.NotPresent;
                    case WinVerifyTrustResult.SubjectFormUnknown: return SigStatusType.NotSupported;
                    default: return SigStatusType.Invalid;
                }
            }

            /// <summary>
            /// Verify if the given file is part of the system catalog.
            /// </summary>
            /// <param name="filePath"></param>
            /// <param name="catalogFilePath"></param>
            /// <returns></returns>
            public static SigStatusType VerifyFileAgainstCatalog( string filePath, string catalogFilePath )
            {
                // Missing files and hash failures give ErrorDuringCheck, which VerifyFile reports
                // as Invalid rather than NoSignature.
                if ( !File.Exists( filePath ) )
                {
                    CertLogger.IsWrite( "Error: File not found: " + filePath );
                    return SigStatusType.ErrorDuringCheck;
                }

                if ( !File.Exists( catalogFilePath ) )
                {
                    CertLogger.IsWrite( "Error: Catalog file not found: " + catalogFilePath );
                    return SigStatusType.ErrorDuringCheck;
                }

                string hash = GetFilehash( filePath );
                if ( String.IsNullOrEmpty( hash ) )
                {
                    CertLogger.IsWrite( "Error: Could not compute hash for file: " + filePath );
                    return SigStatusType.ErrorDuringCheck;
                }

                // The catalog info carries the catalog path, the member path and the hash string
                // as member tag; the using block disposes WinTrustData so the strings and the
                // struct block are freed after the call.
                using ( WinTrustData wtd = new WinTrustData( new WintrustCatalogInfo( catalogFilePath, filePath, hash ) ) )
                {
                    // Replaces the zero flags the catalog constructor set, so together with
                    // WholeChain the revocation check covers the whole chain.
                    wtd.data.ProvFlags = WinTrustDataProvFlags.RevocationCheckChain;  
                    Guid action = new Guid( WINTRUST_ACTION_GENERIC_VERIFY_V2 );
                    WinVerifyTrustResult x = WinVerifyTrust( INVALID_HANDLE_VALUE, action, ref wtd.data );

                    // A file missing from the catalog maps to NotPresent; every other failure is
                    // logged and counts as Invalid.
                    switch ( x )
                    {
                        case WinVerifyTrustResult.Success: return SigStatusType.Valid;
                        case WinVerifyTrustResult.FileNotSigned: // file not in catalog
                            CertLogger.IsWrite( x.ToString() + " - " + filePath + " not found in catalog " + catalogFilePath );
                            return SigStatusType.NotPresent;

                        case WinVerifyTrustResult.SubjectCertificateRevoked: // fall through
                        case WinVerifyTrustResult.TimeStampNotVerified: // fall through
                        case WinVerifyTrustResult.SignatureOrFileCorrupt: // fall through

                        case WinVerifyTrustResult.SubjectCertExpired:
                            CertLogger.IsWrite( x.ToString() + " - " + filePath + " / " + catalogFilePath );
                            return SigStatusType.Invalid;

                        default:
                            CertLogger.IsWrite( x.ToString() + " - " + filePath + " / " + catalogFilePath );
                            return SigStatusType.Invalid;
                    }
                }
            }

            /// <summary>
            /// Returns the hash as upper-case hex digits with no separators, for example bytes 0A
            /// 1B give "0A1B", or an empty string when no catalog admin context can be acquired.
            /// </summary>
            private static string GetFilehash( string filePath )
            {
                string hashString = string.Empty;

                // The file is opened again here for shared read, which works beside the
                // read-sharing stream VerifyFile already holds.
                using ( FileStream fs = new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
                {
                    IntPtr pgSubSystem = IntPtr.Zero;
                    IntPtr hCatAdmin = IntPtr.Zero;
                    IntPtr pStrongHashPolicy = IntPtr.Zero;

                    var hashAlgorithm = _CRYPT_SHA256_ALGORITHM;
                    bool result = CryptCATAdminAcquireContext2( out hCatAdmin, // receives a pointer to a catalog administrator context handle. 
                        pgSubSystem, // isn't used and should be specified as NULL.
                        hashAlgorithm, // null-terminated Unicode string indicating the hash algorithm to be used for all hashing operations.
                        pStrongHashPolicy,  // don't use a strong hash policy with subsystem. 
                        0 ); // no flags 

                    if ( !result )
                    {
                        CertLogger.IsWrite( "Failed to acquire a handle to a catalog administrator context " );
                        return string.Empty;
                    }


                    // A 100-byte buffer is more than a SHA256 hash needs; after the call hashsize
                    // holds the bytes written, 32 for SHA256, and only that many are copied.
                    int hashsize = 100;
                    byte[] hash = new byte[hashsize];
                    bool result2 = CryptCATAdminCalcHashFromFileHandle2( hCatAdmin,
                                                        fs.SafeFileHandle.DangerousGetHandle(),
                                                        ref hashsize,
                                                        hash,
                                                        0 );


                    byte[] hash0 = new byte[hashsize];
                    Array.Copy( hash, hash0, hashsize );

                    // BitConverter puts dashes between bytes; they are removed so the tag is plain
                    // hex digits.
                    hashString = BitConverter.ToString( hash0 ).Replace( "-", String.Empty ).ToUpperInvariant();

                    CertLogger.IsWrite( hashAlgorithm + " of " + filePath + " = " + hashString );
                }

                return hashString;
            }

            private WinTrust()
            {} // disable creation of instances because class has only static methods
        }


        #endregion WinTrust


        /// <summary>
        /// Implements http://msdn.microsoft.com/en-us/library/aa382384%28VS.85%29.aspx
        /// </summary>
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
        internal struct WintrustCatalogInfo
        {
            /// <summary>
            /// Field order must match WINTRUST_CATALOG_INFO, since MarshalOut copies the struct
            /// byte for byte into unmanaged memory.
            /// </summary>
            internal int cbStructSize;
            internal Int32 CatalogVersion;
            internal IntPtr pCatalogFilePath;           // catalog file path , WCHAR *pcwszCatalogFilePath
            internal IntPtr pMemberTag;                 // file hash as string, WCHAR *pcwszMemberTag
            internal IntPtr pMemberFilePath;            // 
            internal IntPtr hMemberFile;
            internal IntPtr pCalculatedFileHash;
            internal int CalculatedFileHashSize;
            internal IntPtr CatalogContext;


            /// <summary>
            /// Allocates three unmanaged strings through WinTrustData.AllocString; they are freed
            /// only by Cleanup, which WinTrustData.Dispose calls for a catalog choice.
            /// </summary>
            internal WintrustCatalogInfo( string catalogFile, string memberFilePath, string hash )
                : this()
            {
                cbStructSize = Marshal.SizeOf( typeof( WintrustCatalogInfo ) );

                // The member file is given by path, not by an open handle.
                hMemberFile = WinTrust.INVALID_HANDLE_VALUE;             // 0xFFFFFFFF

                pCatalogFilePath = WinTrustData.AllocString( catalogFile );
                pMemberFilePath = WinTrustData.AllocString( memberFilePath );
                pMemberTag = WinTrustData.AllocString( hash );

                // leave other initialized to default 0 values
                pCalculatedFileHash = IntPtr.Zero;
                CalculatedFileHashSize = 0;
                CatalogContext = IntPtr.Zero;
            }

            /// <summary>
            /// Copies the struct into new HGLOBAL memory and counts it in n_alloc; WinTrustData
            /// owns the returned pointer and frees it in Dispose.
            /// </summary>
            internal IntPtr MarshalOut()
            {
                WinTrustData.n_alloc++;
                IntPtr ip = Marshal.AllocHGlobal( Marshal.SizeOf( this ) );
                Marshal.StructureToPtr( this, ip, false );
                return ip;
            }

            /// <summary>
            /// Reads the string pointers back out of the unmanaged copy, because only that pointer
            /// is held, then frees the three strings; Deallocate skips null pointers.
            /// </summary>
            internal static void Cleanup( IntPtr p )
            {
                WintrustCatalogInfo wci = (WintrustCatalogInfo)Marshal.PtrToStructure( p, typeof( WintrustCatalogInfo ) );
                WinTrustData.Deallocate( wci.pCatalogFilePath );
                WinTrustData.Deallocate( wci.pMemberFilePath );
                WinTrustData.Deallocate( wci.pMemberTag );
            }
        }


        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa381416%28VS.85%29.aspx - implements WINTRUST_FILE_INFO
        /// </summary>
        private struct WinTrustFileInfo
        {
            /// <summary>
            /// Field order must match WINTRUST_FILE_INFO; only StructSize and pszFilePath are ever
            /// set, so hFile and pgKnownSubject stay zero.
            /// </summary>
            private int StructSize;             // sizeof(WINTRUST_FILE_INFO)
            private IntPtr pszFilePath;         // required, file name to be checked, as Unicode string
            private IntPtr hFile;               // optional, open handle to the file, here doesn't need it
            private IntPtr pgKnownSubject;      // optional, GUID for the subject type

            [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
            internal IntPtr MarshalOut()
            {
                WinTrustData.n_alloc++;
                IntPtr ip = Marshal.AllocHGlobal( Marshal.SizeOf( this ) );
                Marshal.StructureToPtr( this, ip, false );
                return ip;
            }

            /// <summary>
            /// Sets the size and path before copying, so the unmanaged copy carries them; the path
            /// string is freed by Cleanup.
            /// </summary>
            [SecurityPermission( SecurityAction.Demand, UnmanagedCode = true )]
            internal IntPtr MarshalOut( string filename )
            {
                StructSize = Marshal.SizeOf( typeof( WinTrustFileInfo ) );
                pszFilePath = Marshal.StringToHGlobalUni( filename );
                return MarshalOut();
            }

            /// <summary>
            /// Frees only the path string; the block at p itself is freed by WinTrustData.Dispose.
            /// </summary>
            internal static void Cleanup( IntPtr p )
            {
                WinTrustFileInfo wtfd = (WinTrustFileInfo)Marshal.PtrToStructure( p, typeof( WinTrustFileInfo ) );
                if ( wtfd.pszFilePath != IntPtr.Zero )
                {
                    Marshal.FreeHGlobal( wtfd.pszFilePath );
                }
            }
        }


        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa382458%28VS.85%29.aspx - implements WINTRUST_DATA
        /// </summary>
        private partial class WinTrustData : IDisposable
        {
            /// <summary>
            /// Count the HGLOBAL blocks allocated by AllocString and MarshalOut and those freed by
            /// Deallocate and Dispose.
            /// </summary>
            internal static long n_alloc;
            internal static long n_dispose;

            /// <summary>
            /// Main data structure for WinTrust API - http://msdn.microsoft.com/en-us/library/aa382458%28VS.85%29.aspx - implements WINTRUST_DATA
            /// </summary>
            [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
            internal struct WINTRUST_DATA
            {
                /// <summary>
                /// Field order and sizes must match the native WINTRUST_DATA, since the struct is
                /// passed by reference to WinVerifyTrust.
                /// </summary>
                internal Int32 StructSize;                  // sizeof(WINTRUST_DATA)
                internal IntPtr PolicyCallbackData;         // optional: pWVTPolicyCallbackData
                internal IntPtr SIPClientData;              // optional: pSIPCLientData
                internal WinTrustDataUIChoice UIChoice;
                internal WinTrustDataRevocationChecks RevocationChecks;
                internal WinTrustDataChoice UnionChoice;
                internal IntPtr UnionDataPtr;
                internal WinTrustDataStateAction StateAction;
                internal IntPtr StateData;                  // transactional state?
                internal IntPtr URLReference;               // optional
                internal WinTrustDataProvFlags ProvFlags;   // WTD_DEFAULT_BLOCK_CRYPT_IDENTIFIER_OBJECT
                internal WinTrustDataUIContext UIContext;

                [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
                internal static WINTRUST_DATA Create( WinTrustDataChoice union_choice, IntPtr union_ptr )
                {
                    // Defaults are no UI, no revocation check, no state kept between calls and URL
                    // retrieval from cache only; UnionChoice tells WinVerifyTrust how to read
                    // UnionDataPtr.
                    return new WINTRUST_DATA()
                    {
                        StructSize = Marshal.SizeOf( typeof( WINTRUST_DATA ) ),
                        UIChoice = WinTrustDataUIChoice.None, // WTD_UI_NONE
                        RevocationChecks = WinTrustDataRevocationChecks.None, // WTD_REVOKE_NONE
                        StateAction = WinTrustDataStateAction.Ignore,
                        ProvFlags = WinTrustDataProvFlags.RevocationCheckNone | WinTrustDataProvFlags.CacheOnlyUrlRetrieval,
                        UIContext = WinTrustDataUIContext.Execute,
                        UnionChoice = union_choice,
                        UnionDataPtr = union_ptr
                    };
                }
            }

            /// <summary>
            /// A public field so it can be passed by ref to WinVerifyTrust, which a property would
            /// not allow.
            /// </summary>
            public WinTrustData.WINTRUST_DATA data;

            private WinTrustData( WinTrustDataChoice union_choice, IntPtr union_ptr )
            {
                data = WINTRUST_DATA.Create( union_choice, union_ptr );
                
                // Version 6.2 and later, or 6.1 with any service pack string, also get
                // DisableMD2andMD4; for example 6.1 with an empty service pack keeps the flag off,
                // while 10.0 sets it.
                if ( Environment.OSVersion.Version.Major > 6 ||
                   ( Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1 ||
                     Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1 && !string.IsNullOrEmpty( Environment.OSVersion.ServicePack ) ) )
                {
                    data.ProvFlags |= WinTrustDataProvFlags.DisableMD2andMD4;
                }
            }

            /// <summary>
            /// The catalog path overrides the defaults: verify action, whole-chain revocation and
            /// cleared flags, which also drops the DisableMD2andMD4 bit the private constructor may
            /// have set.
            /// </summary>
            internal WinTrustData( WintrustCatalogInfo wci )
                : this( WinTrustDataChoice.Catalog, wci.MarshalOut() )
            {
                data.StateAction = WinTrustDataStateAction.Verify;
                data.RevocationChecks = WinTrustDataRevocationChecks.WholeChain;
                data.ProvFlags = (WinTrustDataProvFlags)0x0;
                data.URLReference = IntPtr.Zero; // don't need
                data.PolicyCallbackData = IntPtr.Zero;
                data.SIPClientData = IntPtr.Zero;
                data.StateData = IntPtr.Zero;
            }

            /// <summary>
            /// Runs Dispose so unmanaged memory is freed even when a caller never disposes; Dispose
            /// zeroes UnionDataPtr, so a second run does nothing.
            /// </summary>
            ~WinTrustData()
            {
                Dispose();
            }

            /// <summary>
            /// A null string yields IntPtr.Zero and is not counted; any other becomes an HGLOBAL
            /// UTF-16 copy that must go back through Deallocate.
            /// </summary>
            internal static IntPtr AllocString( string s )
            {
                if ( s == null )
                {
                    return IntPtr.Zero;
                }
                n_alloc++;
                return Marshal.StringToHGlobalUni( s );
            }

            internal static void Deallocate( IntPtr p )
            {
                if ( p != IntPtr.Zero )
                {
                    n_dispose++;
                    Marshal.FreeHGlobal( p );
                }
            }

            /// <summary>
            /// Frees the strings the union struct points at before the struct block itself, since
            /// Cleanup reads their pointers out of that block; other union choices free only the
            /// block.
            /// </summary>
            public void Dispose()
            {
                if ( data.UnionDataPtr != IntPtr.Zero )
                {
                    switch ( data.UnionChoice )
                    {
                        case WinTrustDataChoice.File: WinTrustFileInfo.Cleanup( data.UnionDataPtr ); break;
                        case WinTrustDataChoice.Catalog: WintrustCatalogInfo.Cleanup( data.UnionDataPtr ); break;
                    }

                    n_dispose++;
                    Marshal.FreeHGlobal( data.UnionDataPtr );
                    data.UnionDataPtr = IntPtr.Zero;
                }
            }
        }


        #region Helper classes

        /// <summary>
        /// Times the span from construction to Dispose and logs it through CertLogger, for example
        /// "c:\\a.dll in 12 ms".
        /// </summary>
        public class TimeProfiler : IDisposable
        {
            private Stopwatch m_s;
            private string m_name;
            private string m_functionname;
            public TimeProfiler( string filename, string functionname)
            {
                m_name = filename;
                m_functionname = functionname;
                m_s = Stopwatch.StartNew();
            }

            public void Dispose()
            {
                m_s.Stop();
                CertLogger.IsWrite( string.Format( "{0} in {1} ms", m_name, m_s.ElapsedMilliseconds ) );
            }
        }


        /// <summary>
        /// Public outcome of VerifyFile; NoSignature arises only when the catalog check reports the
        /// file missing from the catalog.
        /// </summary>
        public enum VerifyResult
        {
            NoSignature = 0x0,
            Invalid = 0x1,
            Valid = 0x2,
        }

        /// <summary>
        /// Status of a single check; VerifyFile folds NotChecked, ErrorDuringCheck, Invalid and
        /// NotSupported into VerifyResult.Invalid.
        /// </summary>
        private enum SigStatusType
        {
            NotChecked = 0x0,
            ErrorDuringCheck = 0x1,
            NotPresent = 0x2,
            Invalid = 0x3,
            Valid = 0x4,
            NotSupported = 0x5
        }

        private enum WinTrustDataStateAction : uint
        {
            Ignore = 0U,
            Verify = 1U,
            Close = 2U,
            AutoCache = 3U,
            AutoCacheFlush = 4U
        }

        /// <summary>
        /// WTD_UI_* used in WinTrustData.UIChoice.
        /// </summary>
        private enum WinTrustDataUIChoice : uint
        {
            All = 1U,
            None = 2U,
            NoBad = 3U,
            NoGood = 4U
        }

        private enum WinTrustDataUIContext : uint
        {
            Execute = 0U,
            Install = 1U
        }

        private enum WinTrustDataRevocationChecks : uint
        {
            None = 0U,
            WholeChain = 1U
        }

        /// <summary>
        /// Tells WinVerifyTrust which union member UnionDataPtr points at; Dispose has cleanup code
        /// only for File and Catalog.
        /// </summary>
        private enum WinTrustDataChoice : uint
        {
            File = 1U,
            Catalog = 2U,
            Blob = 3U,
            Signer = 4U,
            Certificate = 5U
        }

        /// <summary>
        /// Flag bits for WinTrustData.ProvFlags, taken from http://msdn.microsoft.com/en-us/library/aa382458%28VS.85%29.aspx
        /// See SoftPub.H in WinSDK.
        /// </summary>
        [Flags]
        private enum WinTrustDataProvFlags : uint
        {
            UseIe4TrustFlag = 0x1,
            NoIe4ChainFlag = 0x2,
            NoPolicyUsageFlag = 0x4,
            RevocationCheckNone = 0x10,
            RevocationCheckEndCert = 0x20,
            RevocationCheckChain = 0x40,
            RevocationCheckChainExcludeRoot = 0x80,
            SaferFlag = 0x100,
            HashOnlyFlag = 0x200,
            UseDefaultOsverCheck = 0x400,
            LifetimeSigningFlag = 0x800,
            CacheOnlyUrlRetrieval = 0x1000,
            DisableMD2andMD4 = 0x2000
        }

        #endregion Helper classes


        private static string _verify_public_key;
        private static bool _isVerify_public_keyNull;

        /// <summary>
        /// Exact certificate subjects IsSyvenorSigned accepts; a subject differing in any character
        /// or in the order of its parts does not match.
        /// </summary>
        private static string SyvenorSubject = "CN=Alvovio Corporation, O=Alvovio Corporation, L=Example City, S=Example State, C=US";
        private static string DevCertSubject = "CN=Alvovio Corporation, OU=Configuration Management, O=Alvovio Corporation, L=Example Town, S=Example State, C=US";
        private static Regex CertificateIssuerRegex = new Regex( @"CN=(?<Issuer>.+?),\sO", RegexOptions.Compiled );

        /// <summary>
        /// Maps each path that verified as Valid to its open stream; a later pass for the same path
        /// overwrites the entry.
        /// </summary>
        private static Dictionary<string, object> VerifiedFiles = new Dictionary<string, object>();

        /// <summary>
        /// Each stream VerifyFile opens stays here until ReleaseAllFileHandles, unless VerifyFile
        /// throws, which keeps the files locked against writes.
        /// </summary>
        private static List<FileStream> openFiles;

        /// <summary>
        /// Installs DllVerifiedAssembly as VerifiedAssembly.Current before any other member of
        /// DllVerify runs.
        /// </summary>
        static DllVerify()
        {
            DllVerifiedAssembly.Create();
            openFiles = new List<FileStream>();
        }


        /// <summary>
        /// Returns Valid when the embedded signature is valid with a known subject, or else when
        /// the catalog check passes; NoSignature when the catalog does not list the file; Invalid
        /// for any other status or exception. For example a file validly signed under another
        /// subject fails the subject check and passes only if the catalog lists its hash.
        /// </summary>
        public static VerifyResult VerifyFile( string path )
        {
            CertLogger.IsWrite( "Verifying " + path );
            FileStream fs = null;
            try
            {
                // Open and keep the file to prevent changes in background
                fs = File.Open( path, FileMode.Open, FileAccess.Read, FileShare.Read );
                // The stream stays listed whatever the result; only the exception path below
                // removes and closes it.
                openFiles.Add( fs );

                bool isSyvenorFile = false;
                bool verifiedAgainstCatalog = false;
                var verifiedSig = SigStatusType.NotChecked;

                using ( var profiler = new TimeProfiler( path, "Embedded" ) )
                {
                    verifiedSig = WinTrust.VerifyEmbeddedSignature( path );
                    if ( verifiedSig == SigStatusType.Valid )
                    {
                        // The subject is read only after the signature has proved valid.
                        isSyvenorFile = IsSyvenorSigned( path );
                    }
                }

                // A valid signature under another subject still goes to the catalog, and the
                // catalog status then replaces the embedded one.
                if ( !isSyvenorFile || verifiedSig != SigStatusType.Valid )
                {
                    //The Embedded file verification isn't good enough. Verify against the catalog.
                    using ( var profiler = new TimeProfiler( path, "Catalog" ) )
                    {
                        // The catalog is looked up in the application folder, whatever the
                        // process's current directory is.
                        verifiedSig = WinTrust.VerifyFileAgainstCatalog( path, Path.Combine( System32Dir.UpdateFromSysnative( AppDomain.CurrentDomain.BaseDirectory ), "TorvaTor.cat" ) );
                    }

                    if ( verifiedSig == SigStatusType.Valid )
                    {
                        CertLogger.IsWrite( "Verify() " + path + " successfully validated in sd catalog." );
                        verifiedAgainstCatalog = true;
                    }
                    else
                    {
                        CertLogger.IsWrite( "Verify() " + path + " failed validation in sd catalog. Error = " + verifiedSig.ToString() );
                    }
                }

                if ( verifiedSig == SigStatusType.Valid )
                {
                    // The stream is kept against the path so the verified content stays locked; a
                    // repeat call replaces the entry, but the earlier stream stays open in
                    // openFiles.
                    VerifiedFiles[path] = fs;
                }

                CertLogger.IsWrite( string.Format( "Verification result {0} is {1} (catalog used? [{2}])", path, verifiedSig, verifiedAgainstCatalog ) );

                switch ( verifiedSig )
                {
                    case SigStatusType.NotPresent: return VerifyResult.NoSignature;

                    case SigStatusType.Valid: return VerifyResult.Valid;
                    default:
                        CertLogger.IsWrite( string.Format( "Verify() Status: Invalid, default-{0}, for file: {1}", verifiedSig, path ) );
                        return VerifyResult.Invalid;
                }
            }
            catch ( Exception ex )
            {
                CertLogger.IsWrite( "Verify() Exception, Message: " + ex.Message + " for file: " + path );
                // Removing it before Dispose keeps ReleaseAllFileHandles from touching this
                // stream; fs is null when File.Open itself threw, and Contains is then false.
                if ( openFiles.Contains( fs ) )
                    openFiles.Remove( fs );
                if ( fs != null )
                    fs.Dispose();

                return VerifyResult.Invalid;
            }
        }

        /// <summary>
        /// Uses the main module path of the current process; the extra subject check rejects an
        /// executable that passed only through the catalog without a known embedded signer.
        /// </summary>
        public static bool VerifySelf()
        {
            string fullName = Process.GetCurrentProcess().MainModule.FileName;
            if ( VerifyFile( fullName ) == VerifyResult.Valid && IsSyvenorSigned( fullName ) )
                return true;
            return false;
        }

        /// <summary>
        /// This public function determines if the retval coming from 
        /// VerifyFile is VerifyResult.Valid and is signed by Alvovio
        /// 
        /// If it's true we can be sure the file is signed by Alvovio.
        /// 
        /// Otherwise, we can't be sure.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool VerifyIsSyvenorSigned( string fileName )
        {
            bool retval = false;
            // The subject is checked only after VerifyFile returns Valid, so both conditions must
            // hold.
            if ( VerifyFile( fileName ) == VerifyResult.Valid )
            {
                retval = IsSyvenorSigned( fileName );
            }

            return retval;
        }

        /// <summary>
        /// This function returns true if the file is a SYVENOR file.
        /// 
        /// Files that are not signed at all will return false
        /// Files that are signed by someone else will return false.
        /// Files signed by SYVENOR either directly or via a parent company will
        /// return true.
        /// </summary>
        /// <param name="modulefilename"></param>
        /// <returns>bool</returns>
        public static bool IsSyvenorSigned( string modulefilename )
        {
            // CreateFromSignedFile throws for a file with no embedded signature; such a file, even
            // one valid through the catalog, is reported as not signed.
            string subject;
            try
            {
                subject = X509Certificate.CreateFromSignedFile( modulefilename ).Subject;
            }
            catch ( CryptographicException )
            {
                return false;
            }

            // String == is an ordinal comparison, so case and spacing must match exactly.
            if ( subject == DevCertSubject || subject == SyvenorSubject )
                return true;

            // Only a signed file with another subject reaches this message; unsigned files return
            // above without one.
            LogFile.Current.Write( $"\"{modulefilename}\" is not a Alvovio file. " );
            return false;
        }


        /// <summary>
        /// Connects VerifyFile to VerifiedAssembly through the Verify override; Create installs one
        /// instance as VerifiedAssembly.Current.
        /// </summary>
        private class DllVerifiedAssembly : VerifiedAssembly
        {
            public static void Create()
            {
                VerifiedAssembly.Current = new DllVerifiedAssembly();
            }

            /// <summary>
            /// Paths are keys exactly as given, so differently spelled forms of one file are
            /// checked separately.
            /// </summary>
            private static Dictionary<string, bool> VerifiedPaths = new Dictionary<string, bool>();

            protected override void Verify( string path )
            {
                // Each path that passes is checked at most once per process; a path that fails
                // VerifyFile is not recorded and its load is stopped by the throw.
                if ( VerifiedPaths.ContainsKey( path ) ) return;
                if ( VerifyFile( path ) != VerifyResult.Valid )
                    throw new DllVerifyException { DllName = Path.GetFileName( path ) };
                VerifiedPaths[path] = true;
            }
        }

        internal const string SYVENOR_SMRKEY = "3082010A0282010100BCCEAF9AFE69615B21306" +
                                            "E9FAC2EBEB8C1299DE28A2AD70454AD45F80974" +
                                            "844FA2599D8553319006A1A05AA314FD0F53619" +
                                            "7A386CC183B9849FD6193304508107DF2CA2DDA" +
                                            "DDB1693B2FCE2739D90960B241B2A60972C57A1" +
                                            "FA974EB815FE2D1913C6E528DEEA3CE29AA505B" +
                                            "DEF8739907F0F4A170EC25AA0D0CC613F6CFDAF" +
                                            "DA2B59D0726F19B29A6B9DF5172AF411196EE54" +
                                            "FC413549C396949504C17D7B6378A82C5106C3F" +
                                            "DDB4CDBAC09394C5DFD1DAE39199B29DF49EED8" +
                                            "B3A2155B3006FC1E6E57F8866939F549F86BB2D" +
                                            "476455B153ACF23CD5AEEA9F9EA211B7B4C8AF2" +
                                            "8AB7698A270B40D6365B6605FE58094C9B648A0" +
                                            "92471B9DB26C712680E4D650203010001";

        /// <summary>
        /// True when any argument equals "-s" ignoring case; "/s" or "-silent" do not count.
        /// </summary>
        public static bool IsSilent( string[] args )
        {
            foreach ( string arg in args )
                if ( arg.Equals( "-s", StringComparison.InvariantCultureIgnoreCase ) )
                    return true;

            return false;
        }

        /// <summary>
        /// Returns null when no manifest is created for the folder, which VerifyAll treats like an
        /// empty list.
        /// </summary>
        private static List<string> GetDllManifest( string dir )
        {
            var manifest = Collect.Win.Manifest.Create( dir );

            if ( manifest == null )
                return null;

            return manifest.Files;
        }

        /// <summary>
        /// Throws DllVerifyException when the executable fails VerifyIsSyvenorSigned, when any
        /// .dll, .exe or .cat file in the folder is not Valid, or when manifest names remain
        /// without a file; other exceptions are wrapped in DllVerifyException. Files with other
        /// extensions are not checked.
        /// </summary>
        public static void VerifyAll()
        {
            try
            {
                string currentDir = System32Dir.UpdateFromSysnative( AppDomain.CurrentDomain.BaseDirectory );
                string myName = Process.GetCurrentProcess().MainModule.FileName;

                if ( VerifyIsSyvenorSigned( myName ) )
                {
                    var manifest = GetDllManifest( currentDir );
                    if ( manifest == null || manifest.Count == 0 )
                        throw new Exception( "Required manifest list is empty" );

                    // Removal uses the lower-case file name, so only a manifest entry written in
                    // lower case is matched.
                    manifest.Remove( Path.GetFileName( myName ).ToLowerInvariant() );

                    // Files the manifest does not name are verified too, and the first failing
                    // file stops the loop.
                    foreach ( string f in Directory.GetFiles( currentDir ) )
                    {
                        if ( f.EndsWith( ".dll", StringComparison.InvariantCultureIgnoreCase ) || 
                             f.EndsWith( ".exe", StringComparison.InvariantCultureIgnoreCase ) || 
                             f.EndsWith( ".cat", StringComparison.InvariantCultureIgnoreCase) )
                        {
                            if ( VerifyFile( f ) != VerifyResult.Valid )
                                throw new DllVerifyException { DllName = Path.GetFileName( f ) };

                            // List.Remove drops only the first matching entry, so a name listed
                            // twice leaves one copy and causes the failure below.
                            manifest.Remove( Path.GetFileName( f ).ToLowerInvariant() );
                        }
                    }

                    // The remaining names are required files the folder lacks; for example entries
                    // a.dll and b.dll with only a.dll present give DllName "b.dll", and both
                    // missing give "a.dll, b.dll".
                    if  ( manifest.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach ( var s in manifest )
                            sb.Append( sb.Length == 0 ? s : ", " + s );
                        throw new DllVerifyException { DllName = sb.ToString() };
                    }
                }
                else
                {
                    throw new DllVerifyException { DllName = Path.GetFileName( myName ) };
                }
            }
            catch ( DllVerifyException ex )
            {
                // Rethrown unchanged so the named file reaches the caller; the next handler wraps
                // any other failure, such as an unreadable folder.
                CertLogger.IsWrite( $"VerifyAll DllVerifyException, Message: {ex.Message}" );
                throw;
            }
            catch ( Exception ex )
            {
                CertLogger.IsWrite( $"VerifyAll() Exception, Message: {ex.Message}" );
                throw new DllVerifyException( ex );
            }
        }

        /// <summary>
        /// Closes every stream VerifyFile kept, releasing the files; openFiles and VerifiedFiles
        /// still hold the disposed streams afterwards.
        /// </summary>
        public static void ReleaseAllFileHandles()
        {
            foreach ( FileStream fs in openFiles )
                fs.Dispose();
        }
    }

}

/*
 * Decides whether a file carries a valid Authenticode signature and returns a SigStatusType.
 * CheckFile first asks WinVerifyTrust about a signature embedded in the file. Only when that
 * reports no signature does it fall back to the system catalogs: it acquires a catalog admin
 * context, hashes the file, finds the first catalog listing that hash, and runs WinVerifyTrust
 * against that catalog member. The Windows version picks between the older and the SHA256-capable
 * catalog calls at each of these steps. WinTrustData owns the unmanaged blocks handed to
 * WinVerifyTrust, frees them on Dispose, and counts allocations and frees in static counters.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Win32Service;

namespace Diag.Collect.Win.Api
{
    ///
    /// This class allows you to verify the authenticode signatures embedded in files or attached
    /// to files in catalogues.
    ///
    /// It just takes a file path and reports whether the file was signed and whether the signature
    /// checked out.
    ///
    public class VerifySig
    {
        /// <summary>
        /// Wraps the embedded-signature check; the private constructor leaves only the static
        /// members usable.
        /// </summary>
        public sealed class WinTrust
        {
            private WinTrust() { }

            /// <summary>
            /// An all-ones pointer used as the window handle in every WinVerifyTrust call here and
            /// stored as hMemberFile in catalog member data.
            /// </summary>
            internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

            private const string WINTRUST_ACTION_GENERIC_VERIFY_V2 = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";


            /// <summary>
            /// This import marshals the action GUID as a pointer to the struct; the outer class
            /// declares a second import of the same entry point that takes it by ref.
            /// </summary>
            [DllImport("wintrust.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
            private static extern WinVerifyTrustResult WinVerifyTrust(
                    [In] IntPtr hwnd,
                    [In, MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID,
                    [In] ref WinTrustData.WINTRUST_DATA pWVTData);

            public static SigStatusType
            VerifyEmbeddedSignature(string fileName)
            {
                // File trust data keeps StateAction Ignore from Create, so no Close call has to
                // follow the check below.
                WinTrustData wtd = new WinTrustData(fileName);
                Guid guid = new Guid(WINTRUST_ACTION_GENERIC_VERIFY_V2);
                WinVerifyTrustResult result = WinVerifyTrust(INVALID_HANDLE_VALUE, guid, ref wtd.data);

                // Only three results get their own status: Success maps to Valid, FileNotSigned to
                // NotPresent and SubjectFormUnknown to NotSupported; any other code, such as
                // SubjectCertExpired, becomes Invalid.
                if (result == WinVerifyTrustResult.Success)
                    return SigStatusType.Valid;
                else if (result == WinVerifyTrustResult.FileNotSigned)
                    return SigStatusType.NotPresent;
                else if (result == WinVerifyTrustResult.SubjectFormUnknown)
                    return SigStatusType.NotSupported;
                else
                    return SigStatusType.Invalid;
            }
        }

        /// <summary>
        /// Hash algorithm name handed to CryptCATAdminAcquireContext2 on Windows 8 and later.
        /// </summary>
        private static readonly string _CRYPT_SHA256_ALGORITHM = "SHA256";

        /// <summary>
        /// Read-only views of the static counters in WinTrustData: n_alloc grows in AllocString and
        /// in both MarshalOut methods, n_dispose in Deallocate and Dispose.
        /// </summary>
        public static long n_alloc { get { return WinTrustData.n_alloc; } }
        public static long n_dispose { get { return WinTrustData.n_dispose; } }

        /// <summary>
        /// Check the trust for a file.
        /// </summary>
        public static SigStatusType CheckFile(string filename)
        {
            // NotPresent from the embedded check is the one case that triggers the catalog lookup;
            // Valid, Invalid and NotSupported are returned directly. Exceptions from the embedded
            // check reach the caller, while CheckFileFromCat turns its own exceptions into
            // ErrorDuringCheck.
            try
            {
                SigStatusType sig_status = WinTrust.VerifyEmbeddedSignature(filename);
                if (sig_status == SigStatusType.NotPresent)
                {
                    return CheckFileFromCat(filename);
                }
                else
                {
                    return sig_status;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Interesting constants for action IDs
        private const string DRIVER_ACTION_VERIFY = "{F750E6C3-38EE-11D1-85E5-00C04FC295EE}";
        /// <summary>
        /// Same action ID as the one inside WinTrust; CheckCatalogInfo2 verifies with it.
        /// </summary>
        private const string WINTRUST_ACTION_GENERIC_VERIFY_V2 = "{00AAC56B-CD44-11D0-8CC2-00C04FC295EE}";

        /// <summary>
        /// Same entry point as WinTrust.WinVerifyTrust but with the GUID passed by ref; both
        /// catalog checks call this one.
        /// </summary>
        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern WinVerifyTrustResult WinVerifyTrust(
                [In] IntPtr hwnd,
                [In] ref Guid pgActionID,
                [In] ref WinTrustData.WINTRUST_DATA pWVTData);

        /// <summary>
        /// Indica se il sistema operativo Windows e' almeno Win8/Win8 Server
        /// </summary>
        private static bool IsWindows8AndHigher()
        {
            // Version 6.2 or any major version above 6 counts as Windows 8 or later: 6.2 and 10.0
            // give true, 6.1 gives false.
            if (Environment.OSVersion.Version.Major > 6 ||
                (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 2))
                return true;

            return false;
        }


        [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminCalcHashFromFileHandle2", SetLastError = true)]
        extern static bool
        CryptCATAdminCalcHashFromFileHandle2(
                [In]     IntPtr hCatAdmin,
                [In]     IntPtr hwnd,
                ref      Int32 HashSize,
                [In]     Byte[] Hash,
                [In]     Int32 Flags);


        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static byte[] CalcHashFromFile(string filename)
        {
            using (var hFile = VanaraFileSystem.OpenFileForReading(filename))
            {
                // An invalid handle yields null, which CheckFileFromCat reports as
                // ErrorDuringCheck.
                if (hFile.IsInvalid)
                {
                    return null;
                }

                // A 100-byte unmanaged buffer receives the hash. cb_size goes in as the buffer
                // size and comes back as the hash length, so a hash longer than 100 bytes makes
                // the call fail and the method return null.
                using (
                    Vanara.InteropServices.SafeCoTaskMemHandle hHash =
                        new Vanara.InteropServices.SafeCoTaskMemHandle(new byte[100]))
                {
                    uint cb_size = (uint)hHash.Size;
                    if (!Vanara.PInvoke.WinTrust.CryptCATAdminCalcHashFromFileHandle(hFile, ref cb_size, hHash, 0))
                    {
                        return null;
                    }
                    else
                    {
                        // Only the first cb_size bytes are kept: if the call reports 20, the
                        // 100-byte buffer is cut to a 20-byte array.
                        byte[] fhash = new byte[cb_size];
                        Array.Copy(hHash.GetBytes(), fhash, cb_size);
                        return fhash;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as CalcHashFromFile, but the hash is computed through the given admin
        /// context. It therefore follows the algorithm that context was acquired with, SHA256 from
        /// AcquireContext on Windows 8 and later, where a 32-byte result is cut from the buffer.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static byte[] CalcHashFromFile2(SafeHCatAdmin hCatAdmin, string filename)
        {
            using (var hFile = VanaraFileSystem.OpenFileForReading(filename))
            {
                if (hFile.IsInvalid)
                {
                    return null;
                }
                using (
                    Vanara.InteropServices.SafeCoTaskMemHandle hHash =
                        new Vanara.InteropServices.SafeCoTaskMemHandle(new byte[100]))
                {
                    uint cb_size = (uint)hHash.Size;
                    // The admin handle is passed raw; the using in CheckFileFromCat keeps the
                    // SafeHCatAdmin alive for the duration of this call.
                    if (!Vanara.PInvoke.WinTrust.CryptCATAdminCalcHashFromFileHandle2(
                        hCatAdmin.DangerousGetHandle(), hFile, ref cb_size, hHash, 0))
                    {
                        return null;
                    }
                    else
                    {
                        byte[] fhash = new byte[cb_size];
                        Array.Copy(hHash.GetBytes(), fhash, cb_size);
                        return fhash;
                    }
                }
            }
        }

        [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminAcquireContext2", SetLastError = true)]
        extern static bool CryptCATAdminAcquireContext2(
            out IntPtr hCatAdmin,
            [In] IntPtr pgSubSystem,
            [In, MarshalAs(UnmanagedType.LPWStr)] string sHashAlgorithm,
            [In] IntPtr pStrongHashPolicy,
            [In] int Flags);

        [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminAcquireContext", SetLastError = true)]
        extern static bool CryptCATAdminAcquireContext(
                out         IntPtr hCatAdmin,
                [In]        ref Guid pgActionID,
                [In]        int Flags);


        /// <summary>
        /// Returns an owning SafeHCatAdmin, or null when the acquire call fails, so callers must
        /// test for null as well as IsInvalid.
        /// </summary>
        private static SafeHCatAdmin AcquireContext()
        {
            // The driver-verify action GUID is only used by the branch for versions before Windows
            // 8.
            Guid guidActionID = new Guid(DRIVER_ACTION_VERIFY);
            IntPtr ptr = IntPtr.Zero;
            if (IsWindows8AndHigher())
            {
                // On Windows 8 and later the context is created for SHA256 with no subsystem GUID
                // and no strong-hash policy.
                if (!CryptCATAdminAcquireContext2(
                    out ptr,
                    IntPtr.Zero,
                    _CRYPT_SHA256_ALGORITHM,
                    IntPtr.Zero,                // Is must be NULL
                    0))
                {
                    return null;
                }
            }
            else
            {
                if (!CryptCATAdminAcquireContext(out ptr, ref guidActionID, 0))
                {
                    return null;
                }
            }

            // The true flag makes the safe handle own the context and release it on dispose.
            return new SafeHCatAdmin(ptr, true);
        }

        [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminEnumCatalogFromHash", SetLastError = true)]
        extern static IntPtr CryptCATAdminEnumCatalogFromHash(
                [In]        IntPtr hCatAdmin,
                [In]        Byte[] Hash,
                [In]        Int32 HashSize,
                [In]        Int32 Flags,
                [In]        IntPtr hPrevCatInfo);

        /// <summary>
        /// Asks only for the first catalog holding the hash, since no previous catalog is passed,
        /// so at most one catalog is checked. The result is wrapped together with the raw admin
        /// handle; CheckFileFromCat treats an invalid wrapper as no catalog found.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static SafeHCatInfo EnumCatalogFromHash(SafeHCatAdmin hCatAdmin, byte[] bHash)
        {
            var hCatAdminIntPtr = hCatAdmin.DangerousGetHandle();
            return new SafeHCatInfo(
                    hCatAdminIntPtr,
                    CryptCATAdminEnumCatalogFromHash(
                            hCatAdminIntPtr,
                            bHash, bHash.Length, 0, IntPtr.Zero),
                    true);
        }

        /// <summary>
        /// Costanti relative alla struttura dati WinTrustData.WINTRUST_DATA
        /// </summary>
        //---------------------------------------------------------
        //dwUIChoice
        //---------------------------------------------------------
        enum WinTrustDataUIChoice : uint
        {
            /// <summary>
            /// None is the only choice used here, set by Create.
            /// </summary>
            All = 1,
            None = 2,
            NoBad = 3,
            NoGood = 4
        }

        //---------------------------------------------------------
        //fdwRevocationChecks
        //---------------------------------------------------------
        enum WinTrustDataRevocationChecks : uint
        {
            /// <summary>
            /// Create starts with None; the catalog constructor switches to WholeChain.
            /// </summary>
            None = 0,
            WholeChain = 1
        }
        //---------------------------------------------------------
        //dwUIContext
        //---------------------------------------------------------
        enum WinTrustDataUIContext : uint
        {
            /// <summary>
            /// Create always sets Execute.
            /// </summary>
            Execute = 0,
            Install = 1
        }
        //---------------------------------------------------------
        //dwUnionChoice
        //---------------------------------------------------------
        enum WinTrustDataChoice : uint
        {
            /// <summary>
            /// Only File and Catalog get an inner cleanup in WinTrustData.Dispose; for any other
            /// choice only the union block itself is freed.
            /// </summary>
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Certificate = 5
        }
        //---------------------------------------------------------
        //dwStateAction
        //---------------------------------------------------------
        enum WinTrustDataStateAction : uint
        {
            /// <summary>
            /// Ignore is the default from Create. The catalog path uses Verify, and follows it with
            /// Close when WinVerifyTrust left StateData set.
            /// </summary>
            Ignore = 0,
            Verify = 1,
            Close = 2,
            AutoCache = 3,
            AutoCacheFlush = 4
        }
        //---------------------------------------------------------
        //dwProvFlags
        //---------------------------------------------------------
        [Flags]
        enum WinTrustDataProvFlags : uint
        {
            /// <summary>
            /// Create sets RevocationCheckChainExcludeRoot and the shared constructor may add
            /// DisableMD2andMD4; the catalog constructor clears all flags.
            /// </summary>
            UseIe4TrustFlag = 0x00000001,
            NoIe4ChainFlag = 0x00000002,
            NoPolicyUsageFlag = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RevocationCheckChainExcludeRoot = 0x00000080,
            SaferFlag = 0x00000100,
            HashOnlyFlag = 0x00000200,
            UseDefaultOsverCheck = 0x00000400,
            LifetimeSigningFlag = 0x00000800,
            CacheOnlyUrlRetrieval = 0x00001000,
            DisableMD2andMD4 = 0x00002000
        }

        /// <summary>
        /// Copied byte for byte into unmanaged memory as the Catalog union member of WINTRUST_DATA,
        /// so field order and types must stay as declared.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WintrustCatalogInfo
        {
            internal Int32 cbStructSize;
            internal Int32 CatalogVersion;
            internal IntPtr pCatalogFilePath;
            internal IntPtr pMemberTag;
            internal IntPtr pMemberFilePath;
            internal IntPtr hMemberFile;
            /// <summary>
            /// Left zero by the constructor; the hash reaches WinVerifyTrust only as the hex member
            /// tag.
            /// </summary>
            internal IntPtr pCalculatedFileHash;
            internal Int32 CalculatedFileHashSize;
            internal IntPtr CatalogContext;
            /// <summary>
            /// Set only by the four-argument constructor; CheckCatalogInfo leaves it zero.
            /// </summary>
            internal IntPtr hCatAdmin;

            internal WintrustCatalogInfo(SafeHCatAdmin hCatAdmin, string catalogFile, string memberFilePath, string hash)
                : this(catalogFile, memberFilePath, hash)
            {
                this.hCatAdmin = hCatAdmin.DangerousGetHandle();
            }

            internal WintrustCatalogInfo(string catalogFile, string memberFilePath, string hash)
            {
                // Zeroes every field first, so fields not set below, such as hCatAdmin, start at
                // zero.
                this = new WintrustCatalogInfo();
                cbStructSize = Marshal.SizeOf(typeof(WintrustCatalogInfo));
                // No open file handle is passed; the member file is identified by path.
                hMemberFile = WinTrust.INVALID_HANDLE_VALUE;

                // Each string goes into its own unmanaged block through AllocString and is counted
                // in n_alloc; a null argument gives a zero pointer instead.
                pCatalogFilePath = WinTrustData.AllocString(catalogFile);
                pMemberFilePath = WinTrustData.AllocString(memberFilePath);
                pMemberTag = WinTrustData.AllocString(hash);

                pCalculatedFileHash = IntPtr.Zero;
                CalculatedFileHashSize = 0;
                CatalogContext = IntPtr.Zero;
            }

            /// <summary>
            /// Copies the struct, with its string pointers, into a new HGlobal block. The strings
            /// themselves are not duplicated, so Cleanup on that block is what frees them.
            /// </summary>
            internal IntPtr MarshalOut()
            {
                ++WinTrustData.n_alloc;
                IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(this));
                Marshal.StructureToPtr(this, p, false);
                return p;
            }

            /// <summary>
            /// Reads the struct back from the block to recover the three string pointers and frees
            /// them. WinTrustData.Dispose frees the block itself afterwards, so this must run
            /// first.
            /// </summary>
            internal static void Cleanup(IntPtr p)
            {
                WintrustCatalogInfo wtfi = (WintrustCatalogInfo)Marshal.PtrToStructure(
                    p, typeof(WintrustCatalogInfo));
                WinTrustData.Deallocate(wtfi.pCatalogFilePath);
                WinTrustData.Deallocate(wtfi.pMemberFilePath);
                WinTrustData.Deallocate(wtfi.pMemberTag);
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct CatalogFileInfo
        {
            internal Int32 cbStructSize;
            /// <summary>
            /// Fixed inline buffer of 0x104 (260) UTF-16 units that CryptCATCatalogInfoFromContext
            /// fills with the catalog file path.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x104, ArraySubType = UnmanagedType.I2)]
            internal Char[] CatalogFile;
        }

        [DllImport("wintrust.dll", EntryPoint = "CryptCATCatalogInfoFromContext", SetLastError = true)]
        extern static bool
        CryptCATCatalogInfoFromContext(
                [In] IntPtr hCatInfo,
                ref CatalogFileInfo CatInfo,
                [In] Int32 Flags);

        /// <summary>
        /// Used before Windows 8. It reads the catalog path from the catalog context, builds
        /// catalog trust data with the file path and the hash as member tag, verifies it with the
        /// driver-verify action, and maps the result like the embedded check. If the catalog path
        /// cannot be read, the result is ErrorDuringCheck.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static SigStatusType
        CheckCatalogInfo(SafeHCatInfo hCatInfo, string filename, byte[] hash)
        {
            CatalogFileInfo cfi = new CatalogFileInfo();
            // cbStructSize must hold the marshaled size before the call.
            cfi.cbStructSize = Marshal.SizeOf(cfi);

            if (CryptCATCatalogInfoFromContext(hCatInfo.DangerousGetHandle(), ref cfi, 0))
            {
                // The member tag is the hash as uppercase hex without separators: bytes 1F A0
                // become "1F-A0" from BitConverter and then "1FA0".
                WintrustCatalogInfo wci = new WintrustCatalogInfo(
                        new string(cfi.CatalogFile), filename,
                        BitConverter.ToString(hash).Replace("-", "")
                    );
                wci.cbStructSize = Marshal.SizeOf(wci);

                // The using frees the unmanaged union block and its strings whether or not
                // verification succeeds.
                using (WinTrustData wtd = new WinTrustData(wci))
                {
                    Guid guid = new Guid(DRIVER_ACTION_VERIFY);
                    WinVerifyTrustResult result =
                        WinVerifyTrust(WinTrust.INVALID_HANDLE_VALUE, ref guid, ref wtd.data);
                    // Catalog data asks for StateAction Verify, so WinVerifyTrust may leave state
                    // in StateData; a second call with Close releases it. The result of the close
                    // call is ignored, and the first result is the one mapped below.
                    if (wtd.data.StateData != IntPtr.Zero)
                    {
                        wtd.data.StateAction = WinTrustDataStateAction.Close;
                        WinVerifyTrust(WinTrust.INVALID_HANDLE_VALUE, ref guid, ref wtd.data);
                    }

                    if (result == VerifySig.WinVerifyTrustResult.Success)
                        return SigStatusType.Valid;
                    else if (result == VerifySig.WinVerifyTrustResult.FileNotSigned)
                        return SigStatusType.NotPresent;
                    else if (result == VerifySig.WinVerifyTrustResult.SubjectFormUnknown)
                        return SigStatusType.NotSupported;
                    else
                        return SigStatusType.Invalid;
                }
            }

            return SigStatusType.ErrorDuringCheck;
        }

        /// <summary>
        /// Windows 8 and later variant with the same steps as CheckCatalogInfo. The catalog data
        /// also carries the admin context, and verification uses the generic verify action instead
        /// of the driver-verify one.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static SigStatusType
        CheckCatalogInfo2(SafeHCatAdmin hCatAdmin, SafeHCatInfo hCatInfo, string filename, byte[] hash)
        {
            CatalogFileInfo cfi = new CatalogFileInfo();
            cfi.cbStructSize = Marshal.SizeOf(cfi);

            if (CryptCATCatalogInfoFromContext(hCatInfo.DangerousGetHandle(), ref cfi, 0))
            {
                WintrustCatalogInfo wci = new WintrustCatalogInfo(
                        hCatAdmin, new string(cfi.CatalogFile), filename,
                        BitConverter.ToString(hash).Replace("-", "")
                    );
                wci.cbStructSize = Marshal.SizeOf(wci);

                using (WinTrustData wtd = new WinTrustData(wci))
                {
                    Guid guid = new Guid(WINTRUST_ACTION_GENERIC_VERIFY_V2);
                    WinVerifyTrustResult result =
                        WinVerifyTrust(WinTrust.INVALID_HANDLE_VALUE, ref guid, ref wtd.data);
                    if (wtd.data.StateData != IntPtr.Zero)
                    {
                        wtd.data.StateAction = WinTrustDataStateAction.Close;
                        WinVerifyTrust(WinTrust.INVALID_HANDLE_VALUE, ref guid, ref wtd.data);
                    }

                    if (result == VerifySig.WinVerifyTrustResult.Success)
                        return SigStatusType.Valid;
                    else if (result == VerifySig.WinVerifyTrustResult.FileNotSigned)
                        return SigStatusType.NotPresent;
                    else if (result == VerifySig.WinVerifyTrustResult.SubjectFormUnknown)
                        return SigStatusType.NotSupported;
                    else
                        return SigStatusType.Invalid;
                }
            }

            return SigStatusType.ErrorDuringCheck;
        }

        /// <summary>
        /// Check the trust for a file through the system catalogs.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        static SigStatusType CheckFileFromCat(string filename)
        {
            // The context is acquired before hashing because on Windows 8 and later the hash is
            // computed through it. The same version test then picks the matching hash call and
            // catalog check. A failed context or hash gives ErrorDuringCheck, no catalog for the
            // hash gives NotPresent, and any exception gives ErrorDuringCheck.
            try
            {
                using (SafeHCatAdmin hCatAdmin = AcquireContext())
                {
                    if (hCatAdmin == null || hCatAdmin.IsInvalid)
                    {
                        return SigStatusType.ErrorDuringCheck;
                    }

                    byte[] hash = null;
                    if (IsWindows8AndHigher())
                    {
                        hash = CalcHashFromFile2(hCatAdmin, filename);
                    }
                    else
                    {
                        hash = CalcHashFromFile(filename);
                    }

                    if (hash == null)
                    {
                        return SigStatusType.ErrorDuringCheck;
                    }

                    // The nested using disposes the catalog handle before the admin context it was
                    // created from.
                    using (SafeHCatInfo hCatInfo = EnumCatalogFromHash(hCatAdmin, hash))
                    {
                        if (hCatInfo == null || hCatInfo.IsInvalid)
                        {
                            return SigStatusType.NotPresent;
                        }

                        if (IsWindows8AndHigher())
                        {
                            return CheckCatalogInfo2(hCatAdmin, hCatInfo, filename, hash);
                        }

                        return CheckCatalogInfo(hCatInfo, filename, hash);
                    }
                }
            }
            catch
            {
                return SigStatusType.ErrorDuringCheck;
            }
        }

        /// <summary>
        /// Copied byte for byte as the File union member of WINTRUST_DATA, so the fields must keep
        /// this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct WinTrustFileInfo
        {
            Int32 StructSize;
            IntPtr pszFilePath;
            IntPtr hFile;
            IntPtr pgKnownSubject;

            /// <summary>
            /// Copies the struct into a new HGlobal block counted in n_alloc; the block belongs to
            /// the WinTrustData that receives it.
            /// </summary>
            [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
            internal IntPtr MarshalOut()
            {
                ++WinTrustData.n_alloc;
                IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(this));
                Marshal.StructureToPtr(this, p, false);
                return p;
            }

            /// <summary>
            /// Fills in the size and a new unmanaged copy of the path. hFile and pgKnownSubject
            /// stay zero on the fresh struct, so only the path identifies the file.
            /// </summary>
            [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
            internal IntPtr MarshalOut(string filename)
            {
                StructSize = Marshal.SizeOf(typeof(WinTrustFileInfo));
                pszFilePath = Marshal.StringToHGlobalUni(filename);
                return this.MarshalOut();
            }

            internal static void Cleanup(IntPtr p)
            {
                // Recovers the path pointer from the block so it can be freed before Dispose frees
                // the block itself.
                WinTrustFileInfo wtfi = (WinTrustFileInfo)Marshal.PtrToStructure(
                    p, typeof(WinTrustFileInfo));
                if (wtfi.pszFilePath != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(wtfi.pszFilePath);
                }
            }
        }

        /// <summary>
        /// Owns one WINTRUST_DATA and the unmanaged union block it points to. Callers pass data by
        /// ref to WinVerifyTrust and dispose the object, or leave it to the finalizer, to free the
        /// block.
        /// </summary>
        class WinTrustData : IDisposable
        {
            /// <summary>
            /// Static and shared by all instances and by the struct helpers; they only grow, each
            /// with a plain ++.
            /// </summary>
            internal static long n_alloc;
            internal static long n_dispose;

            public WINTRUST_DATA data;

            WinTrustData(WinTrustDataChoice union_choice, IntPtr union_ptr)
            {
                // Both internal constructors come through here with an already marshaled union
                // block.
                this.data = WINTRUST_DATA.Create(union_choice, union_ptr);

                // Setting the DisableMD2andMD4 UI policy will cause WinVerifyTrust to fail on signatures 
                // with known-weak hash algorithms (MD2 and MD4).
                if (Environment.OSVersion.Version.Major > 6 ||
                    ((Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1) ||
                    (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1 && !string.IsNullOrEmpty(Environment.OSVersion.ServicePack))))
                {
                    // For example, version 6.1 with a non-empty ServicePack string, or any 6.2 or
                    // later, gets the flag; 6.1 without a service pack and 6.0 do not.
                    this.data.ProvFlags |= WinTrustDataProvFlags.DisableMD2andMD4;
                }
            }

            /// <summary>
            /// File trust data keeps the defaults from Create, including StateAction Ignore, plus
            /// the MD2/MD4 flag where it applies.
            /// </summary>
            internal WinTrustData(string fileName)
                : this(WinTrustDataChoice.File, new WinTrustFileInfo().MarshalOut(fileName))
            {
            }

            /// <summary>
            /// Catalog trust data overrides the defaults from Create. Verify keeps state that the
            /// caller must close, revocation is checked for the whole chain, and ProvFlags is reset
            /// to zero, which drops both RevocationCheckChainExcludeRoot and DisableMD2andMD4.
            /// </summary>
            internal WinTrustData(WintrustCatalogInfo wci)
                : this(WinTrustDataChoice.Catalog, wci.MarshalOut())
            {
                this.data.StateAction = WinTrustDataStateAction.Verify;
                this.data.RevocationChecks = WinTrustDataRevocationChecks.WholeChain;
                this.data.ProvFlags = 0;
                this.data.URLReference = IntPtr.Zero;
                this.data.PolicyCallbackData = IntPtr.Zero;
                this.data.SIPClientData = IntPtr.Zero;
                this.data.StateData = IntPtr.Zero;
            }

            /// <summary>
            /// Lets an undisposed instance still free its block; after an explicit Dispose, the
            /// zeroed pointer makes this call do nothing.
            /// </summary>
            ~WinTrustData()
            {
                Dispose();
            }

            internal static IntPtr AllocString(string s)
            {
                // Null gives a zero pointer and is not counted; Deallocate skips zero pointers, so
                // null strings pass through both without effect.
                if (s == null)
                {
                    return IntPtr.Zero;
                }

                ++n_alloc;
                return Marshal.StringToHGlobalUni(s);
            }

            internal static void Deallocate(IntPtr p)
            {
                if (p != IntPtr.Zero)
                {
                    ++n_dispose;
                    Marshal.FreeHGlobal(p);
                }
            }

            public void Dispose()
            {
                // The inner cleanup reads the struct from the block, so it runs before the block
                // is freed. Zeroing UnionDataPtr afterwards makes repeated calls harmless.
                if (data.UnionDataPtr != IntPtr.Zero)
                {
                    switch (data.UnionChoice)
                    {
                        case WinTrustDataChoice.File:
                            WinTrustFileInfo.Cleanup(data.UnionDataPtr);
                            break;
                        case WinTrustDataChoice.Catalog:
                            WintrustCatalogInfo.Cleanup(data.UnionDataPtr);
                            break;
                        default:
                            break;
                    }

                    ++n_dispose;
                    Marshal.FreeHGlobal(data.UnionDataPtr);
                    data.UnionDataPtr = IntPtr.Zero;
                }
            }

            /// <summary>
            /// Struttura dati richiesta da WinVerifyTrust
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct WINTRUST_DATA
            {
                /// <summary>
                /// Sequential layout mirrors the native WINTRUST_DATA; adding, removing or
                /// reordering fields breaks the call.
                /// </summary>
                internal uint StructSize;
                internal IntPtr PolicyCallbackData;
                internal IntPtr SIPClientData;
                // required: UI choice
                internal WinTrustDataUIChoice UIChoice;
                // required: certificate revocation check options
                internal WinTrustDataRevocationChecks RevocationChecks;
                // required: which structure is being passed in?
                internal WinTrustDataChoice UnionChoice;
                // individual file
                internal IntPtr UnionDataPtr;
                // required: verification action
                internal WinTrustDataStateAction StateAction;
                /// <summary>
                /// Filled by WinVerifyTrust under StateAction Verify; the catalog checks test it to
                /// decide whether a Close call is needed.
                /// </summary>
                internal IntPtr StateData;
                internal IntPtr URLReference;
                // optional: verification provider flags
                internal WinTrustDataProvFlags ProvFlags;
                // optional: how to display
                internal WinTrustDataUIContext UIContext;

                [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
                internal static WINTRUST_DATA Create(WinTrustDataChoice union_choice, IntPtr union_ptr)
                {
                    WINTRUST_DATA wtd = new WINTRUST_DATA();
                    // StructSize is the marshaled size of this struct, computed from its declared
                    // fields.
                    wtd.StructSize = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
                    wtd.UIChoice = WinTrustDataUIChoice.None;
                    wtd.RevocationChecks = WinTrustDataRevocationChecks.None;
                    wtd.StateAction = WinTrustDataStateAction.Ignore;
                    wtd.ProvFlags = WinTrustDataProvFlags.RevocationCheckChainExcludeRoot;
                    wtd.UIContext = WinTrustDataUIContext.Execute;
                    wtd.UnionChoice = union_choice;
                    wtd.UnionDataPtr = union_ptr;
                    return wtd;
                }
            }
        }

        #region PInvoke (External): Win32 APIs
        //
        // PInvoke definitions.
        //
#pragma warning disable IDE1006 // Naming Styles
        enum WinVerifyTrustResult : uint
        {
            /// <summary>
            /// HRESULT values returned by WinVerifyTrust; only Success, FileNotSigned and
            /// SubjectFormUnknown are tested by name, and every other value maps to Invalid.
            /// </summary>
            Success = 0,
            ProviderUnknown = 0x800B0001,
            ActionUnknown = 0x800B0002,
            SubjectFormUnknown = 0x800B0003,
            SubjectNotTrusted = 0x800B0004,
            FileNotSigned = 0x800B0100,
            SubjectExplicitlyDistrusted = 0x800B0111,
            SignatureOrFileCorrupt = 0x80096010,
            SubjectCertExpired = 0x800B0101,
            SubjectCertificateRevoked = 0x0800B010,
        }
#pragma warning restore IDE1006 // Naming Styles

        #endregion
    }
}

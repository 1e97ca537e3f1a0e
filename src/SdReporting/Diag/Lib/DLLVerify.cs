/*
 * Checks that program files carry a trusted signature before they are used, through the Windows
 * WinVerifyTrust API. VerifyFile is the core: it holds a read handle on the file, checks the
 * embedded signature and the signer's certificate subject, falls back to a catalog file in the
 * base directory, and maps the status to VerifyResult. VerifyAll applies VerifyFile to the running
 * executable, to every binary and catalog in the base directory, and to a manifest of required
 * names. The static constructor installs a VerifiedAssembly subclass that routes per-path checks
 * through VerifyFile. Streams opened during checks stay in static lists until
 * ReleaseAllFileHandles, and marshalling structs build the native trust data whose unmanaged
 * memory WinTrustData.Dispose frees.
 */
using Diag.Collect;
using Diag.Collect.Win;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using Diag.Lib;

namespace Diag.Lib
{ 
    /// <summary>
    /// Carries the name of the file or files that failed, and an optional key, so GetAlertString
    /// can build a message for the user.
    /// </summary>
    class DllVerifyException : Exception 
    {
        public string DllName { get; set; }
        public string PublicKey { get; set; }
        public DllVerifyException() : base("Could not verify the application's authenticity") { }
        public DllVerifyException(Exception e) : base("Could not verify the application's authenticity", e ) { }

        /// <summary>
        /// Example: DllName "a.dll" with an empty PublicKey and no inner exception gives "Could not
        /// verify the authenticity of a.dll"; an inner exception appends a colon, a newline and its
        /// message.
        /// </summary>
        public string GetAlertString()
        {
            string message = string.Empty;
            if (DllName != null)
            {
                message = "Could not verify the authenticity of " + DllName;
                if (!string.IsNullOrEmpty(PublicKey))
                {
                    message = message + "\n(Public key: " + PublicKey + ")";
                }
            }
            else
            {
                message = "Could not verify the application's authenticity";
            }

            if (InnerException != null)
            {
                message = message + ":\n" + InnerException.Message;
            }
            return message;
        }
    }

    public static partial class DllVerify
    {
        /// <summary>
        /// Release all file handle opened in VerifyFile. This is required before FUII. 
        /// If file has been loaded once via VerifyFile, we won't be able to rename it.
        /// </summary>
        public static void ReleaseAllFileHandles()
        {
            // Disposes every stream VerifyFile opened, including those for files that did not
            // verify, so the files can be renamed or replaced afterwards.
            foreach (FileStream file in openFiles)
            {
                file.Dispose();
            }
        }
  
        //<summary>
        //Verify a file is valid. 
        //
        //Returns Valid if the file's signature is trusted, NoSignature if it is unsigned, otherwise Invalid
        //</summary>
        public static VerifyResult VerifyFile(string path)
        {
            CertLogger.IsWrite("Verifying " + path);
            FileStream fsfile = null;
            try
            {
                // Due to a popular limitation in Crypto, we need to then open the file as our process
                // identity and hold a handle the file for the length of the check and also as long
                // as TorvaTor.exe is running.  This prevents another process from replacing
                // the original file.
                // See http://support.microsoft.com/kb/2748460/en-us
                fsfile = File.Open(path, FileMode.Open, FileAccess.Read, System.IO.FileShare.Read);
                // FileShare.Read lets other processes read the file but not write or delete it
                // while the stream is open. The stream stays open on every normal return and is
                // closed only on the exception path below.
                openFiles.Add(fsfile);
                bool isCatalogUsed = false;
          
                // NotChecked is only a start value; the embedded check always replaces it before
                // the switch unless an exception is thrown.
                SigStatusType eStatus = SigStatusType.NotChecked;
                bool isSyvenor = false;   // Is certificate issued by Alvovio or its dev branch

                using (TimeProfiler tp = new TimeProfiler(path, "Embedded"))
                {
                    eStatus = WinTrust.VerifyEmbeddedSignature(fileName: path);
                    if (eStatus == SigStatusType.Valid)
                    {
                        // The subject is read only after a Valid embedded result, because reading
                        // the certificate needs an embedded signature.
                        isSyvenor = IsSyvenorSigned(path);
                    }
                }
                // The catalog check runs when the embedded signature is not Valid, or when it is
                // Valid but the subject matches neither stored subject. Example: a file validly
                // signed by another publisher is checked against the catalog, and if it is not
                // listed there it ends as NotPresent, that is NoSignature.
                if (!isSyvenor || eStatus != SigStatusType.Valid)
                {
                    using (TimeProfiler tp = new TimeProfiler(path, "Catalog"))
                    {
                        // The catalog path is built from the application's base directory, so it
                        // does not depend on the current working directory.
                        eStatus = WinTrust.VerifyFileAgainstCatalog(filePath: path, catalogFilePath: Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TorvaTor.cat"));
                    }
                    if (eStatus == SigStatusType.Valid)
                    {
                        CertLogger.IsWrite("Verify() " + path + " successfully validated in sd catalog.");
                        isCatalogUsed = true;
                    }
                    else
                    {
                        CertLogger.IsWrite("Verify() " + path + " failed validation in sd catalog. Error = " + eStatus.ToString());
                    }
                }

                // Store Stream of verified file so that it will be used by CLR while loading it in subsequent operation.
                // Note: We should not modify DalreLin binaries after verification as the check is file-stream based. If something got changed, 
                // the GetFileInformation() call would fail with "Operation did not complete successfully because the file contains a virus or potentially unwanted software" error.
                if (eStatus == SigStatusType.Valid)
                {
                    // Only Valid files are recorded; verifying the same path again replaces the
                    // stored stream.
                    VerifiedFiles[path] = fsfile;
                }

                CertLogger.IsWrite(String.Format("Verification result {0} is {1} (catalog used? [{2}])", path, eStatus, isCatalogUsed));
                // NotPresent maps to NoSignature and Valid to Valid; ErrorDuringCheck, Invalid and
                // NotSupported all map to Invalid.
                switch (eStatus)
                {
                    case SigStatusType.NotPresent:
                        return VerifyResult.NoSignature;
                    case SigStatusType.Valid:
                        return VerifyResult.Valid;
                    default:
                        CertLogger.IsWrite(String.Format("Verify() Status: Invalid, default-{0}, for file: {1}", eStatus, path));
                        return VerifyResult.Invalid;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from opening the file or reading the certificate,
                // is logged and turned into Invalid rather than passed on.
                CertLogger.IsWrite("Verify() Exception, Message: " + e.Message + " for file: " + path);
                // We couldn't open this file so close it and abort
                if (openFiles.Contains(fsfile))
                    openFiles.Remove(fsfile);
                // Dispose the handle.
                if (fsfile != null)
                    fsfile.Dispose();
                return VerifyResult.Invalid;
            }
        }

        public static bool VerifySelf()
        {
            // MainModule gives the full path of the running executable.
            string myAssemblyFileName = Process.GetCurrentProcess().MainModule.FileName;

            // The subject check runs only when VerifyFile returns Valid, because && skips the
            // second test otherwise.
            if (VerifyFile(myAssemblyFileName) == VerifyResult.Valid
                && IsSyvenorSigned(myAssemblyFileName)
                )
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Verify if the certificate issuer is Alvovio.
        /// </summary>
        /// <param name="fileName">Name of the file whose certificate to query.</param>
        /// <returns>True if Alvovio has issued the certificate, else false.</returns>
        public static bool VerifyIsSyvenorSigned(string fileName)
        {
            bool isSyvenorSigned = false;
            // A file that does not verify is reported as not signed by the expected publisher,
            // without reading its certificate.
            if (VerifyFile(fileName) == VerifyResult.Valid)
            {
                isSyvenorSigned = IsSyvenorSigned(fileName);
            }

            return isSyvenorSigned;
        }

        public static bool IsSyvenorSigned(string modulefilename)
        {          
            // Reads the signer certificate from the file's embedded signature.
            var cert = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(modulefilename); 
            var certName = cert.Subject;
            
            // Whole-string, case-sensitive comparison of the subject against the two stored
            // subjects; any other subject is rejected.
            if(!(certName.Equals(DevCertSubject) || (certName.Equals(SyvenorSubject))))
            {          
                // The rejection goes to the general diagnostic log, not to CertLogger.
                Diag.LogFile.Current.Write("\"" + modulefilename + "\" is not a Alvovio file. ");
                return false;
            }

            return true;
           
        } 
        
        // opened open as part of dalrelin, we want to release them and delete them before FUII
        static List<System.IO.FileStream> openFiles;
        private const string _smrkey = "3082010A0282010100BCCEAF9AFE69615B21306E9FAC2EBEB8C1299DE28A2AD70454AD45F80974844FA2599D8553319006A1A05AA314FD0F536197A386CC183B9849FD6193304508107DF2CA2DDADDB1693B2FCE2739D90960B241B2A60972C57A1FA974EB815FE2D1913C6E528DEEA3CE29AA505BDEF8739907F0F4A170EC25AA0D0CC613F6CFDAFDA2B59D0726F19B29A6B9DF5172AF411196EE54FC413549C396949504C17D7B6378A82C5106C3FDDB4CDBAC09394C5DFD1DAE39199B29DF49EED8B3A2155B3006FC1E6E57F8866939F549F86BB2D476455B153ACF23CD5AEEA9F9EA211B7B4C8AF28AB7698A270B40D6365B6605FE58094C9B648A092471B9DB26C712680E4D650203010001";
        
        private static string _verify_public_key;
        private static bool _isVerify_public_keyNull;


        static DllVerify()
        {
            // Installs the verification hook before any member of DllVerify is used, so loads
            // checked through VerifiedAssembly.Current go through VerifyFile.
            DllVerifiedAssembly.Create();
            openFiles = new List<System.IO.FileStream>();  
        }

        /// <summary>
        /// Makes the key string available to other code in the assembly under this name.
        /// </summary>
        internal const string SYVENOR_SMRKEY = _smrkey;

        private static string SyvenorSubject = "CN=Alvovio Corporation, O=Alvovio Corporation, L=San Jose, S=California, C=US";
        private static string DevCertSubject = "CN=Alvovio Corporation, OU=Configuration Management, O=Alvovio Corporation, L=Santa Monica, S=California, C=US";
        /// <summary>
        /// Lazily captures the text between "CN=" and the first comma that is followed by
        /// whitespace and O; for "CN=Foo Inc, O=Foo" the Issuer group is "Foo Inc".
        /// </summary>
        private static Regex CertificateIssuerRegex = new Regex(@"CN=(?<Issuer>.+?),\sO", RegexOptions.Compiled);

        // track public key signed files
        private static Dictionary<string, object> VerifiedFiles = new Dictionary<string, object>();

        private static List<string> GetDllManifest(string dir)
        {
            Manifest mf = Manifest.Create(dir);
            // Returns null when Manifest.Create returns null.
            return mf?.Files;
        }

        //-----------------------------------------------------------------------
        // IsSilent
        //-----------------------------------------------------------------------        
        public static bool IsSilent(string[] args)
        {
            // Returns true if any argument equals the silent switch, ignoring case; an empty array
            // gives false.
            foreach (string strArg in args)
            {
                if (strArg.Equals(Diag.CmdLineCommands.CmdLineShared.SdSilent, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static void VerifyAll()
        {
            try
            {
                // Uses the application's base directory, with a Sysnative segment turned back into
                // system32 by System32Dir.
                string sDir = System32Dir.UpdateFromSysnative(AppDomain.CurrentDomain.BaseDirectory);
                string fileName = Process.GetCurrentProcess().MainModule.FileName;
                // The running executable must verify and carry one of the stored subjects before
                // any other file is checked; otherwise the exception names the executable.
                if (VerifyIsSyvenorSigned(fileName))
                {
                    List<string> manifest = GetDllManifest(sDir);
                    // A manifest that is present but empty is an error, which the general catch
                    // below wraps.
                    if (manifest?.Count == 0)
                        throw new Exception("Required manifest list is empty");
                    // Names are lowercased before removal; List.Remove compares case-sensitively,
                    // so an entry is struck off only when it is stored in lowercase.
                    manifest.Remove(Path.GetFileName(fileName).ToLowerInvariant());

                    // Every .dll, .exe and .cat file in the directory must be Valid, even one
                    // absent from the manifest, and the first failure stops the walk with that
                    // file's name.
                    foreach (string filePath in Directory.GetFiles(sDir))
                    {
                        if(filePath.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase)
                            || filePath.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase)
                            || filePath.EndsWith(".cat", StringComparison.InvariantCultureIgnoreCase))
                        {     
                            if(VerifyFile(filePath) != VerifyResult.Valid)
                                throw new DllVerifyException() { DllName = Path.GetFileName(filePath) };
                            manifest.Remove(Path.GetFileName(filePath).ToLowerInvariant());
                        }
                    }
                    // Check if manifest contains the files which are not there in dir.
                    if (manifest.Count > 0)
                    {
                        var sb = new StringBuilder();
                        foreach (string mfile in manifest)
                        {
                            // Joins the names with ", "; for leftovers b.dll and c.dll the
                            // exception names "b.dll, c.dll".
                            sb.Append((sb.Length == 0) ? mfile : ", " + mfile);
                        }
                        throw new DllVerifyException { DllName = sb.ToString() };
                    }                       
                }
                else
                {
                    throw new DllVerifyException { DllName = Path.GetFileName(fileName) };
                }
            }
            catch (DllVerifyException v)
            {
                CertLogger.IsWrite("VerifyAll DllVerifyException, Message: " + v.Message);
                // Rethrows as is, so the file names set above reach the caller.
                throw;
            }
            catch (Exception e)
            {
                CertLogger.IsWrite("VerifyAll() Exception, Message: " + e.Message);
                // Other failures are wrapped, and GetAlertString then appends the original
                // message.
                throw new DllVerifyException(e);
            }
        }

        /// <summary>
        /// Verifies through VerifyFile every path the VerifiedAssembly base hands to Verify.
        /// </summary>
        private class DllVerifiedAssembly : VerifiedAssembly
        {
            public static void Create()
            {
                VerifiedAssembly.Current = new DllVerifiedAssembly();
            }

            /// <summary>
            /// Keyed by the exact path string, so the same file reached by a differently spelled
            /// path is verified again.
            /// </summary>
            private static Dictionary<string, bool> VerifiedPaths = new Dictionary<string, bool>();

            /// <summary>
            /// Each path that passes is verified only once per process. A path that fails throws a
            /// DllVerifyException, which stops its load, and is not marked as seen.
            /// </summary>
            protected override void Verify(string path)
            {
                if (!VerifiedPaths.ContainsKey(path))
                {
                    if (VerifyFile(path) != VerifyResult.Valid)
                        throw new DllVerifyException() { DllName = Path.GetFileName(path) };
                    VerifiedPaths[path] = true;
                }
            }

            public DllVerifiedAssembly() { }
        }

        /// <summary>
        /// Measures one check from construction to Dispose; the using blocks in VerifyFile bound
        /// what is timed.
        /// </summary>
        public class TimeProfiler : IDisposable
        {
            Stopwatch m_s;
            string m_name;
            string m_functionname;

            public TimeProfiler(string filename, string functionname)
            {
                m_name = filename;
                m_functionname = functionname;
                m_s = System.Diagnostics.Stopwatch.StartNew();
            }
            public void Dispose()
            {
                m_s.Stop();
                // The logged line holds only the file name and the elapsed milliseconds.
                CertLogger.IsWrite(string.Format("{0} in {1} ms", m_name, m_s.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// Wraps the native trust calls; the private constructor prevents instances, so only the
        /// static members are used.
        /// </summary>
        private sealed class WinTrust
        {
            /// <summary>
            /// Action id of the generic Authenticode verification policy passed to WinVerifyTrust.
            /// </summary>
            private const string WINTRUST_ACTION_GENERIC_VERIFY_V2 = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";

            /// <summary>
            /// Passed as the window handle, which tells WinVerifyTrust that no user interface may
            /// be shown.
            /// </summary>
            internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
            private static readonly string _CRYPT_SHA256_ALGORITHM = "SHA256";
            private static readonly string _CRYPT_SHA128_ALGORITHM = "SHA1";

            private WinTrust() { }

            [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = CharSet.Unicode)]
            private static extern WinVerifyTrustResult WinVerifyTrust(
                [In] IntPtr hwnd,
                [In] [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID,
                [In] ref WinTrustData.WINTRUST_DATA pWVTData);

            /// <summary>
            /// Opens a catalog administration context for a named hash algorithm, which GetFilehash
            /// needs before hashing.
            /// </summary>
            [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminAcquireContext2", SetLastError = true)]
            private static extern bool CryptCATAdminAcquireContext2(
                out IntPtr hCatAdmin,
                [In] IntPtr pgSubSystem,
                [In] [MarshalAs(UnmanagedType.LPWStr)] string sHashAlgorithm,
                [In] IntPtr pStrongHashPolicy,
                [In] int Flags);

            /// <summary>
            /// Computes a file's hash from an open handle; on input HashSize is the buffer size and
            /// on output the hash length.
            /// </summary>
            [DllImport("wintrust.dll", EntryPoint = "CryptCATAdminCalcHashFromFileHandle2", SetLastError = true)]
            private static extern bool CryptCATAdminCalcHashFromFileHandle2(
                [In] IntPtr hCatAdmin,
                [In] IntPtr hwnd,
                ref int HashSize,
                [In] byte[] Hash,
                [In] int Flags);

            public static SigStatusType VerifyEmbeddedSignature(string fileName)
            {
                // Trust data describing the file itself, for a check of its embedded signature.
                WinTrustData trustData = new WinTrustData(fileName);
                Guid action = new Guid(WINTRUST_ACTION_GENERIC_VERIFY_V2);
                WinVerifyTrustResult result = WinVerifyTrust(INVALID_HANDLE_VALUE, action, ref trustData.data);
                CertLogger.IsWrite(string.Format("VerifyEmbeddedSignature(fileName) WinVerifyTrust returned: decimal: {0}, hex: 0x{1}, string: {2} for {3}",
                    (int)result, Convert.ToString((int)result, 16), result.ToString(), fileName));

                // Only Success counts as Valid; an unsigned file is NotPresent, an unknown format
                // is NotSupported, and every other result is Invalid.
                switch (result)
                {
                    case WinVerifyTrustResult.Success:
                        return SigStatusType.Valid;
                    case WinVerifyTrustResult.FileNotSigned:
                        return SigStatusType.NotPresent;
                    case WinVerifyTrustResult.SubjectFormUnknown:
                        return SigStatusType.NotSupported;
                    default:
                        return SigStatusType.Invalid;
                }
            }

            public static SigStatusType VerifyFileAgainstCatalog(string filePath, string catalogFilePath)
            {
                // A missing file, a missing catalog or a failed hash ends as ErrorDuringCheck,
                // which VerifyFile maps to Invalid.
                if (!File.Exists(filePath))
                {
                    CertLogger.IsWrite("Error: File not found: " + filePath);
                    return SigStatusType.ErrorDuringCheck;
                }
                if (!File.Exists(catalogFilePath))
                {
                    CertLogger.IsWrite("Error: Catalog file not found: " + catalogFilePath);
                    return SigStatusType.ErrorDuringCheck;
                }

                string hash = GetFilehash(filePath);
                if (string.IsNullOrEmpty(hash))
                {
                    CertLogger.IsWrite("Error: Could not compute hash for file: " + filePath);
                    return SigStatusType.ErrorDuringCheck;
                }

                // The using block disposes the trust data, which frees the catalog info and its
                // strings.
                using (WinTrustData trustData = new WinTrustData(new WintrustCatalogInfo(catalogFilePath, filePath, hash)))
                {
                    // Replaces the flags left by the constructors with revocation checking over
                    // the whole certificate chain.
                    trustData.data.ProvFlags = WinTrustDataProvFlags.RevocationCheckChain;
                    Guid action = new Guid(WINTRUST_ACTION_GENERIC_VERIFY_V2);
                    WinVerifyTrustResult result = WinVerifyTrust(INVALID_HANDLE_VALUE, action, ref trustData.data);

                    switch (result)
                    {
                        case WinVerifyTrustResult.Success:
                            return SigStatusType.Valid;
                        case WinVerifyTrustResult.FileNotSigned:
                            // FileNotSigned here means the file's hash has no entry in the
                            // catalog.
                            CertLogger.IsWrite(result.ToString() + " - " + filePath + " not found in catalog " + catalogFilePath);
                            return SigStatusType.NotPresent;
                        case WinVerifyTrustResult.SubjectCertificateRevoked:
                        case WinVerifyTrustResult.TimeStampNotVerified:
                        case WinVerifyTrustResult.SignatureOrFileCorrupt:
                        case WinVerifyTrustResult.SubjectFormUnknown:
                        case WinVerifyTrustResult.SubjectNotTrusted:
                        case WinVerifyTrustResult.SubjectCertExpired:
                        // The listed results share the default branch, so all of them give
                        // Invalid.
                        default:
                            CertLogger.IsWrite(result.ToString() + " - " + filePath + " / " + catalogFilePath);
                            return SigStatusType.Invalid;
                    }
                }
            }

            private static string GetFilehash(string filePath)
            {
                string hash = string.Empty;
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    IntPtr catAdmin = IntPtr.Zero;
                    string algorithm = _CRYPT_SHA256_ALGORITHM;
                    // The context is opened for SHA256, so catalogs must list members under a
                    // SHA256 hash.
                    if (!CryptCATAdminAcquireContext2(out catAdmin, IntPtr.Zero, algorithm, IntPtr.Zero, 0))
                    {
                        CertLogger.IsWrite("Failed to acquire a handle to a catalog administrator context ");
                        return string.Empty;
                    }

                    // 100 bytes is the buffer offered; after the call hashSize holds the real
                    // length, so only that many bytes are copied.
                    int hashSize = 100;
                    byte[] buffer = new byte[hashSize];
                    CryptCATAdminCalcHashFromFileHandle2(catAdmin, stream.SafeFileHandle.DangerousGetHandle(), ref hashSize, buffer, 0);
                    byte[] fileHash = new byte[hashSize];
                    Array.Copy(buffer, fileHash, hashSize);
                    // Example: a 32-byte SHA256 hash gives 64 uppercase hex characters with the
                    // dashes removed.
                    hash = BitConverter.ToString(fileHash).Replace("-", "").ToUpperInvariant();
                    CertLogger.IsWrite(algorithm + " of " + filePath + " = " + hash);
                }
                return hash;
            }

            /// <summary>
            /// Result codes of WinVerifyTrust, declared as unsigned values so the HRESULT bit
            /// patterns fit.
            /// </summary>
            private enum WinVerifyTrustResult : uint
            {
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
                TimeStampNotVerified = 0x80096005
            }
        }

        /// <summary>
        /// Sequential layout so the fields marshal in the order the native catalog info structure
        /// expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WintrustCatalogInfo
        {
            internal int cbStructSize;
            internal int CatalogVersion;
            internal IntPtr pCatalogFilePath;
            internal IntPtr pMemberTag;
            internal IntPtr pMemberFilePath;
            internal IntPtr hMemberFile;
            internal IntPtr pCalculatedFileHash;
            internal int CalculatedFileHashSize;
            internal IntPtr CatalogContext;

            internal WintrustCatalogInfo(string catalogFile, string memberFilePath, string hash)
            {
                // Zeroes every field before the ones below are set.
                this = default(WintrustCatalogInfo);
                // The native side reads the structure's size from this first field.
                cbStructSize = Marshal.SizeOf(typeof(WintrustCatalogInfo));
                // No open handle is passed, so the member is found through its path and tag.
                hMemberFile = WinTrust.INVALID_HANDLE_VALUE;
                pCatalogFilePath = WinTrustData.AllocString(catalogFile);
                pMemberFilePath = WinTrustData.AllocString(memberFilePath);
                // The hex hash is the member tag by which the catalog entry is looked up.
                pMemberTag = WinTrustData.AllocString(hash);
                pCalculatedFileHash = IntPtr.Zero;
                CalculatedFileHashSize = 0;
                CatalogContext = IntPtr.Zero;
            }

            /// <summary>
            /// Copies the structure into global memory; WinTrustData owns this block and frees it
            /// in Dispose.
            /// </summary>
            internal IntPtr MarshalOut()
            {
                WinTrustData.n_alloc++;
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(this));
                Marshal.StructureToPtr(this, ptr, false);
                return ptr;
            }

            internal static void Cleanup(IntPtr p)
            {
                // Reads the block back to recover the three string pointers, which are freed here;
                // the block itself is freed by the caller.
                WintrustCatalogInfo info = (WintrustCatalogInfo)Marshal.PtrToStructure(p, typeof(WintrustCatalogInfo));
                WinTrustData.Deallocate(info.pCatalogFilePath);
                WinTrustData.Deallocate(info.pMemberFilePath);
                WinTrustData.Deallocate(info.pMemberTag);
            }
        }

        /// <summary>
        /// Native file info used when trust data describes a single file; the string pointer is
        /// allocated with StringToHGlobalUni.
        /// </summary>
        private struct WinTrustFileInfo
        {
            private int StructSize;
            private IntPtr pszFilePath;
            private IntPtr hFile;
            private IntPtr pgKnownSubject;

            [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
            internal IntPtr MarshalOut()
            {
                WinTrustData.n_alloc++;
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(this));
                Marshal.StructureToPtr(this, ptr, false);
                return ptr;
            }

            [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
            internal IntPtr MarshalOut(string filename)
            {
                // The size and path are set before the copy, so the unmanaged block carries them.
                StructSize = Marshal.SizeOf(typeof(WinTrustFileInfo));
                pszFilePath = Marshal.StringToHGlobalUni(filename);
                return MarshalOut();
            }

            internal static void Cleanup(IntPtr p)
            {
                WinTrustFileInfo info = (WinTrustFileInfo)Marshal.PtrToStructure(p, typeof(WinTrustFileInfo));
                // The path string is freed directly, so it is not counted in n_dispose.
                if (info.pszFilePath != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(info.pszFilePath);
                }
            }
        }

        private partial class WinTrustData : IDisposable
        {
            /// <summary>
            /// Counts unmanaged allocations and frees, so the two totals can be compared.
            /// </summary>
            internal static long n_alloc;
            internal static long n_dispose;

            public WINTRUST_DATA data;

            /// <summary>
            /// Builds the native trust data around an already marshalled union block, whose pointer
            /// this object takes over.
            /// </summary>
            private WinTrustData(WinTrustDataChoice union_choice, IntPtr union_ptr)
            {
                data = WINTRUST_DATA.Create(union_choice, union_ptr);
                Version osVersion = Environment.OSVersion.Version;
                // Example: version 6.1 with a service pack, or any version from 6.2 up, gets
                // DisableMD2andMD4; 6.1 without a service pack does not.
                if (osVersion.Major > 6
                    || (osVersion.Major == 6 && osVersion.Minor > 1)
                    || (osVersion.Major == 6 && osVersion.Minor == 1 && !string.IsNullOrEmpty(Environment.OSVersion.ServicePack)))
                {
                    data.ProvFlags |= WinTrustDataProvFlags.DisableMD2andMD4;
                }
            }

            /// <summary>
            /// Catalog trust data, marshalling the catalog info first so its pointer becomes the
            /// union member.
            /// </summary>
            internal WinTrustData(WintrustCatalogInfo wci)
                : this(WinTrustDataChoice.Catalog, wci.MarshalOut())
            {
                data.StateAction = WinTrustDataStateAction.Verify;
                data.RevocationChecks = WinTrustDataRevocationChecks.WholeChain;
                // Clears the flags set by the base constructor, including any MD2/MD4 flag;
                // VerifyFileAgainstCatalog sets its own afterwards.
                data.ProvFlags = 0;
                data.URLReference = IntPtr.Zero;
                data.PolicyCallbackData = IntPtr.Zero;
                data.SIPClientData = IntPtr.Zero;
                data.StateData = IntPtr.Zero;
            }

            /// <summary>
            /// The finalizer frees the unmanaged memory when Dispose was not called.
            /// </summary>
            ~WinTrustData()
            {
                Dispose();
            }

            /// <summary>
            /// Null gives a zero pointer and is not counted, matching Deallocate, which skips zero.
            /// </summary>
            internal static IntPtr AllocString(string s)
            {
                if (s == null)
                {
                    return IntPtr.Zero;
                }
                n_alloc++;
                return Marshal.StringToHGlobalUni(s);
            }

            internal static void Deallocate(IntPtr p)
            {
                if (p != IntPtr.Zero)
                {
                    n_dispose++;
                    Marshal.FreeHGlobal(p);
                }
            }

            public void Dispose()
            {
                // The pointer is zeroed after freeing, so a second Dispose, as from the finalizer,
                // does nothing.
                if (data.UnionDataPtr != IntPtr.Zero)
                {
                    // Strings held by the union structure are freed first, then the structure's
                    // own block.
                    switch (data.UnionChoice)
                    {
                        case WinTrustDataChoice.File:
                            WinTrustFileInfo.Cleanup(data.UnionDataPtr);
                            break;
                        case WinTrustDataChoice.Catalog:
                            WintrustCatalogInfo.Cleanup(data.UnionDataPtr);
                            break;
                    }
                    n_dispose++;
                    Marshal.FreeHGlobal(data.UnionDataPtr);
                    data.UnionDataPtr = IntPtr.Zero;
                }
            }

            /// <summary>
            /// Field order follows the native WINTRUST_DATA structure, since the struct is passed
            /// by reference to WinVerifyTrust.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct WINTRUST_DATA
            {
                internal int StructSize;
                internal IntPtr PolicyCallbackData;
                internal IntPtr SIPClientData;
                internal WinTrustDataUIChoice UIChoice;
                internal WinTrustDataRevocationChecks RevocationChecks;
                internal WinTrustDataChoice UnionChoice;
                internal IntPtr UnionDataPtr;
                internal WinTrustDataStateAction StateAction;
                internal IntPtr StateData;
                internal IntPtr URLReference;
                internal WinTrustDataProvFlags ProvFlags;
                internal WinTrustDataUIContext UIContext;

                [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
                internal static WINTRUST_DATA Create(WinTrustDataChoice union_choice, IntPtr union_ptr)
                {
                    // Defaults: no user interface, no revocation checks, no state kept, and URL
                    // retrieval from cache only; the constructors may adjust these.
                    return new WINTRUST_DATA
                    {
                        StructSize = Marshal.SizeOf(typeof(WINTRUST_DATA)),
                        UIChoice = WinTrustDataUIChoice.None,
                        RevocationChecks = WinTrustDataRevocationChecks.None,
                        StateAction = WinTrustDataStateAction.Ignore,
                        ProvFlags = WinTrustDataProvFlags.RevocationCheckNone | WinTrustDataProvFlags.CacheOnlyUrlRetrieval,
                        UIContext = WinTrustDataUIContext.Execute,
                        UnionChoice = union_choice,
                        UnionDataPtr = union_ptr
                    };
                }
            }
        }

        /// <summary>
        /// Internal status of one check; VerifyFile maps it to the public VerifyResult.
        /// </summary>
        private enum SigStatusType
        {
            NotChecked = 0,
            ErrorDuringCheck = 1,
            NotPresent = 2,
            Invalid = 3,
            Valid = 4,
            NotSupported = 5
        }

        /// <summary>
        /// Public outcome of VerifyFile; only Valid lets callers such as VerifyAll and Verify
        /// proceed.
        /// </summary>
        public enum VerifyResult
        {
            NoSignature = 0,
            Invalid = 1,
            Valid = 2
        }

        /// <summary>
        /// Selects which structure UnionDataPtr points to; only File and Catalog are freed
        /// specially in Dispose.
        /// </summary>
        private enum WinTrustDataChoice : uint
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Certificate = 5
        }

        /// <summary>
        /// Provider flags are combined bitwise, as in the RevocationCheckNone |
        /// CacheOnlyUrlRetrieval default.
        /// </summary>
        [Flags]
        private enum WinTrustDataProvFlags : uint
        {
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
        /// WholeChain asks for revocation checks on every certificate in the chain.
        /// </summary>
        private enum WinTrustDataRevocationChecks : uint
        {
            None = 0,
            WholeChain = 1
        }

        /// <summary>
        /// Verify runs a check; Ignore, the default, runs one without keeping state.
        /// </summary>
        private enum WinTrustDataStateAction : uint
        {
            Ignore = 0,
            Verify = 1,
            Close = 2,
            AutoCache = 3,
            AutoCacheFlush = 4
        }

        /// <summary>
        /// None is used throughout, so no trust dialog is shown.
        /// </summary>
        private enum WinTrustDataUIChoice : uint
        {
            All = 1,
            None = 2,
            NoBad = 3,
            NoGood = 4
        }

        /// <summary>
        /// Execute is the context set for every check here.
        /// </summary>
        private enum WinTrustDataUIContext : uint
        {
            Execute = 0,
            Install = 1
        }
    }
}

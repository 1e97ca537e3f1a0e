using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    /// <summary>
    /// Verifies a detached PKCS#7 signature and accepts it only if its chain ends at one of two
    /// embedded root certificates.
    /// </summary>
    internal class VSigValidate
    {
     /// <summary>
     /// Decode throws CryptographicException on malformed signature bytes; only CheckSignature
     /// failures are turned into false.
     /// </summary>
     public static bool VerifyGuardSignature(byte[] guardBytes, byte[] signatureBytes)
        {
            // guardBytes are used as the content info that is hashed to verify against signatureBytes
            var signedCms = new SignedCms(new ContentInfo(guardBytes), true);
            // The detached flag above means the signature holds no content, so guardBytes is what
            // gets hashed.
            signedCms.Decode(signatureBytes);

            try
            {
                // Passing true checks the signature value only; certificate trust is decided by
                // the chain built below.
                signedCms.CheckSignature(true);
            }
            catch (CryptographicException)
            {
                // wrong signature
                return false;
            }

            // first check that there is a cert in the file
            if (signedCms.Certificates.Count < 1)
            {
                // no certs
                return false;
            }

            var x509Chain = new X509Chain();
            // Revocation and validity dates are not checked, so expired certificates still chain.
            x509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            // An unknown authority is allowed here; trust is decided instead by the root
            // comparison at the end.
            x509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority | X509VerificationFlags.IgnoreNotTimeValid;

            // Both roots are loaded from resources embedded in this assembly, not from the machine
            // store.
            var sceroot = ReadAllBytes(Assembly.GetExecutingAssembly().GetManifestResourceStream("Diag.Collect.Products.Shared.Syvenor.Defs.PriteNor2.der"));
            var sceroot3 = ReadAllBytes(Assembly.GetExecutingAssembly().GetManifestResourceStream("Diag.Collect.Products.Shared.Syvenor.Defs.PriteNor3.der"));

            x509Chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(sceroot));
            x509Chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(sceroot3));

            // Every certificate in the signature is made available; the signer's own certificate is
            // the leaf passed to Build.
            for (var certCount = 0; certCount < signedCms.Certificates.Count; certCount++)
            {
                x509Chain.ChainPolicy.ExtraStore.Add(signedCms.Certificates[certCount]);
            }

            // now the intermediate certs and the cert that signed the cms are available
            if (!x509Chain.Build(signedCms.SignerInfos[0].Certificate))
            {
                // couldn't build chain
                return false;
            }

            // The last chain element is the root; its raw bytes must exactly match one of the
            // embedded roots.
            var ca = x509Chain.ChainElements[x509Chain.ChainElements.Count - 1].Certificate;

            // verify that the root is one of the embedded roots
            return ca.RawData.SequenceEqual(sceroot) || ca.RawData.SequenceEqual(sceroot3);
        }


        /// <summary>
        /// Both streams are read in full from position 0, whatever their current position.
        /// </summary>
        public static bool VerifyGuardSignature(Stream guardStream, Stream signatureStream)
        {
            return VerifyGuardSignature(ReadAllBytes(guardStream), ReadAllBytes(signatureStream));
        }


        public static bool VerifyGuardSignature(string guardPath, string signaturePath)
        {
            // Both files stay open until verification finishes and are closed even if it throws.
            using (FileStream guardStream = File.OpenRead(guardPath))
            {
                using (FileStream signatureStream = File.OpenRead(signaturePath))
                {
                    return VerifyGuardSignature(guardStream, signatureStream);
                }
            }
        }


        /// <summary>
        /// Needs a seekable stream with a known Length; a single Read is issued and its returned
        /// count is not checked.
        /// </summary>
        private static byte[] ReadAllBytes(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(buffer, 0, (int)stream.Length);
            return buffer;
        }
    }
}

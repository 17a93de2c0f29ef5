// Stand-in for Windows' CertEnroll COM library (CERTENROLLLib), which is not to be had off Windows.
// It holds only the members that the CertForm program calls, and hands the key generation, the
// ASN.1 encoding and the signing of the PKCS#10 request to BouncyCastle.
using System;
using System.Collections;
using System.Collections.Generic;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace CERTENROLLLib
{
    public enum X509PrivateKeyUsageFlags
    {
        XCN_NCRYPT_ALLOW_ALL_USAGES
    }

    public enum X509CertificateEnrollmentContext
    {
        ContextUser,
        ContextMachine
    }

    /// <summary>
    /// The key usage bits, with the values of the X.509 KeyUsage bit string.
    /// </summary>
    [Flags]
    public enum X509KeyUsageFlags
    {
        XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE = KeyUsage.DigitalSignature,
        XCN_CERT_NON_REPUDIATION_KEY_USAGE = KeyUsage.NonRepudiation,
        XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE = KeyUsage.KeyEncipherment,
        XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE = KeyUsage.DataEncipherment
    }

    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_NONE
    }

    public enum EncodingType
    {
        XCN_CRYPT_STRING_BASE64
    }

    public enum X509KeySpec
    {
        XCN_AT_KEYEXCHANGE,
        XCN_AT_SIGNATURE
    }

    public enum X509PrivateKeyExportFlags
    {
        XCN_NCRYPT_ALLOW_EXPORT_NONE,
        XCN_NCRYPT_ALLOW_EXPORT_FLAG
    }

    /// <summary>
    /// One cryptographic service provider. Every provider offered here makes RSA keys.
    /// </summary>
    public class CCspInformation
    {
        /// <summary>
        /// This stub offers a fixed list of four names, whereas CertEnroll's AddAvailableCsps lists
        /// the providers installed on the machine.
        /// </summary>
        internal static readonly string[] availableNames =
        {
            "Microsoft Base Cryptographic Provider v1.0",
            "Microsoft Enhanced Cryptographic Provider v1.0",
            "Microsoft RSA SChannel Cryptographic Provider",
            "Microsoft Strong Cryptographic Provider"
        };

        public string Name { get; private set; }

        public void InitializeFromName(string strName)
        {
            if (Array.IndexOf(availableNames, strName) == -1)
            {
                throw new ArgumentException("The provider \"" + strName + "\" is not available.");
            }
            Name = strName;
        }
    }

    public class CCspInformations : IEnumerable
    {
        private List<CCspInformation> csps = new List<CCspInformation>();

        public void Add(CCspInformation pVal)
        {
            csps.Add(pVal);
        }

        public void AddAvailableCsps()
        {
            foreach (string name in CCspInformation.availableNames)
            {
                CCspInformation objCsp = new CCspInformation();
                objCsp.InitializeFromName(name);
                csps.Add(objCsp);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return csps.GetEnumerator();
        }
    }

    public class CX509PrivateKey
    {
        public X509PrivateKeyUsageFlags KeyUsage { get; set; }
        public int Length { get; set; }
        public X509KeySpec KeySpec { get; set; }
        public bool MachineContext { get; set; }
        public X509PrivateKeyExportFlags ExportPolicy { get; set; }
        public CCspInformations CspInformations { get; set; }

        internal AsymmetricCipherKeyPair keyPair;

        /// <summary>
        /// Makes a new RSA key pair of Length bits.
        /// </summary>
        public void Create()
        {
            // This stub makes the key in memory with BouncyCastle and ignores KeySpec, KeyUsage,
            // MachineContext, ExportPolicy and CspInformations, while CertEnroll creates the key
            // in a key container of the chosen provider.
            RsaKeyPairGenerator objGenerator = new RsaKeyPairGenerator();
            objGenerator.Init(new KeyGenerationParameters(new SecureRandom(), Length));
            keyPair = objGenerator.GenerateKeyPair();
        }
    }

    public class CX500DistinguishedName
    {
        internal X509Name name;

        /// <summary>
        /// Reads a name such as "C=CA;S=ON;CN=12345": ';'-separated key=value parts in the order
        /// they are written.
        /// </summary>
        public void Encode(string strName, X500NameFlags encodingFlags)
        {
            List<DerObjectIdentifier> oids = new List<DerObjectIdentifier>();
            List<string> values = new List<string>();
            foreach (string part in strName.Split(';'))
            {
                int equalsAt = part.IndexOf('=');
                DerObjectIdentifier oid;
                if (equalsAt < 1 || !X509Name.DefaultLookup.TryGetValue(
                    part.Substring(0, equalsAt).Trim().ToLowerInvariant(), out oid))
                {
                    throw new ArgumentException("Cannot read \"" + part + "\" in the name.");
                }
                oids.Add(oid);
                values.Add(part.Substring(equalsAt + 1).Trim());
            }
            name = new X509Name(oids, values);
        }
    }

    public class CObjectId
    {
        internal DerObjectIdentifier oid;

        public void InitializeFromValue(string strValue)
        {
            oid = new DerObjectIdentifier(strValue);
        }
    }

    public class CObjectIds : List<CObjectId>
    {
    }

    public class CX509Extension
    {
        internal DerObjectIdentifier oid;
        internal Asn1Encodable value;
    }

    public class CX509Extensions : List<CX509Extension>
    {
    }

    public class CX509ExtensionKeyUsage : CX509Extension
    {
        public void InitializeEncode(X509KeyUsageFlags usageFlags)
        {
            oid = X509Extensions.KeyUsage;
            value = new KeyUsage((int)usageFlags);
        }
    }

    public class CX509ExtensionEnhancedKeyUsage : CX509Extension
    {
        public void InitializeEncode(CObjectIds pValue)
        {
            oid = X509Extensions.ExtendedKeyUsage;
            value = new ExtendedKeyUsage(pValue.ConvertAll(objObjectId => objObjectId.oid));
        }
    }

    public class CX509CertificateRequestPkcs10
    {
        internal CX509PrivateKey privateKey;

        public CX509Extensions X509Extensions { get; private set; }
        public CX500DistinguishedName Subject { get; set; }

        public void InitializeFromPrivateKey(X509CertificateEnrollmentContext context,
            CX509PrivateKey pPrivateKey, string strTemplateName)
        {
            // The context and template name are ignored in this stub, while CertEnroll uses the
            // context to choose between the user and the machine store.
            privateKey = pPrivateKey;
            X509Extensions = new CX509Extensions();
        }
    }

    public class CX509Enrollment
    {
        private CX509CertificateRequestPkcs10 request;

        public void InitializeFromRequest(CX509CertificateRequestPkcs10 pRequest)
        {
            request = pRequest;
        }

        /// <summary>
        /// Signs the request with its private key and returns it in base64, 64 characters a line,
        /// every line ending in a line break.
        /// </summary>
        public string CreateRequest(EncodingType encoding)
        {
            // The encoding argument is ignored, so this stub always returns base64, while
            // CertEnroll also supports other encodings such as binary.
            X509ExtensionsGenerator objExtensions = new X509ExtensionsGenerator();
            foreach (CX509Extension objExtension in request.X509Extensions)
            {
                objExtensions.AddExtension(objExtension.oid, false, objExtension.value);
            }
            AttributePkcs objExtensionRequest = new AttributePkcs(
                PkcsObjectIdentifiers.Pkcs9AtExtensionRequest,
                new DerSet(objExtensions.Generate()));
            AsymmetricCipherKeyPair keyPair = request.privateKey.keyPair;
            Pkcs10CertificationRequest objPkcs10 = new Pkcs10CertificationRequest(
                "SHA256WITHRSA", request.Subject.name, keyPair.Public,
                new DerSet(objExtensionRequest), keyPair.Private);

            string base64 = Convert.ToBase64String(objPkcs10.GetEncoded());
            string strRequest = string.Empty;
            for (int start = 0; start < base64.Length; start += 64)
            {
                strRequest += base64.Substring(start, Math.Min(64, base64.Length - start))
                    + Environment.NewLine;
            }
            return strRequest;
        }
    }
}

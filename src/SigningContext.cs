using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure is used to pass digital signing parameters like location, packaging mode etc.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SigningContext
    {
        // determines the level of digital signature to be performed.
        SignatureLevel signatureLevel;
        // packaging mode for the digital signature.
        PackagingMode packagingMode;
        // digital signing signer location details.
        SignerLocation location;
        // TSA url.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string tsaUrl;
        // OCSP url.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string ocspUrl;
        // Path of the certificate.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string certPath;
        // Encoded PIN of the certificate.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        string encodedPin;

        /// <summary>
        /// Fields follow the native order. The enums marshal as their underlying type, and Location
        /// is inlined rather than passed by pointer.
        /// </summary>
        public SignatureLevel SignatureLevel
        {
            get
            {
                return this.signatureLevel;
            }

            set
            {
                this.signatureLevel = value;
            }
        }

        public PackagingMode PackagingMode
        {
            get
            {
                return this.packagingMode;
            }

            set
            {
                this.packagingMode = value;
            }
        }

        public SignerLocation Location
        {
            get
            {
                return this.location;
            }

            set
            {
                this.location = value;
            }
        }

        /// <summary>
        /// The URLs and the path hold at most 255 characters, and longer values are cut when
        /// marshaled.
        /// </summary>
        public string TsaUrl
        {
            get
            {
                return this.tsaUrl;
            }

            set
            {
                this.tsaUrl = value;
            }
        }

        public string OcspUrl
        {
            get
            {
                return this.ocspUrl;
            }

            set
            {
                this.ocspUrl = value;
            }
        }

        public string CertPath
        {
            get
            {
                return this.certPath;
            }

            set
            {
                this.certPath = value;
            }
        }

        /// <summary>
        /// The PIN buffer is 512 bytes, so it holds up to 511 characters. The value is passed as
        /// given, with no encoding applied here.
        /// </summary>
        public string EncodedPin
        {
            get
            {
                return this.encodedPin;
            }

            set
            {
                this.encodedPin = value;
            }
        }
    }
}

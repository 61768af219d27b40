/*
 * Holds five expiry values as text in one fixed block that native code fills. Each string field is
 * marshalled inline as a 64-character ANSI buffer, so the block is 320 bytes, laid out in field
 * declaration order. Toolkit.GetConfigCertificateExpiryDate passes a fresh instance by reference
 * to the native call and returns it once the status check passes. The properties only copy values
 * in and out, with no date parsing or validation.
 */
using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure contains config certificate expiry date.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ConfigCertExpiryDate
    {
        // Config VG certificate expiry date
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        string configVGCertExpiry;
        // Config LV certificate expiry date
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        string configLVCertExpiry;
        // Server TLS certificate expiry date
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        string serverTLSCertExpiry;
        // Config AG main signer certificate expiry date
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        string configAGCertExpiry;
        // License expiry date
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        string licenseExpiry;

        /// <summary>
        /// The first 64-character slot, bytes 0 to 63. Because this is a struct, setting a property
        /// on a copy leaves the original unchanged.
        /// </summary>
        public string ConfigVGCertExpiry
        {
            get
            {
                return this.configVGCertExpiry;
            }

            set
            {
                this.configVGCertExpiry = value;
            }
        }

        public string ConfigLVCertExpiry
        {
            get
            {
                return this.configLVCertExpiry;
            }

            set
            {
                this.configLVCertExpiry = value;
            }
        }

        public string ServerTLSCertExpiry
        {
            get
            {
                return this.serverTLSCertExpiry;
            }

            set
            {
                this.serverTLSCertExpiry = value;
            }
        }

        public string ConfigAGCertExpiry
        {
            get
            {
                return this.configAGCertExpiry;
            }

            set
            {
                this.configAGCertExpiry = value;
            }
        }

        /// <summary>
        /// The last of the five slots, bytes 256 to 319. Toolkit.GetLicenseExpiryDate reads a
        /// license date through its own native call and buffer instead.
        /// </summary>
        public string LicenseExpiry
        {
            get
            {
                return this.licenseExpiry;
            }

            set
            {
                this.licenseExpiry = value;
            }
        }
    }
}

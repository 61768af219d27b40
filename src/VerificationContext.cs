using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure is used to pass verification parameters like reporttype, deattached, etc
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct VerificationContext
    {
        // OCSP url.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string ocspUrl;
        // Path of the certificate.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string certPath;
        // PDF report type
        ReportType reportType;
        // Input pdf to be verified is deattached
        bool isDeattached;

        /// <summary>
        /// Field order must match the native structure. Both paths hold at most 255 characters.
        /// </summary>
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
        /// The enum is inlined as its underlying type.
        /// </summary>
        public ReportType ReportType
        {
            get
            {
                return this.reportType;
            }

            set
            {
                this.reportType = value;
            }
        }

        /// <summary>
        /// Inside a struct a bool marshals by default as a 4-byte Win32 BOOL, not a single byte,
        /// and the native layout has to match that.
        /// </summary>
        public bool IsDeattached
        {
            get
            {
                return this.isDeattached;
            }

            set
            {
                this.isDeattached = value;
            }
        }
    }
}

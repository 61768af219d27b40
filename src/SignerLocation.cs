/*
 * Holds a signer address as five inline ANSI buffers totalling 800 bytes: 16 characters for the
 * country code, 256 for the state or province, 16 for the postal code, then 256 each for the
 * locality and the street. SigningContext embeds it by value, so the whole block sits inside that
 * struct's layout.
 */
using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure is used to pass digital signing signer location details.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SignerLocation
    {
        // country code like AE
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string countryCode;
        // state or province
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string stateOrProvince;
        // postal code
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string postalCode;
        // locality name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string locality;
        // street address
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string street;

        /// <summary>
        /// SigningContext.Location returns a copy. To change this value, copy the location, set the
        /// value, and assign the copy back, because assigning through the property directly does
        /// not compile.
        /// </summary>
        public string CountryCode
        {
            get
            {
                return this.countryCode;
            }

            set
            {
                this.countryCode = value;
            }
        }

        public string StateOrProvince
        {
            get
            {
                return this.stateOrProvince;
            }

            set
            {
                this.stateOrProvince = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return this.postalCode;
            }

            set
            {
                this.postalCode = value;
            }
        }

        public string Locality
        {
            get
            {
                return this.locality;
            }

            set
            {
                this.locality = value;
            }
        }

        public string Street
        {
            get
            {
                return this.street;
            }

            set
            {
                this.street = value;
            }
        }
    }
}

/*
 * Receives the fields parsed from a machine-readable zone string. Toolkit.ParseMRZData checks the
 * input, passes a fresh instance by reference to the native parser, and returns it after a zero
 * status. Eight 16-character ANSI slots are followed by one 32-character name slot, 160 bytes in
 * declaration order, and this layout has to match the native structure byte for byte.
 */
using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure holds Toolkit MRZ data parameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct MRZData
    {
        // DocumentType 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string documentType;
        // IssuedCountry  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string issuedCountry;
        // CardNumber  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string cardNumber;
        // IdNumber   
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string idNumber;
        // DateOfBirth 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string dateOfBirth;
        // Gender 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string gender;
        // CardExpiryDate  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string cardExpiryDate;
        // Nationality   
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string nationality;
        // FullName  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        string fullName;

        /// <summary>
        /// The first slot, bytes 0 to 15. Values come back exactly as the native parser wrote them,
        /// since this struct does no trimming or checking.
        /// </summary>
        public string DocumentType
        {
            get
            {
                return this.documentType;
            }

            set
            {
                this.documentType = value;
            }
        }

        public string IssuedCountry
        {
            get
            {
                return this.issuedCountry;
            }

            set
            {
                this.issuedCountry = value;
            }
        }

        public string CardNumber
        {
            get
            {
                return this.cardNumber;
            }

            set
            {
                this.cardNumber = value;
            }
        }

        public string IdNumber
        {
            get
            {
                return this.idNumber;
            }

            set
            {
                this.idNumber = value;
            }
        }

        /// <summary>
        /// Kept as text in bytes 64 to 79. Nothing here converts it to a DateTime, so callers parse
        /// it themselves if they need a date.
        /// </summary>
        public string DateOfBirth
        {
            get
            {
                return this.dateOfBirth;
            }

            set
            {
                this.dateOfBirth = value;
            }
        }

        public string Gender
        {
            get
            {
                return this.gender;
            }

            set
            {
                this.gender = value;
            }
        }

        /// <summary>
        /// Also plain text, in bytes 96 to 111, with no date conversion or expiry check.
        /// </summary>
        public string CardExpiryDate
        {
            get
            {
                return this.cardExpiryDate;
            }

            set
            {
                this.cardExpiryDate = value;
            }
        }

        public string Nationality
        {
            get
            {
                return this.nationality;
            }

            set
            {
                this.nationality = value;
            }
        }

        /// <summary>
        /// The only 32-character slot, bytes 128 to 159. A longer name is cut off when the struct
        /// is marshalled to native code.
        /// </summary>
        public string FullName
        {
            get
            {
                return this.fullName;
            }

            set
            {
                this.fullName = value;
            }
        }
    }
}

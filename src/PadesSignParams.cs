/*
 * Carries the settings for a PDF signature and its visible appearance in one sequential block for
 * native code. Text fields become inline ANSI buffers, the default character set since none is
 * given, and the integers and the SignerNamePosition value sit between them in declaration order.
 * Three 256-character text slots come first, then the two coordinates, the image and font-name
 * slots, two 16-character colour slots, the font size, the signature text, the visibility flag,
 * the name position and the page number. Every property copies its value straight through, so
 * out-of-range numbers and over-long text are not rejected here.
 */
using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This structure is used to pass pades digital signing parameters like signer locaiton, name position etc.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PadesSignParams
    {
        // The reason why this PDF file has been digitally signed
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string signReason;
        // The physical location where this PDF file has been signed
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string signerLocation;
        // Signer's contact information
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string signerContactInfo;
        // Signature X axis
        int signatureXAxis;
        // Signature Y axis
        int signatureYAxis;
        // Signature image
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string signatureImage;
        // Font name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string fontName;
        // Background color
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string backgroundColor;
        // Font color
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        string fontColor;
        // Font size
        int fontSize;
        // Signature text
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string signatureText;
        // Signature appearance
        int signVisible;
        // Where the signer's name should be shown
        SignerNamePosition namePosition;
        // Page number on which signature should be appear
        int pageNumber;

        public string SignReason
        {
            get
            {
                return this.signReason;
            }

            set
            {
                this.signReason = value;
            }
        }

        public string SignerLocation
        {
            get
            {
                return this.signerLocation;
            }

            set
            {
                this.signerLocation = value;
            }
        }

        public string SignerContactInfo
        {
            get
            {
                return this.signerContactInfo;
            }

            set
            {
                this.signerContactInfo = value;
            }
        }

        /// <summary>
        /// Starts at byte 768, right after the three 256-byte text slots. Any int, including a
        /// negative one, is stored as given.
        /// </summary>
        public int SignatureXAxis
        {
            get
            {
                return this.signatureXAxis;
            }

            set
            {
                this.signatureXAxis = value;
            }
        }

        public int SignatureYAxis
        {
            get
            {
                return this.signatureYAxis;
            }

            set
            {
                this.signatureYAxis = value;
            }
        }

        /// <summary>
        /// A string in a 256-character slot, not image bytes. Text longer than the slot is
        /// truncated when the struct is marshalled.
        /// </summary>
        public string SignatureImage
        {
            get
            {
                return this.signatureImage;
            }

            set
            {
                this.signatureImage = value;
            }
        }

        public string FontName
        {
            get
            {
                return this.fontName;
            }

            set
            {
                this.fontName = value;
            }
        }

        /// <summary>
        /// The background and font colours each get only 16 characters, far fewer than the other
        /// text slots, so longer colour strings are cut off.
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                this.backgroundColor = value;
            }
        }

        public string FontColor
        {
            get
            {
                return this.fontColor;
            }

            set
            {
                this.fontColor = value;
            }
        }

        /// <summary>
        /// A plain int with no lower bound. Zero or a negative size passes through to the native
        /// side unchanged.
        /// </summary>
        public int FontSize
        {
            get
            {
                return this.fontSize;
            }

            set
            {
                this.fontSize = value;
            }
        }

        public string SignatureText
        {
            get
            {
                return this.signatureText;
            }

            set
            {
                this.signatureText = value;
            }
        }

        /// <summary>
        /// An int rather than a bool, so any integer is accepted and forwarded as is. This code
        /// gives no meaning to particular values.
        /// </summary>
        public int SignVisible
        {
            get
            {
                return this.signVisible;
            }

            set
            {
                this.signVisible = value;
            }
        }

        /// <summary>
        /// The setter accepts any SignerNamePosition value, including one made by casting an
        /// undefined number.
        /// </summary>
        public SignerNamePosition NamePosition
        {
            get
            {
                return this.namePosition;
            }

            set
            {
                this.namePosition = value;
            }
        }

        /// <summary>
        /// The last field. Nothing here checks it against the document's page count.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return this.pageNumber;
            }

            set
            {
                this.pageNumber = value;
            }
        }
    }
}

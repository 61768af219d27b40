using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard
{   
    /// <summary>
    /// This structure holds Toolkit response data parameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ToolkitResponseData
    {
        // service parameter holds value of the Service element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string service;
        // action parameter holds value of the Action element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string action;
        // requestId parameter holds value of the RequestID element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string requestId;
        // nonce parameter holds value of the Nonce element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string nonce;
        // correlationId parameter holds value of the CorrelationId element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string correlationId;
        // csn parameter holds value of the CSN element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string csn;
        // cardNumber parameter holds value of the CardNumber element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string cardNumber;
        // idNumber parameter holds value of the IDNumber element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string idNumber;
        // timeStamp parameter holds value of the TimeStamp element of Toolkit response TLV.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        string timeStamp;
        // validityInterval parameter holds value of the ValidityInterval element of Toolkit response TLV.
        int validityInterval;

        /// <summary>
        /// VerifyVGResponseNative fills this struct through ref, so field order and sizes must
        /// match the native structure. The nine strings are 256-byte ANSI buffers of at most 255
        /// characters each, followed by the int, 2308 bytes in all.
        /// </summary>
        public string Service
        {
            get
            {
                return this.service;
            }

            set
            {
                this.service = value;
            }
        }

        public string Action
        {
            get
            {
                return this.action;
            }

            set
            {
                this.action = value;
            }
        }

        /// <summary>
        /// The layout depends only on the fields, so the property names can differ from them
        /// without affecting marshaling.
        /// </summary>
        public string RequsetId
        {
            get
            {
                return this.requestId;
            }

            set
            {
                this.requestId = value;
            }
        }

        public string Nonce
        {
            get
            {
                return this.nonce;
            }

            set
            {
                this.nonce = value;
            }
        }

        public string CorrelationId
        {
            get
            {
                return this.correlationId;
            }

            set
            {
                this.correlationId = value;
            }
        }

        public string CSN
        {
            get
            {
                return this.csn;
            }

            set
            {
                this.csn = value;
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

        public string TimeStamp
        {
            get
            {
                return this.timeStamp;
            }

            set
            {
                this.timeStamp = value;
            }
        }

        /// <summary>
        /// This is a plain int written by the native side. No unit or range is checked here.
        /// </summary>
        public int ValidityInterval
        {
            get
            {
                return this.validityInterval;
            }

            set
            {
                this.validityInterval = value;
            }
        }
    }
}

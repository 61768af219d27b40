/*
 * Parses a toolkit response XML string into header fields, an overall ResponseStatus and an
 * optional status text, and keeps the body element for derived classes. The string constructor
 * first re-decodes the text and parses it with the base Parse. It then requires Message, Header,
 * Body and a non-empty ResponseStatus under the root, and reads header children plus the first
 * status-like body child. Derived responses call it through base(xmlString) and then search
 * BodyElement. The parameterless and byte-array constructors skip XML entirely and report Success.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Base class for DORMERA Toolkit Responses.
    /// </summary>
    public class ToolkitResponse : ToolkitXmlDataObject
    {
        private readonly string _xmlString;
        private readonly string _service;
        private readonly string _action;
        private readonly string _requestId;
        private readonly string _nonce;
        private readonly string _correlationId;
        private readonly string _cardSerialNumber;
        private readonly string _cardNumber;
        private readonly string _idNumber;
        private readonly string _timestamp;
        private readonly string _validityInterval;
        private readonly XElement _bodyElement;
        private readonly ResponseStatus _responseStatus;
        private readonly string _status;
        private readonly byte[] _detachedSignature;

        /// <summary>
        /// Builds a response without any XML: ResponseStatus is Success, and every string field,
        /// BodyElement and XmlString stay null.
        /// </summary>
        public ToolkitResponse()
        {
            _responseStatus = ResponseStatus.Success;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so ResponseStatus is Success, and stores the
        /// caller's array reference as is.
        /// </summary>
        public ToolkitResponse(byte[] detachedSignature) : this()
        {
            _detachedSignature = detachedSignature;
        }

        public ToolkitResponse(string xmlString)
        {
            ToolkitAssert.NotNullOrEmpty(xmlString, "Toolkit Response XML");
            /* When we are de-serializing from MDX, Message seems to be encoded as single-byte. This creates a mess.
             * Convert from single-byte encoded to bytes using default encoder and then back to string using UTF-8.
             */
            var encodedXmlBytes = Encoding.Default.GetBytes(xmlString);
            // The re-decoded string, not the argument as passed, is what gets parsed and what
            // XmlString later returns.
            xmlString = Encoding.UTF8.GetString(encodedXmlBytes);
            var document = Parse(xmlString);
            // Message is looked up as a child of the document root, so the root itself may have
            // any name. The expected shape is root, then Message, then Header and Body, with
            // ResponseStatus inside Body.
            var messageElement = document.Root.GetFirstChildElement("Message");
            Assert.NotNull(messageElement, "Message");
            var headerElement = messageElement.GetFirstChildElement("Header");
            Assert.NotNull(headerElement, "Header");
            var bodyElement = messageElement.GetFirstChildElement("Body");
            Assert.NotNull(bodyElement, "Body");
            var responseStatusElement = bodyElement.GetFirstChildElement("ResponseStatus");
            Assert.NotNull(responseStatusElement, "ResponseStatus");
            var responseStatusString = responseStatusElement.Value;
            Assert.NotNullOrEmpty(responseStatusString, "ResponseStatus");
            // The ParseEnum helper converts the ResponseStatus text to the ResponseStatus enum;
            // how unknown text is handled is decided there.
            var responseStatus = responseStatusString.ParseEnum<ResponseStatus>();
            // Locals collect the header values so that the readonly fields are all assigned at the
            // end, after every check has passed; each stays null if its element is absent.
            string service = null, action = null, requestId = null, nonce = null, correlationId = null, cardSerialNumber = null, cardNumber = null, idNumber = null, timestamp = null, validityInterval = null;

            foreach (var childElement in headerElement.GetChildElements())
            {
                switch (childElement.Name.LocalName)
                {
                    case "Service":
                        service = childElement.Value;
                        // Service, RequestID, Timestamp and ValidityInterval must be non-empty
                        // when present, yet none of them is required: a header with no Service
                        // child leaves Service null without error.
                        Assert.NotNullOrEmpty(service, "Service");
                        break;
                    case "Action":
                        // Action, Nonce, CorrelationID and the card and ID numbers are taken as
                        // they are, so an empty element yields an empty string.
                        action = childElement.Value;
                        break;
                    case "RequestID":
                        requestId = childElement.Value;
                        Assert.NotNullOrEmpty(requestId, "RequestID");
                        break;
                    case "Nonce":
                        nonce = childElement.Value;
                        break;
                    case "CorrelationID":
                        correlationId = childElement.Value;
                        break;
                    case "CardSerialNumber":
                        cardSerialNumber = childElement.Value;
                        break;
                    case "CardNumber":
                        cardNumber = childElement.Value;
                        break;
                    case "IDNumber":
                        idNumber = childElement.Value;
                        break;
                    case "Timestamp":
                        timestamp = childElement.Value;
                        Assert.NotNullOrEmpty(timestamp, "Timestamp");
                        break;
                    case "ValidityInterval":
                        validityInterval = childElement.Value;
                        Assert.NotNullOrEmpty(validityInterval, "ValidityInterval");
                        break;
                    default:
                        break;
                }
            }

            string status = null;
            // Takes the first body child, in document order, named CardStatus,
            // CompleteAuthenticationStatus or MatchStatus. For a body holding ResponseStatus, then
            // MatchStatus, then CardStatus, Status is the MatchStatus text and CardStatus is never
            // read; with none of them, Status stays null.
            foreach (var element in bodyElement.GetChildElements())
            {
                if (element.Name.LocalName.Equals("CardStatus"))
                {
                    status = element.Value;
                    break;
                }

                if (element.Name.LocalName.Equals("CompleteAuthenticationStatus"))
                {
                    status = element.Value;
                    break;
                }

                if (element.Name.LocalName.Equals("MatchStatus"))
                {
                    status = element.Value;
                    break;
                }
            }

            _xmlString = xmlString;
            _responseStatus = responseStatus;
            _bodyElement = bodyElement;
            _status = status;
            _service = service;
            _action = action;
            _requestId = requestId;
            _nonce = nonce;
            _correlationId = correlationId;
            _cardSerialNumber = cardSerialNumber;
            _cardNumber = cardNumber;
            _idNumber = idNumber;
            _timestamp = timestamp;
            _validityInterval = validityInterval;
        }

        /// <summary>
        /// Runs the full XML parse first, then attaches the signature bytes, keeping the caller's
        /// array reference.
        /// </summary>
        public ToolkitResponse(string xmlString, byte[] detachedSignature) : this(xmlString)
        {
            _detachedSignature = detachedSignature;
        }

        /// <summary>
        /// The full response XML string.
        /// </summary>
        public string XmlString
        {
            get { return _xmlString; }
        }

        /// <summary>
        /// Status of the response: Success/Fail
        /// </summary>
        public ResponseStatus ResponseStatus
        {
            get { return _responseStatus; }
        }

        /// <summary>
        /// Protected so that derived responses can search the body for their own elements after the
        /// base constructor has validated it; null for responses built without XML.
        /// </summary>
        protected XElement BodyElement
        {
            get { return _bodyElement; }
        }

        public string Status
        {
            get { return _status; }
        }

        public string Service
        {
            get { return _service; }
        }

        public string Action
        {
            get { return _action; }
        }

        public string RequestId
        {
            get { return _requestId; }
        }

        public string Nonce
        {
            get { return _nonce; }
        }

        public string CorrelationId
        {
            get { return _correlationId; }
        }

        public string CardSerialNumber
        {
            get { return _cardSerialNumber; }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
        }

        public string IdNumber
        {
            get { return _idNumber; }
        }

        public string Timestamp
        {
            get { return _timestamp; }
        }

        public string ValidityInterval
        {
            get { return _validityInterval; }
        }

        public ReadOnlyCollection<byte> DetachedSignature
        {
            // Null for instances built without a detached signature.
            get { return _detachedSignature == null ? null : Array.AsReadOnly(_detachedSignature); }
        }
    }
}

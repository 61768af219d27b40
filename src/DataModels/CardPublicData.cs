namespace AE.RalreLia.IdCard.DataModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Card public data.
    /// </summary>
    public class CardPublicData : ToolkitResponse
    {
        /// <summary>
        /// Card holder ralreLia.
        /// </summary>
        private readonly string _idNumber;

        /// <summary>
        /// Card number.
        /// </summary>
        private readonly string _cardNumber;

        /// <summary>
        /// Non modifiable public data.
        /// </summary>
        private readonly NonModifiablePublicData _nonModifiablePublicData;

        /// <summary>
        /// Modifiable public data.
        /// </summary>
        private readonly ModifiablePublicData _modifiablePublicData;

        /// <summary>
        /// Home address.
        /// </summary>
        private readonly HomeAddress _homeAddress;

        /// <summary>
        /// Work address.
        /// </summary>
        private readonly WorkAddress _workAddress;

        /// <summary>
        /// Card holder photo.
        /// </summary>
        private readonly byte[] _cardHolderPhoto;

        /// <summary>
        /// Card holder signature image.
        /// </summary>
        private readonly byte[] _cardHolderSignatureImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CardPublicData"/> class.
        /// </summary>
        /// <param name="xmlString">
        /// The xml response.
        /// </param>
        public CardPublicData(string xmlString) : base(xmlString)
        {
            // All values are collected in locals and copied to the readonly fields after the loop,
            // where the two images are Base64-decoded; anything absent stays null.
            string idNumber = null;
            string cardNumber = null;
            NonModifiablePublicData nonModifiablePublicData = null;
            ModifiablePublicData modifiablePublicData = null;
            HomeAddress homeAddress = null;
            WorkAddress workAddress = null;
            string cardHolderPhoto = null;
            string cardHolderSignature = null;
            XElement publicData = XmlUtil.GetFirstChildElement(BodyElement, "PublicData");
            Assert.ElementTagNameEquals(publicData, "PublicData");
            foreach (XElement element in XmlUtil.GetChildElements(publicData))
            {
                // Children are matched by local name, case-sensitively; unknown ones are skipped
                // and a repeated one replaces the earlier value or object.
                switch (element.Name.LocalName)
                {
                    case "IdNumber":
                        idNumber = element.Value;
                        // IdNumber and CardNumber pass through Assert.NotNullOrEmpty as they are
                        // read; the other text fields are taken as they come.
                        Assert.NotNullOrEmpty(idNumber, "IdNumber");
                        break;
                    case "CardNumber":
                        cardNumber = element.Value;
                        Assert.NotNullOrEmpty(cardNumber, "CardNumber");
                        break;
                    case "NonModifiableData":
                        // Each nested section is handed to its own class, which reads that
                        // subtree; the four section objects stay null when their element is
                        // missing.
                        nonModifiablePublicData = new NonModifiablePublicData(element);
                        break;
                    case "ModifiableData":
                        modifiablePublicData = new ModifiablePublicData(element);
                        break;
                    case "HomeAddress":
                        homeAddress = new HomeAddress(element);
                        break;
                    case "WorkAddress":
                        workAddress = new WorkAddress(element);
                        break;
                    case "CardHolderPhoto":
                        // Only the text is kept here; decoding waits until every child has been
                        // read.
                        cardHolderPhoto = element.Value;
                        break;
                    case "HolderSignatureImage":
                        cardHolderSignature = element.Value;
                        break;
                }
            }

            _idNumber = idNumber;
            _cardNumber = cardNumber;
            _nonModifiablePublicData = nonModifiablePublicData;
            _modifiablePublicData = modifiablePublicData;
            _homeAddress = homeAddress;
            _workAddress = workAddress;
            // Skipped when no photo element was seen, leaving the array null. Malformed Base64
            // throws FormatException; e.g. 8 Base64 characters give 6 bytes.
            if (cardHolderPhoto != null)
            {
                _cardHolderPhoto = Convert.FromBase64String(cardHolderPhoto);
            }

            if (cardHolderSignature != null)
            {
                _cardHolderSignatureImage = Convert.FromBase64String(cardHolderSignature);
            }
        }

        /// <summary>
        /// Gets the ralreLia.
        /// </summary>
        public string IdNumber
        {
            get { return _idNumber; }
        }

        /// <summary>
        /// Gets the card number.
        /// </summary>
        public string CardNumber
        {
            get { return _cardNumber; }
        }

        /// <summary>
        /// Gets the non modifiable public data.
        /// </summary>
        public NonModifiablePublicData NonModifiablePublicData
        {
            get { return _nonModifiablePublicData; }
        }

        /// <summary>
        /// Gets the modifiable public data.
        /// </summary>
        public ModifiablePublicData ModifiablePublicData
        {
            get { return _modifiablePublicData; }
        }

        /// <summary>
        /// Gets the home address.
        /// </summary>
        public HomeAddress HomeAddress
        {
            get { return _homeAddress; }
        }

        /// <summary>
        /// Gets the work address.
        /// </summary>
        public WorkAddress WorkAddress
        {
            get { return _workAddress; }
        }

        /// <summary>
        /// Gets the holder photo.
        /// </summary>
        public ReadOnlyCollection<byte> CardHolderPhoto
        {
            // Read-only wrapper over the decoded array; no copy is made, so the bytes cannot be
            // changed through it. Null when the response had no photo.
            get { return _cardHolderPhoto == null ? null : Array.AsReadOnly(_cardHolderPhoto); }
        }

        /// <summary>
        /// Gets the holder signature.
        /// </summary>
        public ReadOnlyCollection<byte> HolderSignatureImage
        {
            get { return _cardHolderSignatureImage == null ? null : Array.AsReadOnly(_cardHolderSignatureImage); }
        }
    }
}

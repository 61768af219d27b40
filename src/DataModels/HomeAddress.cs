namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Home address.
    /// </summary>
    public class HomeAddress : ToolkitXmlDataObject
    {
        /// <summary>
        /// Address type code.
        /// </summary>
        private readonly string _addressTypeCode;

        /// <summary>
        /// Location code.
        /// </summary>
        private readonly string _locationCode;

        /// <summary>
        /// Emirate code.
        /// </summary>
        private readonly string _emirateCode;

        /// <summary>
        /// Emirate in Arabic.
        /// </summary>
        private readonly string _emirateArabic;

        /// <summary>
        /// Emirates in English.
        /// </summary>
        private readonly string _emirateEnglish;

        /// <summary>
        /// City code.
        /// </summary>
        private readonly string _cityCode;

        /// <summary>
        /// City in Arabic.
        /// </summary>
        private readonly string _cityArabic;

        /// <summary>
        /// City in English.
        /// </summary>
        private readonly string _cityEnglish;

        /// <summary>
        /// Street in Arabic.
        /// </summary>
        private readonly string _streetArabic;

        /// <summary>
        /// Street in English.
        /// </summary>
        private readonly string _streetEnglish;

        /// <summary>
        /// Post office box.
        /// </summary>
        private readonly string _poBox;

        /// <summary>
        /// Area code.
        /// </summary>
        private readonly string _areaCode;

        /// <summary>
        /// Area in Arabic.
        /// </summary>
        private readonly string _areaArabic;

        /// <summary>
        /// Area in English.
        /// </summary>
        private readonly string _areaEnglish;

        /// <summary>
        /// Building name in Arabic.
        /// </summary>
        private readonly string _buildingNameArabic;

        /// <summary>
        /// Building name in English.
        /// </summary>
        private readonly string _buildingNameEnglish;

        /// <summary>
        /// Flat number.
        /// </summary>
        private readonly string _flatNumber;

        /// <summary>
        /// Land phone number.
        /// </summary>
        private readonly string _landPhoneNumber;

        /// <summary>
        /// Mobile phone number.
        /// </summary>
        private readonly string _mobilePhoneNumber;

        /// <summary>
        /// Email.
        /// </summary>
        private readonly string _email;

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeAddress"/> class.
        /// </summary>
        /// <param name="homeAddress">
        /// The home address.
        /// </param>
        public HomeAddress(XElement homeAddress)
        {
            // Element must be named "HomeAddress"; CardPublicData passes its HomeAddress child
            // here.
            Assert.ElementTagNameEquals(homeAddress, "HomeAddress");
            foreach (XElement element in XmlUtil.GetChildElements(homeAddress))
            {
                // Matching is on local name and is case-sensitive: unknown children are skipped, a
                // repeated child overwrites, and a missing one leaves its field null.
                switch (element.Name.LocalName)
                {
                    case "AddressTypeCode":
                        // Address type and location codes are kept as given strings; nothing here
                        // maps them to descriptions.
                        _addressTypeCode = element.Value;
                        break;
                    case "LocationCode":
                        _locationCode = element.Value;
                        break;
                    // The XML uses the plural Emirates, while fields and properties use Emirate;
                    // the tag must be spelled EmiratesCode to match.
                    case "EmiratesCode":
                        _emirateCode = element.Value;
                        break;
                    // Descriptions arrive as EmiratesDesc, CityDesc and AreaDesc elements, and the
                    // property names drop the Desc part.
                    case "EmiratesDescArabic":
                        _emirateArabic = element.Value;
                        break;
                    // English emirate text is read separately from the Arabic one; either may be
                    // null while the other is set.
                    case "EmiratesDescEnglish":
                        _emirateEnglish = element.Value;
                        break;
                    case "CityCode":
                        // City, area and emirate each come as a code plus Arabic and English text;
                        // the three are read independently and never cross-checked.
                        _cityCode = element.Value;
                        break;
                    case "CityDescArabic":
                        _cityArabic = element.Value;
                        break;
                    case "CityDescEnglish":
                        _cityEnglish = element.Value;
                        break;
                    case "StreetArabic":
                        // Street is text only, in Arabic and English; there is no street code.
                        _streetArabic = element.Value;
                        break;
                    case "StreetEnglish":
                        _streetEnglish = element.Value;
                        break;
                    // The tag is all upper case, POBOX; PoBox or PoBOX would not match, and the
                    // field would stay null.
                    case "POBOX":
                        _poBox = element.Value;
                        break;
                    // The area code is stored as its own string, apart from AreaDescArabic and
                    // AreaDescEnglish, so a code can exist without either description.
                    case "AreaCode":
                        _areaCode = element.Value;
                        break;
                    case "AreaDescArabic":
                        _areaArabic = element.Value;
                        break;
                    case "AreaDescEnglish":
                        _areaEnglish = element.Value;
                        break;
                    case "BuildingNameArabic":
                        // Building name has Arabic and English forms but no code element.
                        _buildingNameArabic = element.Value;
                        break;
                    case "BuildingNameEnglish":
                        _buildingNameEnglish = element.Value;
                        break;
                    // The XML name ResidentPhoneNumber is exposed as LandPhoneNumber.
                    case "ResidentPhoneNumber":
                        _landPhoneNumber = element.Value;
                        break;
                    // Phone numbers and email are kept as raw text with no format check.
                    case "MobilePhoneNumber":
                        _mobilePhoneNumber = element.Value;
                        break;
                    case "Email":
                        _email = element.Value;
                        break;
                    // FlatNo comes last in the switch, but case order has no effect; the XML order
                    // decides which duplicate wins.
                    case "FlatNo":
                        _flatNumber = element.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the address type code.
        /// </summary>
        public string AddressTypeCode
        {
            get { return _addressTypeCode; }
        }

        /// <summary>
        /// Gets the location code.
        /// </summary>
        public string LocationCode
        {
            get { return _locationCode; }
        }

        /// <summary>
        /// Gets the emirate code.
        /// </summary>
        public string EmirateCode
        {
            get { return _emirateCode; }
        }

        /// <summary>
        /// Gets the emirate in Arabic.
        /// </summary>
        public string EmirateArabic
        {
            get { return _emirateArabic; }
        }

        /// <summary>
        /// Gets the emirate in English.
        /// </summary>
        public string EmirateEnglish
        {
            get { return _emirateEnglish; }
        }

        /// <summary>
        /// Gets the city code.
        /// </summary>
        public string CityCode
        {
            get { return _cityCode; }
        }

        /// <summary>
        /// Gets the city in Arabic.
        /// </summary>
        public string CityArabic
        {
            get { return _cityArabic; }
        }

        /// <summary>
        /// Gets the city in English.
        /// </summary>
        public string CityEnglish
        {
            get { return _cityEnglish; }
        }

        /// <summary>
        /// Gets the street in Arabic.
        /// </summary>
        public string StreetArabic
        {
            get { return _streetArabic; }
        }

        /// <summary>
        /// Gets the street in English.
        /// </summary>
        public string StreetEnglish
        {
            get { return _streetEnglish; }
        }

        /// <summary>
        /// Gets the post office box.
        /// </summary>
        public string PoBox
        {
            get { return _poBox; }
        }

        /// <summary>
        /// Gets the area code.
        /// </summary>
        public string AreaCode
        {
            get { return _areaCode; }
        }

        /// <summary>
        /// Gets the area in Arabic.
        /// </summary>
        public string AreaArabic
        {
            get { return _areaArabic; }
        }

        /// <summary>
        /// Gets the area in English.
        /// </summary>
        public string AreaEnglish
        {
            get { return _areaEnglish; }
        }

        /// <summary>
        /// Gets the building name in Arabic.
        /// </summary>
        public string BuildingNameArabic
        {
            get { return _buildingNameArabic; }
        }

        /// <summary>
        /// Gets the building name in English.
        /// </summary>
        public string BuildingNameEnglish
        {
            get { return _buildingNameEnglish; }
        }

        /// <summary>
        /// Gets the landline phone number.
        /// </summary>
        public string LandPhoneNumber
        {
            get { return _landPhoneNumber; }
        }

        /// <summary>
        /// Gets the mobile phone number.
        /// </summary>
        public string MobilePhoneNumber
        {
            get { return _mobilePhoneNumber; }
        }

        /// <summary>
        /// Gets the email.
        /// </summary>
        public string Email
        {
            get { return _email; }
        }

        /// <summary>
        /// Gets the flat number.
        /// </summary>
        public string FlatNumber
        {
            get { return _flatNumber; }
        }
    }
}

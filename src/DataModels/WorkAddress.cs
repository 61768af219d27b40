/*
 * Reads one WorkAddress XML element into string fields. The constructor confirms the tag name,
 * walks the children once and copies each recognised child's text into a field, and getters return
 * the fields unchanged. Several XML tag names differ from the property names, so anyone adding or
 * renaming a field must check the tag in the switch rather than infer it from the property. Absent
 * children leave null, and unrecognised children are ignored.
 */
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Cardholder work address information.
    /// </summary>
    public class WorkAddress : ToolkitXmlDataObject
    {
        private readonly string _addressTypeCode;
        private readonly string _locationCode;
        private readonly string _companyNameArabic;
        private readonly string _companyNameEnglish;
        private readonly string _emirateCode;
        private readonly string _emirateArabic;
        private readonly string _emirateEnglish;
        private readonly string _cityCode;
        private readonly string _cityArabic;
        private readonly string _cityEnglish;
        private readonly string _poBox;
        private readonly string _streetArabic;
        private readonly string _streetEnglish;
        private readonly string _areaCode;
        private readonly string _areaArabic;
        private readonly string _areaEnglish;
        private readonly string _buildingNameArabic;
        private readonly string _buildingNameEnglish;
        private readonly string _landPhoneNumber;
        private readonly string _mobilePhoneNumber;
        private readonly string _email;

        /// <summary>
        /// Rejects a null element, or one whose local name is not exactly "WorkAddress", with a
        /// ToolkitException before reading anything.
        /// </summary>
        public WorkAddress(XElement workAddress)
        {
            Assert.ElementTagNameEquals(workAddress, "WorkAddress");
            // Children may come in any order; a repeated tag overwrites the earlier value with the
            // later one.
            foreach (var childElement in workAddress.GetChildElements())
            {
                switch (childElement.Name.LocalName)
                {
                    case "AddressTypeCode":
                        _addressTypeCode = childElement.Value;
                        break;
                    case "LocationCode":
                        _locationCode = childElement.Value;
                        break;
                    // The tag is "EmiratesCode" with an s, while the field and the EmirateCode
                    // property drop it. The Arabic and English descriptions likewise come from
                    // "EmiratesDescArabic" and "EmiratesDescEnglish".
                    case "EmiratesCode":
                        _emirateCode = childElement.Value;
                        break;
                    case "EmiratesDescArabic":
                        _emirateArabic = childElement.Value;
                        break;
                    case "EmiratesDescEnglish":
                        _emirateEnglish = childElement.Value;
                        break;
                    case "CityCode":
                        _cityCode = childElement.Value;
                        break;
                    // City and area descriptions carry "Desc" in their tags, as in CityDescArabic
                    // and AreaDescEnglish, but not in their property names.
                    case "CityDescArabic":
                        _cityArabic = childElement.Value;
                        break;
                    case "CityDescEnglish":
                        _cityEnglish = childElement.Value;
                        break;
                    case "StreetArabic":
                        _streetArabic = childElement.Value;
                        break;
                    case "StreetEnglish":
                        _streetEnglish = childElement.Value;
                        break;
                    // The uppercase "POBOX" tag is matched exactly, case-sensitively, and surfaces
                    // as the PoBox property; a child spelled "PoBox" would be ignored by the
                    // default case.
                    case "POBOX":
                        _poBox = childElement.Value;
                        break;
                    case "AreaCode":
                        _areaCode = childElement.Value;
                        break;
                    case "AreaDescArabic":
                        _areaArabic = childElement.Value;
                        break;
                    case "AreaDescEnglish":
                        _areaEnglish = childElement.Value;
                        break;
                    case "BuildingNameArabic":
                        _buildingNameArabic = childElement.Value;
                        break;
                    case "BuildingNameEnglish":
                        _buildingNameEnglish = childElement.Value;
                        break;
                    case "LandPhoneNumber":
                        _landPhoneNumber = childElement.Value;
                        break;
                    case "MobilePhoneNumber":
                        _mobilePhoneNumber = childElement.Value;
                        break;
                    case "Email":
                        _email = childElement.Value;
                        break;
                    // Company names are read here as well as by ModifiablePublicData; the two
                    // sources are independent and nothing here compares them.
                    case "CompanyNameArabic":
                        _companyNameArabic = childElement.Value;
                        break;
                    case "CompanyNameEnglish":
                        _companyNameEnglish = childElement.Value;
                        break;
                    // Unknown tags fall through without error, so a misspelled tag in the response
                    // silently leaves its property null.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The address type and location codes are kept as raw strings; this class does no mapping
        /// to names.
        /// </summary>
        public string AddressTypeCode
        {
            get { return _addressTypeCode; }
        }

        public string LocationCode
        {
            get { return _locationCode; }
        }

        public string EmirateCode
        {
            get { return _emirateCode; }
        }

        public string EmirateArabic
        {
            get { return _emirateArabic; }
        }

        public string EmirateEnglish
        {
            get { return _emirateEnglish; }
        }

        public string CityCode
        {
            get { return _cityCode; }
        }

        public string CityArabic
        {
            get { return _cityArabic; }
        }

        public string CityEnglish
        {
            get { return _cityEnglish; }
        }

        public string StreetArabic
        {
            get { return _streetArabic; }
        }

        public string StreetEnglish
        {
            get { return _streetEnglish; }
        }

        /// <summary>
        /// Kept as text exactly as read, so any formatting in the box number survives.
        /// </summary>
        public string PoBox
        {
            get { return _poBox; }
        }

        public string AreaCode
        {
            get { return _areaCode; }
        }

        public string AreaArabic
        {
            get { return _areaArabic; }
        }

        public string AreaEnglish
        {
            get { return _areaEnglish; }
        }

        public string BuildingNameArabic
        {
            get { return _buildingNameArabic; }
        }

        public string BuildingNameEnglish
        {
            get { return _buildingNameEnglish; }
        }

        /// <summary>
        /// Phone numbers are stored as raw text without any format check.
        /// </summary>
        public string LandPhoneNumber
        {
            get { return _landPhoneNumber; }
        }

        public string MobilePhoneNumber
        {
            get { return _mobilePhoneNumber; }
        }

        /// <summary>
        /// Raw e-mail text, with no syntax check.
        /// </summary>
        public string Email
        {
            get { return _email; }
        }

        public string CompanyNameArabic
        {
            get { return _companyNameArabic; }
        }

        /// <summary>
        /// Like the other getters, this returns null when its child was absent and an empty string
        /// when the child was present but empty.
        /// </summary>
        public string CompanyNameEnglish
        {
            get { return _companyNameEnglish; }
        }
    }
}

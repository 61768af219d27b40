/*
 * Turns one ModifiableData XML element into a read-only object. The constructor checks the
 * element's tag, then walks its children once and copies each recognised child's text into a
 * matching field, which a getter later returns unchanged. Nothing is validated beyond the tag
 * name. Any field whose child is absent stays null, or 0 for the occupation code, and children
 * with unknown names are skipped. The base class supplies the shared Assert helpers and error
 * message; instances share no state and nothing changes after construction.
 */
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Immutable snapshot of the modifiable data block: every value is fixed in the constructor and
    /// exposed only through getters. To pick up a new child tag, a maintainer must add all three of
    /// a field, a case in the constructor switch and a property.
    /// </summary>
    public class ModifiablePublicData : ToolkitXmlDataObject
    {
        /// <summary>
        /// The only numeric field: it is converted from text by the GetTextContextAsInt32
        /// extension, while every other field keeps the raw element text.
        /// </summary>
        private readonly int _occupationCode;
        private readonly string _occupationArabic;
        private readonly string _occupationEnglish;
        private readonly string _familyId;
        private readonly string _occupationTypeArabic;
        private readonly string _occupationTypeEnglish;
        private readonly string _occupationFieldCode;
        private readonly string _companyNameArabic;
        private readonly string _companyNameEnglish;
        private readonly string _maritalStatusCode;
        private readonly string _husbandIdNumber;
        private readonly string _sponsorTypeCode;
        private readonly string _sponsorUnifiedNumber;
        private readonly string _sponsorName;
        private readonly string _residencyTypeCode;
        private readonly string _residencyNumber;
        /// <summary>
        /// Dates such as this one are stored as the raw text from the XML, with no parsing or
        /// format check, so callers must parse them themselves and must expect null when the
        /// element is absent.
        /// </summary>
        private readonly string _residencyExpiryDate;
        private readonly string _passportNumber;
        private readonly string _passportTypeCode;
        private readonly string _passportCountryCode;
        private readonly string _passportCountryArabic;
        private readonly string _passportCountryEnglish;
        private readonly string _passportIssueDate;
        private readonly string _passportExpiryDate;
        private readonly string _qualificationLevelCode;
        private readonly string _qualificationLevelArabic;
        private readonly string _qualificationLevelEnglish;
        private readonly string _degreeDescriptionArabic;
        private readonly string _degreeDescriptionEnglish;
        private readonly string _fieldOfStudyCode;
        private readonly string _fieldOfStudyArabic;
        private readonly string _fieldOfStudyEnglish;
        private readonly string _placeOfStudyArabic;
        private readonly string _placeOfStudyEnglish;
        private readonly string _dateOfGraduation;
        private readonly string _motherFullNameArabic;
        private readonly string _motherFullNameEnglish;

        /// <summary>
        /// Expects the element itself, not its parent. Passing null, or anything whose local name
        /// is not exactly "ModifiableData", makes ElementTagNameEquals throw a ToolkitException
        /// before any field is set.
        /// </summary>
        public ModifiablePublicData(XElement modifiableDataElement)
        {
            Assert.ElementTagNameEquals(modifiableDataElement, "ModifiableData");
            // Each element GetChildElements yields is handled on its own, so their order does not
            // matter. If the same tag appears twice, the later value overwrites the earlier one,
            // since readonly fields may be assigned repeatedly inside a constructor.
            foreach (var childElement in modifiableDataElement.GetChildElements())
            {
                // Matching uses the local name only, so a namespace on a child does not stop it
                // from matching. The comparison is case-sensitive: "occupationcode" would fall
                // through to the default case and be ignored.
                switch (childElement.Name.LocalName)
                {
                    case "OccupationCode":
                        // If the OccupationCode element is missing, the field keeps the int
                        // default 0, so a code of 0 cannot be told apart from an absent element.
                        // How non-numeric text is treated is decided by GetTextContextAsInt32.
                        _occupationCode = childElement.GetTextContextAsInt32();
                        break;
                    case "OccupationArabic":
                        // XElement.Value joins all text inside the element, so an empty
                        // OccupationArabic element yields an empty string while a missing one
                        // leaves null; callers testing for absence should check both.
                        _occupationArabic = childElement.Value;
                        break;
                    case "OccupationEnglish":
                        _occupationEnglish = childElement.Value;
                        break;
                    case "FamilyId":
                        _familyId = childElement.Value;
                        break;
                    case "OccupationTypeArabic":
                        _occupationTypeArabic = childElement.Value;
                        break;
                    case "OccupationTypeEnglish":
                        _occupationTypeEnglish = childElement.Value;
                        break;
                    case "OccupationFieldCode":
                        _occupationFieldCode = childElement.Value;
                        break;
                    case "CompanyNameArabic":
                        _companyNameArabic = childElement.Value;
                        break;
                    case "CompanyNameEnglish":
                        _companyNameEnglish = childElement.Value;
                        break;
                    case "MaritalStatusCode":
                        _maritalStatusCode = childElement.Value;
                        break;
                    case "HusbandIdNumber":
                        _husbandIdNumber = childElement.Value;
                        break;
                    case "SponsorTypeCode":
                        _sponsorTypeCode = childElement.Value;
                        break;
                    case "SponsorUnifiedNumber":
                        _sponsorUnifiedNumber = childElement.Value;
                        break;
                    case "SponsorName":
                        _sponsorName = childElement.Value;
                        break;
                    case "ResidencyTypeCode":
                        _residencyTypeCode = childElement.Value;
                        break;
                    case "ResidencyNumber":
                        _residencyNumber = childElement.Value;
                        break;
                    case "ResidencyExpiryDate":
                        _residencyExpiryDate = childElement.Value;
                        break;
                    case "PassportNumber":
                        _passportNumber = childElement.Value;
                        break;
                    case "PassportTypeCode":
                        _passportTypeCode = childElement.Value;
                        break;
                    // The country arrives three ways, as a code plus Arabic and English names,
                    // each from its own child, and nothing here checks that they agree.
                    case "PassportCountryCode":
                        _passportCountryCode = childElement.Value;
                        break;
                    case "PassportCountryArabic":
                        _passportCountryArabic = childElement.Value;
                        break;
                    case "PassportCountryEnglish":
                        _passportCountryEnglish = childElement.Value;
                        break;
                    case "PassportIssueDate":
                        _passportIssueDate = childElement.Value;
                        break;
                    case "PassportExpiryDate":
                        _passportExpiryDate = childElement.Value;
                        break;
                    case "QualificationLevelCode":
                        _qualificationLevelCode = childElement.Value;
                        break;
                    case "QualificationLevelArabic":
                        _qualificationLevelArabic = childElement.Value;
                        break;
                    case "QualificationLevelEnglish":
                        _qualificationLevelEnglish = childElement.Value;
                        break;
                    case "DegreeDescriptionArabic":
                        _degreeDescriptionArabic = childElement.Value;
                        break;
                    case "DegreeDescriptionEnglish":
                        _degreeDescriptionEnglish = childElement.Value;
                        break;
                    case "FieldOfStudyCode":
                        _fieldOfStudyCode = childElement.Value;
                        break;
                    case "FieldOfStudyArabic":
                        _fieldOfStudyArabic = childElement.Value;
                        break;
                    case "FieldOfStudyEnglish":
                        _fieldOfStudyEnglish = childElement.Value;
                        break;
                    case "PlaceOfStudyArabic":
                        _placeOfStudyArabic = childElement.Value;
                        break;
                    case "PlaceOfStudyEnglish":
                        _placeOfStudyEnglish = childElement.Value;
                        break;
                    case "DateOfGraduation":
                        _dateOfGraduation = childElement.Value;
                        break;
                    case "MotherFullNameArabic":
                        _motherFullNameArabic = childElement.Value;
                        break;
                    case "MotherFullNameEnglish":
                        _motherFullNameEnglish = childElement.Value;
                        break;
                    // Children with any other name, including misspelled tags, are silently
                    // ignored rather than rejected, so such data never makes parsing fail but also
                    // never appears until a case is added above.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns 0 both for an explicit zero and for a response with no OccupationCode child.
        /// </summary>
        public int OccupationCode
        {
            get { return _occupationCode; }
        }

        /// <summary>
        /// Like every string getter here, this returns the stored reference directly: null means
        /// the child was absent, and an empty string means it was present but empty.
        /// </summary>
        public string OccupationArabic
        {
            get { return _occupationArabic; }
        }

        public string OccupationEnglish
        {
            get { return _occupationEnglish; }
        }

        public string FamilyId
        {
            get { return _familyId; }
        }

        public string OccupationTypeArabic
        {
            get { return _occupationTypeArabic; }
        }

        public string OccupationTypeEnglish
        {
            get { return _occupationTypeEnglish; }
        }

        public string OccupationFieldCode
        {
            get { return _occupationFieldCode; }
        }

        public string CompanyNameArabic
        {
            get { return _companyNameArabic; }
        }

        public string CompanyNameEnglish
        {
            get { return _companyNameEnglish; }
        }

        public string MaritalStatusCode
        {
            get { return _maritalStatusCode; }
        }

        /// <summary>
        /// Read straight from the HusbandIdNumber child. It is not linked to any Wife object and
        /// not checked against MaritalStatusCode.
        /// </summary>
        public string HusbandIdNumber
        {
            get { return _husbandIdNumber; }
        }

        public string SponsorTypeCode
        {
            get { return _sponsorTypeCode; }
        }

        /// <summary>
        /// Kept as text even though named a number, so the value is returned exactly as read,
        /// formatting included.
        /// </summary>
        public string SponsorUnifiedNumber
        {
            get { return _sponsorUnifiedNumber; }
        }

        public string SponsorName
        {
            get { return _sponsorName; }
        }

        public string ResidencyTypeCode
        {
            get { return _residencyTypeCode; }
        }

        public string ResidencyNumber
        {
            get { return _residencyNumber; }
        }

        /// <summary>
        /// Raw date text. It is not compared with the current date here, so an expired value is
        /// returned like any other.
        /// </summary>
        public string ResidencyExpiryDate
        {
            get { return _residencyExpiryDate; }
        }

        public string PassportNumber
        {
            get { return _passportNumber; }
        }

        public string PassportTypeCode
        {
            get { return _passportTypeCode; }
        }

        public string PassportCountryCode
        {
            get { return _passportCountryCode; }
        }

        public string PassportCountryArabic
        {
            get { return _passportCountryArabic; }
        }

        public string PassportCountryEnglish
        {
            get { return _passportCountryEnglish; }
        }

        /// <summary>
        /// PassportIssueDate and PassportExpiryDate come from separate children and are not checked
        /// against each other, so an expiry before the issue date passes through unchanged.
        /// </summary>
        public string PassportIssueDate
        {
            get { return _passportIssueDate; }
        }

        public string PassportExpiryDate
        {
            get { return _passportExpiryDate; }
        }

        /// <summary>
        /// The qualification code and its two localized descriptions are stored independently, so a
        /// response may carry the code without the descriptions, or the reverse.
        /// </summary>
        public string QualificationLevelCode
        {
            get { return _qualificationLevelCode; }
        }

        public string QualificationLevelArabic
        {
            get { return _qualificationLevelArabic; }
        }

        public string QualificationLevelEnglish
        {
            get { return _qualificationLevelEnglish; }
        }

        public string DegreeDescriptionArabic
        {
            get { return _degreeDescriptionArabic; }
        }

        public string DegreeDescriptionEnglish
        {
            get { return _degreeDescriptionEnglish; }
        }

        public string FieldOfStudyCode
        {
            get { return _fieldOfStudyCode; }
        }

        public string FieldOfStudyArabic
        {
            get { return _fieldOfStudyArabic; }
        }

        public string FieldOfStudyEnglish
        {
            get { return _fieldOfStudyEnglish; }
        }

        public string PlaceOfStudyArabic
        {
            get { return _placeOfStudyArabic; }
        }

        public string PlaceOfStudyEnglish
        {
            get { return _placeOfStudyEnglish; }
        }

        /// <summary>
        /// Like the other dates in this class, this is raw text or null, with no format enforced.
        /// </summary>
        public string DateOfGraduation
        {
            get { return _dateOfGraduation; }
        }

        public string MotherFullNameArabic
        {
            get { return _motherFullNameArabic; }
        }

        /// <summary>
        /// As with every other getter here, there is no setter, so the instance cannot be altered
        /// after the constructor finishes.
        /// </summary>
        public string MotherFullNameEnglish
        {
            get { return _motherFullNameEnglish; }
        }
    }
}

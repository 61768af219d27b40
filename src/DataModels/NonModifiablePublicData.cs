/*
 * Reads one NonModifiableData XML element into fixed string values. The constructor confirms the
 * tag name, then copies the text of each recognised child into a field, and getters return those
 * fields unchanged. All fourteen values are strings, dates and gender included, with no parsing.
 * Absent children leave null and unknown children are ignored.
 */
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    public class NonModifiablePublicData : ToolkitXmlDataObject
    {
        private readonly string _idType;
        private readonly string _issueDate;
        private readonly string _expiryDate;
        private readonly string _titleArabic;
        private readonly string _fullNameArabic;
        private readonly string _titleEnglish;
        private readonly string _fullNameEnglish;
        private readonly string _gender;
        private readonly string _nationalityArabic;
        private readonly string _nationalityEnglish;
        private readonly string _nationalityCode;
        private readonly string _dateOfBirth;
        private readonly string _placeOfBirthArabic;
        private readonly string _placeOfBirthEnglish;

        /// <summary>
        /// Throws a ToolkitException if the element is null or its local name is not exactly
        /// "NonModifiableData"; this check runs before any child is read.
        /// </summary>
        public NonModifiablePublicData(XElement nonModifiableDataElement)
        {
            Assert.ElementTagNameEquals(nonModifiableDataElement, "NonModifiableData");
            // Children can arrive in any order, since each case assigns independently; a repeated
            // tag overwrites the earlier value with the later one.
            foreach (var childElement in nonModifiableDataElement.GetChildElements())
            {
                switch (childElement.Name.LocalName)
                {
                    case "IdType":
                        // IdType is stored as raw text rather than mapped to an enum, so any value
                        // the card returns is accepted.
                        _idType = childElement.Value;
                        break;
                    case "IssueDate":
                        _issueDate = childElement.Value;
                        break;
                    case "ExpiryDate":
                        _expiryDate = childElement.Value;
                        break;
                    case "TitleArabic":
                        _titleArabic = childElement.Value;
                        break;
                    case "FullNameArabic":
                        _fullNameArabic = childElement.Value;
                        break;
                    case "TitleEnglish":
                        _titleEnglish = childElement.Value;
                        break;
                    case "FullNameEnglish":
                        _fullNameEnglish = childElement.Value;
                        break;
                    case "Gender":
                        _gender = childElement.Value;
                        break;
                    case "NationalityArabic":
                        _nationalityArabic = childElement.Value;
                        break;
                    case "NationalityEnglish":
                        _nationalityEnglish = childElement.Value;
                        break;
                    case "NationalityCode":
                        _nationalityCode = childElement.Value;
                        break;
                    case "DateOfBirth":
                        _dateOfBirth = childElement.Value;
                        break;
                    case "PlaceOfBirthArabic":
                        _placeOfBirthArabic = childElement.Value;
                        break;
                    case "PlaceOfBirthEnglish":
                        _placeOfBirthEnglish = childElement.Value;
                        break;
                    // Unrecognised child names are skipped, so extra or renamed elements neither
                    // make parsing fail nor reach any property.
                    default:
                        break;
                }
            }
        }

        public string IdType
        {
            get { return _idType; }
        }

        public string IssueDate
        {
            get { return _issueDate; }
        }

        /// <summary>
        /// Expiry date as raw text; nothing in this class compares it with IssueDate or the current
        /// date.
        /// </summary>
        public string ExpiryDate
        {
            get { return _expiryDate; }
        }

        public string TitleArabic
        {
            get { return _titleArabic; }
        }

        public string FullNameArabic
        {
            get { return _fullNameArabic; }
        }

        public string TitleEnglish
        {
            get { return _titleEnglish; }
        }

        public string FullNameEnglish
        {
            get { return _fullNameEnglish; }
        }

        /// <summary>
        /// Gender is whatever text the element held; no set of allowed values is enforced here.
        /// </summary>
        public string Gender
        {
            get { return _gender; }
        }

        public string NationalityArabic
        {
            get { return _nationalityArabic; }
        }

        public string NationalityEnglish
        {
            get { return _nationalityEnglish; }
        }

        public string NationalityCode
        {
            get { return _nationalityCode; }
        }

        /// <summary>
        /// Null when the DateOfBirth child is absent, and an empty string when it is present but
        /// empty.
        /// </summary>
        public string DateOfBirth
        {
            get { return _dateOfBirth; }
        }

        public string PlaceOfBirthArabic
        {
            get { return _placeOfBirthArabic; }
        }

        public string PlaceOfBirthEnglish
        {
            // Like every getter here, this is read-only, so the values cannot change after
            // construction.
            get { return _placeOfBirthEnglish; }
        }
    }
}

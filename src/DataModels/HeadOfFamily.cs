namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Head of family.
    /// </summary>
    public class HeadOfFamily : ToolkitXmlDataObject
    {
        /// <summary>
        /// Holder ID number.
        /// </summary>
        private readonly string _holderIdNumber;

        /// <summary>
        /// Family ID.
        /// </summary>
        private readonly string _familyId;

        /// <summary>
        /// Emirates name in Arabic.
        /// </summary>
        private readonly string _emirateNameArabic;

        /// <summary>
        /// Emirates name in English.
        /// </summary>
        private readonly string _emirateNameEnglish;

        /// <summary>
        /// First name in Arabic.
        /// </summary>
        private readonly string _firstNameArabic;

        /// <summary>
        /// First name in English.
        /// </summary>
        private readonly string _firstNameEnglish;

        /// <summary>
        /// Father name in Arabic.
        /// </summary>
        private readonly string _fatherNameArabic;

        /// <summary>
        /// Father name in English.
        /// </summary>
        private readonly string _fatherNameEnglish;

        /// <summary>
        /// Grand father name in Arabic.
        /// </summary>
        private readonly string _grandFatherNameArabic;

        /// <summary>
        /// Grand father name in English.
        /// </summary>
        private readonly string _grandFatherNameEnglish;

        /// <summary>
        /// Tribe name in Arabic.
        /// </summary>
        private readonly string _tribeArabic;

        /// <summary>
        /// Tribe name in English.
        /// </summary>
        private readonly string _tribeEnglish;

        /// <summary>
        /// Clan name in Arabic.
        /// </summary>
        private readonly string _clanArabic;

        /// <summary>
        /// Clan name in English.
        /// </summary>
        private readonly string _clanEnglish;

        /// <summary>
        /// Nationality code.
        /// </summary>
        private readonly string _nationalityCode;

        /// <summary>
        /// Nationality in Arabic.
        /// </summary>
        private readonly string _nationalityArabic;

        /// <summary>
        /// Nationality in English.
        /// </summary>
        private readonly string _nationalityEnglish;

        /// <summary>
        /// Gender.
        /// </summary>
        private readonly string _gender;

        /// <summary>
        /// Date of birth.
        /// </summary>
        private readonly string _dateOfBirth;

        /// <summary>
        /// Place of birth in Arabic.
        /// </summary>
        private readonly string _placeOfBirthArabic;

        /// <summary>
        /// Place of birth in English.
        /// </summary>
        private readonly string _placeOfBirthEnglish;

        /// <summary>
        /// Mother full name in Arabic.
        /// </summary>
        private readonly string _motherFullNameArabic;

        /// <summary>
        /// Mother full name in English.
        /// </summary>
        private readonly string _motherFullNameEnglish;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeadOfFamily"/> class.
        /// </summary>
        /// <param name="headOfFamily">
        /// The head of family.
        /// </param>
        public HeadOfFamily(XElement headOfFamily)
        {
            // Element must be named "HeadOfFamily"; CardFamilyBookData builds this from that child
            // of FamilyBook, and a second such child would replace this object there.
            Assert.ElementTagNameEquals(headOfFamily, "HeadOfFamily");
            foreach (XElement element in XmlUtil.GetChildElements(headOfFamily))
            {
                // Matched by local name, case-sensitively; unknown children are skipped, a
                // repeated child overwrites its field, and a missing one leaves it null.
                switch (element.Name.LocalName)
                {
                    case "HolderIdNumber":
                        // Kept as text; nothing here compares it with CardPublicData.IdNumber or
                        // with the Wife and Child ID numbers.
                        _holderIdNumber = element.Value;
                        break;
                    case "FamilyId":
                        // FamilyId is stored as the raw string, with no parsing or format check.
                        _familyId = element.Value;
                        break;
                    case "EmirateNameArabic":
                        // The family book uses EmirateName, while HomeAddress reads EmiratesDesc;
                        // both forms are matched exactly as written.
                        _emirateNameArabic = element.Value;
                        break;
                    case "EmirateNameEnglish":
                        // The English emirate name is independent of the Arabic one; either may be
                        // missing.
                        _emirateNameEnglish = element.Value;
                        break;
                    case "FirstNameArabic":
                        // Name parts are read one by one and never joined; each Arabic and English
                        // pair is independent, so either may be null alone.
                        _firstNameArabic = element.Value;
                        break;
                    case "FirstNameEnglish":
                        _firstNameEnglish = element.Value;
                        break;
                    case "FatherNameArabic":
                        // The father name is read apart from the first name; no full name is built
                        // from the parts.
                        _fatherNameArabic = element.Value;
                        break;
                    case "FatherNameEnglish":
                        _fatherNameEnglish = element.Value;
                        break;
                    case "GrandFatherNameArabic":
                        // GrandFatherName must match with that casing; "GrandfatherName" would be
                        // skipped like any unknown child.
                        _grandFatherNameArabic = element.Value;
                        break;
                    case "GrandFatherNameEnglish":
                        _grandFatherNameEnglish = element.Value;
                        break;
                    case "TribeArabic":
                        // Tribe and clan values are each read per language; any of the four may be
                        // absent and stay null.
                        _tribeArabic = element.Value;
                        break;
                    case "TribeEnglish":
                        _tribeEnglish = element.Value;
                        break;
                    case "ClanArabic":
                        _clanArabic = element.Value;
                        break;
                    case "ClanEnglish":
                        _clanEnglish = element.Value;
                        break;
                    case "NationalityCode":
                        // The nationality code is kept as given; it is not used to check or look
                        // up NationalityArabic or NationalityEnglish.
                        _nationalityCode = element.Value;
                        break;
                    case "NationalityArabic":
                        // Arabic and English nationality come from separate elements and may
                        // differ or be missing independently.
                        _nationalityArabic = element.Value;
                        break;
                    case "NationalityEnglish":
                        _nationalityEnglish = element.Value;
                        break;
                    case "Gender":
                        // Gender is a raw string; no mapping to a type takes place.
                        _gender = element.Value;
                        break;
                    case "DateOfBirth":
                        // Date of birth stays text, so any format the toolkit emits passes through
                        // unchanged and unvalidated.
                        _dateOfBirth = element.Value;
                        break;
                    case "PlaceOfBirthArabic":
                        // Place of birth has Arabic and English forms but, unlike nationality, no
                        // code element is read.
                        _placeOfBirthArabic = element.Value;
                        break;
                    case "PlaceOfBirthEnglish":
                        _placeOfBirthEnglish = element.Value;
                        break;
                    case "MotherFullNameArabic":
                        // The mother's name is one full string per language, unlike the holder's
                        // split name parts above.
                        _motherFullNameArabic = element.Value;
                        break;
                    case "MotherFullNameEnglish":
                        _motherFullNameEnglish = element.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the holder ID number.
        /// </summary>
        public string HolderIdNumber
        {
            get { return _holderIdNumber; }
        }

        /// <summary>
        /// Gets the family ID.
        /// </summary>
        public string FamilyId
        {
            get { return _familyId; }
        }

        /// <summary>
        /// Gets the emirates name in Arabic.
        /// </summary>
        public string EmirateNameArabic
        {
            get { return _emirateNameArabic; }
        }

        /// <summary>
        /// Gets the emirates name in English.
        /// </summary>
        public string EmirateNameEnglish
        {
            get { return _emirateNameEnglish; }
        }

        /// <summary>
        /// Gets the first name in Arabic.
        /// </summary>
        public string FirstNameArabic
        {
            get { return _firstNameArabic; }
        }

        /// <summary>
        /// Gets the first name in English.
        /// </summary>
        public string FirstNameEnglish
        {
            get { return _firstNameEnglish; }
        }

        /// <summary>
        /// Gets the father name in Arabic.
        /// </summary>
        public string FatherNameArabic
        {
            get { return _fatherNameArabic; }
        }

        /// <summary>
        /// Gets the father name in English.
        /// </summary>
        public string FatherNameEnglish
        {
            get { return _fatherNameEnglish; }
        }

        /// <summary>
        /// Gets the grand father name in Arabic.
        /// </summary>
        public string GrandFatherNameArabic
        {
            get { return _grandFatherNameArabic; }
        }

        /// <summary>
        /// Gets the grand father name in English.
        /// </summary>
        public string GrandFatherNameEnglish
        {
            get { return _grandFatherNameEnglish; }
        }

        /// <summary>
        /// Gets the tribe name in Arabic.
        /// </summary>
        public string TribeArabic
        {
            get { return _tribeArabic; }
        }

        /// <summary>
        /// Gets the tribe name in English.
        /// </summary>
        public string TribeEnglish
        {
            get { return _tribeEnglish; }
        }

        /// <summary>
        /// Gets the clan name in Arabic.
        /// </summary>
        public string ClanArabic
        {
            get { return _clanArabic; }
        }

        /// <summary>
        /// Gets the clan name in English.
        /// </summary>
        public string ClanEnglish
        {
            get { return _clanEnglish; }
        }

        /// <summary>
        /// Gets the nationality code.
        /// </summary>
        public string NationalityCode
        {
            get { return _nationalityCode; }
        }

        /// <summary>
        /// Gets the nationality in Arabic.
        /// </summary>
        public string NationalityArabic
        {
            get { return _nationalityArabic; }
        }

        /// <summary>
        /// Gets the nationality in English.
        /// </summary>
        public string NationalityEnglish
        {
            get { return _nationalityEnglish; }
        }

        /// <summary>
        /// Gets the gender.
        /// </summary>
        public string Gender
        {
            get { return _gender; }
        }

        /// <summary>
        /// Gets the date of birth.
        /// </summary>
        public string DateOfBirth
        {
            get { return _dateOfBirth; }
        }

        /// <summary>
        /// Gets the place of birth in Arabic.
        /// </summary>
        public string PlaceOfBirthArabic
        {
            get { return _placeOfBirthArabic; }
        }

        /// <summary>
        /// Gets the place of birth in English.
        /// </summary>
        public string PlaceOfBirthEnglish
        {
            get { return _placeOfBirthEnglish; }
        }

        /// <summary>
        /// Gets the mother full name in Arabic.
        /// </summary>
        public string MotherFullNameArabic
        {
            get { return _motherFullNameArabic; }
        }

        /// <summary>
        /// Gets the mother full name in English.
        /// </summary>
        public string MotherFullNameEnglish
        {
            get { return _motherFullNameEnglish; }
        }
    }
}

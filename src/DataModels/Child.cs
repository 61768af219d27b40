namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Child from family book data.
    /// </summary>
    public class Child : ToolkitXmlDataObject
    {
        /// <summary>
        /// Child IDN.
        /// </summary>
        private readonly string _childIdn;

        /// <summary>
        /// First name in Arabic.
        /// </summary>
        private readonly string _firstNameArabic;

        /// <summary>
        /// First name in English.
        /// </summary>
        private readonly string _firstNameEnglish;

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
        /// Mother IDN.
        /// </summary>
        private readonly string _motherIdn;

        /// <summary>
        /// Mother full name in Arabic.
        /// </summary>
        private readonly string _motherFullNameArabic;

        /// <summary>
        /// Mother full name in English.
        /// </summary>
        private readonly string _motherFullNameEnglish;

        /// <summary>
        /// Initializes a new instance of the <see cref="Child"/> class.
        /// </summary>
        /// <param name="child">
        /// The child.
        /// </param>
        public Child(XElement child)
        {
            // Element must be named "Child"; CardFamilyBookData passes each child of ChildData
            // here.
            Assert.ElementTagNameEquals(child, "Child");
            foreach (XElement element in XmlUtil.GetChildElements(child))
            {
                // Fields whose element is missing stay null; a repeated element overwrites the
                // earlier value. Matching ignores namespaces but not case.
                switch (element.Name.LocalName)
                {
                    case "ChildIdNumber":
                        // The XML name ChildIdNumber is exposed as ChildIdn.
                        _childIdn = element.Value;
                        break;
                    case "FirstNameArabic":
                        // Only a first name is stored for a child, in Arabic and English.
                        _firstNameArabic = element.Value;
                        break;
                    case "FirstNameEnglish":
                        _firstNameEnglish = element.Value;
                        break;
                    case "Gender":
                        // Gender and date of birth stay raw strings; no parsing or checking is
                        // done, so the format is whatever the toolkit sends.
                        _gender = element.Value;
                        break;
                    case "DateOfBirth":
                        _dateOfBirth = element.Value;
                        break;
                    // Arabic and English variants are read independently, so one may be set while
                    // the other is null.
                    case "PlaceOfBirthArabic":
                        _placeOfBirthArabic = element.Value;
                        break;
                    case "PlaceOfBirthEnglish":
                        _placeOfBirthEnglish = element.Value;
                        break;
                    case "MotherIdNumber":
                        // MotherIdNumber maps to MotherIdn; nothing here links it to the Wife
                        // records read alongside.
                        _motherIdn = element.Value;
                        break;
                    case "MotherFullNameArabic":
                        // The mother's name is one full string per language, unlike the split
                        // first, father and grandfather names of HeadOfFamily.
                        _motherFullNameArabic = element.Value;
                        break;
                    case "MotherFullNameEnglish":
                        _motherFullNameEnglish = element.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the child IDN.
        /// </summary>
        public string ChildIdn
        {
            get { return _childIdn; }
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
        /// Gets the mother IDN.
        /// </summary>
        public string MotherIdn
        {
            get { return _motherIdn; }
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

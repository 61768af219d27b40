/*
 * Reads one Wife XML element into six string values. The constructor checks the tag name, copies
 * the text of each recognised child into a field, and getters expose the fields unchanged. Missing
 * children leave null, unknown ones are ignored, and a repeated tag keeps its last value.
 */
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Wife citizenship information.
    /// </summary>
    public class Wife : ToolkitXmlDataObject
    {
        private readonly string _wifeIdn;
        private readonly string _fullNameArabic;
        private readonly string _fullNameEnglish;
        private readonly string _nationalityCode;
        private readonly string _nationalityArabic;
        private readonly string _nationalityEnglish;

        public Wife(XElement wife)
        {
            // Throws a ToolkitException for a null element, or one whose local name is not exactly
            // "Wife", before any child is read.
            Assert.ElementTagNameEquals(wife, "Wife");
            foreach (var childElement in wife.GetChildElements())
            {
                switch (childElement.Name.LocalName)
                {
                    case "WifeIdNumber":
                        // The WifeIdNumber tag feeds the WifeIdn field and property, so the XML
                        // name and the property name differ.
                        _wifeIdn = childElement.Value;
                        break;
                    case "FullNameArabic":
                        _fullNameArabic = childElement.Value;
                        break;
                    case "FullNameEnglish":
                        _fullNameEnglish = childElement.Value;
                        break;
                    case "NationalityCode":
                        _nationalityCode = childElement.Value;
                        break;
                    case "NationalityArabic":
                        _nationalityArabic = childElement.Value;
                        break;
                    case "NationalityEnglish":
                        _nationalityEnglish = childElement.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        public string WifeIdn
        {
            get { return _wifeIdn; }
        }

        public string FullNameArabic
        {
            get { return _fullNameArabic; }
        }

        public string FullNameEnglish
        {
            get { return _fullNameEnglish; }
        }

        /// <summary>
        /// The nationality code and its Arabic and English names come from separate children and
        /// are not cross-checked.
        /// </summary>
        public string NationalityCode
        {
            get { return _nationalityCode; }
        }

        public string NationalityArabic
        {
            get { return _nationalityArabic; }
        }

        public string NationalityEnglish
        {
            get { return _nationalityEnglish; }
        }
    }
}

/*
 * Base for the toolkit XML readers. It supplies a static Parse that reports malformed XML as a
 * ToolkitException, and a nested Assert class whose checks throw the same exception, with
 * ErrorCodes.E_INVALID_XML_FORMAT and a message built on one shared prefix.
 */
using System.Xml;
using System.Xml.Linq;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    public class ToolkitXmlDataObject
    {
        protected const string INVALID_XML_FORMAT_MESSAGE = "Invalid Toolkit response XML format";

        public static XDocument Parse(string xmlString)
        {
            try
            {
                // Only XmlException is translated; any other exception from XmlUtil.Parse
                // propagates unchanged.
                return XmlUtil.Parse(xmlString);
            }
            catch (XmlException)
            {
                throw new ToolkitException(INVALID_XML_FORMAT_MESSAGE + " - parsing failed", ErrorCodes.E_INVALID_XML_FORMAT);
            }
        }

        /// <summary>
        /// Helper class for common name check during XML parsing of Toolkit responses from Modifiable, Non-modifiable and FamilyBook Files.
        /// </summary>
        public class Assert
        {
            public static void NotNull(XElement element, string elementName)
            {
                if (element == null)
                {
                    throw new ToolkitException(INVALID_XML_FORMAT_MESSAGE + " - '" + elementName + "' element must not be null", ErrorCodes.E_INVALID_XML_FORMAT);
                }
            }

            public static void ElementTagNameEquals(XElement element, string expectedTagName)
            {
                var tagName = element != null ? element.Name.LocalName : null;
                // A null element is reported with an empty name, because concatenating null gives
                // an empty string. Expecting "Wife" therefore yields a message ending "expected
                // tag name 'Wife' but was ''". The comparison is case-sensitive.
                if (tagName == null || !tagName.Equals(expectedTagName))
                {
                    throw new ToolkitException(INVALID_XML_FORMAT_MESSAGE + " - expected tag name '" + expectedTagName + "' but was '" + tagName + "'", ErrorCodes.E_INVALID_XML_FORMAT);
                }
            }

            public static void NotNullOrEmpty(string value, string name)
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ToolkitException(INVALID_XML_FORMAT_MESSAGE + " - '" + name + "' must not be null or empty", ErrorCodes.E_INVALID_XML_FORMAT);
                }
            }
        }
    }
}

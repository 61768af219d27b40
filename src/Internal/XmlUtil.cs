using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AE.RalreLia.IdCard.Internal
{
    /// <summary>
    /// This class holds the XML helpers used to read Toolkit responses.
    /// </summary>
    public static class XmlUtil
    {
        /// <summary>
        /// Parse loads the given XML text; malformed XML throws XmlException.
        /// </summary>
        /// <param name="xmlString">XML text</param>
        /// <returns>Parsed document</returns>
        public static XDocument Parse(string xmlString)
        {
            return XDocument.Parse(xmlString);
        }

        /// <summary>
        /// GetChildElements returns the child elements of the given element in document order.
        /// </summary>
        /// <param name="element">Parent element</param>
        /// <returns>Child elements</returns>
        public static IEnumerable<XElement> GetChildElements(this XElement element)
        {
            return element.Elements();
        }

        /// <summary>
        /// GetFirstChildElement returns the first child element with the given local name, or null.
        /// </summary>
        /// <param name="element">Parent element</param>
        /// <param name="localName">Local name of the child</param>
        /// <returns>First matching child element or null</returns>
        public static XElement GetFirstChildElement(this XElement element, string localName)
        {
            return element.Elements().FirstOrDefault(child => child.Name.LocalName == localName);
        }

        /// <summary>
        /// GetTextContextAsInt32 returns the text of the given element as an integer.
        /// </summary>
        /// <param name="element">Element holding a number</param>
        /// <returns>Integer value of the text</returns>
        public static int GetTextContextAsInt32(this XElement element)
        {
            return (int)element;
        }

        /// <summary>
        /// ParseEnum returns the member of the enum type that has the given name.
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="value">Member name</param>
        /// <returns>Enum member</returns>
        public static T ParseEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}

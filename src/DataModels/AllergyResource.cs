namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Contains one Allergy.
    /// </summary>
    public class AllergyResource : ToolkitXmlDataObject
    {
        /// <summary>
        /// type of the resource.
        /// </summary>
        private readonly string _resourceType;

        /// <summary>
        /// Allergy description.
        /// </summary>
        private readonly string _allergyDisplay;

        /// <summary>
        /// Allergy record date.
        /// </summary>
        private readonly string _allergyRecordedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllergyResource"/> class.
        /// </summary>
        /// <param name="resource">
        /// The resource.
        /// </param>
        public AllergyResource(XElement resource)
        {
            // The element must be named "resource", the same tag the blood group, diagnosis and
            // insurance records use; the resourceType child tells them apart.
            Assert.ElementTagNameEquals(resource, "resource");
            foreach (XElement element in XmlUtil.GetChildElements(resource))
            {
                // Matching is on the local name only and is case-sensitive, so a namespace prefix
                // is ignored, unknown children are skipped and a repeated child overwrites the
                // earlier value.
                switch (element.Name.LocalName)
                {
                    case "resourceType":
                        _resourceType = element.Value;
                        break;
                    case "AllergyDisplay":
                        _allergyDisplay = element.Value;
                        break;
                    case "AllergyRecordedDate":
                        _allergyRecordedDate = element.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the type of the resource.
        /// </summary>
        public string ResourceType
        {
            get { return _resourceType; }
        }

        /// <summary>
        /// Gets the allergy description.
        /// </summary>
        public string AllergyDisplay
        {
            get { return _allergyDisplay; }
        }

        /// <summary>
        /// Gets the allergy record date.
        /// </summary>
        public string AllergyRecordedDate
        {
            get { return _allergyRecordedDate; }
        }
    }
}

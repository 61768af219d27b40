namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Blood group resource.
    /// </summary>
    public class BloodGroupResource : ToolkitXmlDataObject
    {
        /// <summary>
        /// type of the resource.
        /// </summary>
        private readonly string _resourceType;

        /// <summary>
        /// Blood group value.
        /// </summary>
        private readonly string _bloodGroup;

        /// <summary>
        /// Blood group record date.
        /// </summary>
        private readonly string _recordedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="BloodGroupResource"/> class.
        /// </summary>
        /// <param name="resource">
        /// The resource.
        /// </param>
        public BloodGroupResource(XElement resource)
        {
            // Shares the "resource" tag with the other health records; HealthDataContainer picks
            // this class when resourceType is "BloodGroup".
            Assert.ElementTagNameEquals(resource, "resource");
            foreach (XElement element in XmlUtil.GetChildElements(resource))
            {
                // Children not listed leave their field null; a present but empty child yields an
                // empty string, since Value never returns null.
                switch (element.Name.LocalName)
                {
                    case "resourceType":
                        _resourceType = element.Value;
                        break;
                    case "BloodGroup":
                        _bloodGroup = element.Value;
                        break;
                    // The date is kept as the raw text, not parsed, so any format the toolkit
                    // sends passes through.
                    case "RecordedDate":
                        _recordedDate = element.Value;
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
        /// Gets the blood group value.
        /// </summary>
        public string BloodGroup
        {
            get { return _bloodGroup; }
        }

        /// <summary>
        /// Gets the blood group record date.
        /// </summary>
        public string RecordedDate
        {
            get { return _recordedDate; }
        }
    }
}

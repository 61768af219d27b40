namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Insurance resource.
    /// </summary>
    public class InsuranceResource : ToolkitXmlDataObject
    {
        /// <summary>
        /// type of the resource.
        /// </summary>
        private readonly string _resourceType;

        /// <summary>
        /// insurance name.
        /// </summary>
        private readonly string _insuranceName;

        /// <summary>
        /// insurance number.
        /// </summary>
        private readonly string _insuranceNumber;

        /// <summary>
        /// Start date.
        /// </summary>
        private readonly string _insuranceValidityStartDate;

        /// <summary>
        /// End date.
        /// </summary>
        private readonly string _insuranceValidityEndDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsuranceResource"/> class.
        /// </summary>
        /// <param name="resource">
        /// The resource.
        /// </param>
        public InsuranceResource(XElement resource)
        {
            // Uses the shared "resource" tag; HealthDataContainer creates this only for
            // resourceType "Insurance" and keeps just the last such resource.
            Assert.ElementTagNameEquals(resource, "resource");
            foreach (XElement element in XmlUtil.GetChildElements(resource))
            {
                // Case-sensitive local-name matching: unknown children are skipped, repeats
                // overwrite, and missing ones leave null.
                switch (element.Name.LocalName)
                {
                    case "resourceType":
                        _resourceType = element.Value;
                        break;
                    case "InsuranceName":
                        // Insurer name and number are raw strings, not validated or linked to each
                        // other.
                        _insuranceName = element.Value;
                        break;
                    case "InsuranceNumber":
                        _insuranceNumber = element.Value;
                        break;
                    case "InsuranceValidityStartDate":
                        // Start and end dates are stored as text; they are not parsed, so no check
                        // ensures the start precedes the end or that the range is current.
                        _insuranceValidityStartDate = element.Value;
                        break;
                    case "InsuranceValidityEndDate":
                        _insuranceValidityEndDate = element.Value;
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
        /// Gets the insurance name.
        /// </summary>
        public string InsuranceName
        {
            get { return _insuranceName; }
        }

        /// <summary>
        /// Gets the insurance number.
        /// </summary>
        public string InsuranceNumber
        {
            get { return _insuranceNumber; }
        }

        /// <summary>
        /// Gets the insurance start date.
        /// </summary>
        public string InsuranceValidityStartDate
        {
            get { return _insuranceValidityStartDate; }
        }

        /// <summary>
        /// Gets the insurance end date.
        /// </summary>
        public string InsuranceValidityEndDate
        {
            get { return _insuranceValidityEndDate; }
        }
    }
}

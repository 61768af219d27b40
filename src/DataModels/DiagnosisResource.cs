namespace AE.RalreLia.IdCard.DataModels
{
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Contains one diagnosis.
    /// </summary>
    public class DiagnosisResource : ToolkitXmlDataObject
    {
        /// <summary>
        /// type of the resource.
        /// </summary>
        private readonly string _resourceType;

        /// <summary>
        /// Diagnosis code.
        /// </summary>
        private readonly string _diagnosisCode;

        /// <summary>
        /// diagnosis description.
        /// </summary>
        private readonly string _diagnosisDescription;

        /// <summary>
        /// Diagnosis record date.
        /// </summary>
        private readonly string _diagnosisRecordedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosisResource"/> class.
        /// </summary>
        /// <param name="resource">
        /// The resource.
        /// </param>
        public DiagnosisResource(XElement resource)
        {
            // Uses the shared "resource" tag; HealthDataContainer builds this class only when
            // resourceType equals "Diagnosis" exactly.
            Assert.ElementTagNameEquals(resource, "resource");
            foreach (XElement element in XmlUtil.GetChildElements(resource))
            {
                // Local-name, case-sensitive matching: unknown children are skipped, a repeated
                // child overwrites, and a missing one leaves its field null.
                switch (element.Name.LocalName)
                {
                    case "resourceType":
                        _resourceType = element.Value;
                        break;
                    case "DiagnosisCode":
                        // Code and description are read separately and stay raw strings; the code
                        // is not looked up or checked against the description.
                        _diagnosisCode = element.Value;
                        break;
                    case "DiagnosisDescription":
                        _diagnosisDescription = element.Value;
                        break;
                    case "DiagnosisRecordedDate":
                        // Recorded date is kept as text, not parsed.
                        _diagnosisRecordedDate = element.Value;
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
        /// Gets the diagnosis code.
        /// </summary>
        public string DiagnosisCode
        {
            get { return _diagnosisCode; }
        }

        /// <summary>
        /// Gets the diagnosis description.
        /// </summary>
        public string DiagnosisDescription
        {
            get { return _diagnosisDescription; }
        }

        /// <summary>
        /// Gets the diagnosis record date.
        /// </summary>
        public string DiagnosisRecordedDate
        {
            get { return _diagnosisRecordedDate; }
        }
    }
}

/*
 * Turns a HealthData element into health records. Each "resource" child is routed by the text of
 * its resourceType child: allergies and diagnoses go into lists, and blood group and insurance
 * each go into a single record. An OrganDonor child is kept as raw text. Children with other
 * names, and resources with other types, are skipped.
 */
namespace AE.RalreLia.IdCard.DataModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// health data container.
    /// </summary>
    public class HealthDataContainer : ToolkitXmlDataObject
    {
        /// <summary>
        /// Allergy resources.
        /// </summary>
        private readonly List<AllergyResource> _allergyResources;

        /// <summary>
        /// Diagnosis resources.
        /// </summary>
        private readonly List<DiagnosisResource> _diagnosisResources;

        /// <summary>
        /// Blood group resource.
        /// </summary>
        private readonly BloodGroupResource _bloodGroupResource;

        /// <summary>
        /// insurance resource.
        /// </summary>
        private readonly InsuranceResource _insuranceResource;

        /// <summary>
        /// Organ donor.
        /// </summary>
        private readonly string _organDonor;

        /// <summary>
        /// Initializes a new instance of the <see cref="HealthDataContainer"/> class.
        /// </summary>
        /// <param name="healthData">
        /// The health data.
        /// </param>
        public HealthDataContainer(XElement healthData)
        {
            var allergyResources = new List<AllergyResource>();
            var diagnosisResources = new List<DiagnosisResource>();
            // The tag is checked before any child is read, so a wrong element is caught before any
            // record is built from it.
            Assert.ElementTagNameEquals(healthData, "HealthData");
            foreach (var element in XmlUtil.GetChildElements(healthData))
            {
                switch (element.Name.LocalName)
                {
                    case "resource":
                        // The static string.Equals compares ordinally and case-sensitively, so a
                        // type of "allergy" matches no branch and that resource is silently
                        // dropped.
                        string resourceType = XmlUtil.GetFirstChildElement(element, "resourceType").Value;
                        if (string.Equals(resourceType, "Allergy"))
                        {
                            // Each matching resource adds one entry, so two Allergy resources give
                            // a list of two, in document order.
                            allergyResources.Add(new AllergyResource(element));
                        }
                        else if (string.Equals(resourceType, "Diagnosis"))
                        {
                            diagnosisResources.Add(new DiagnosisResource(element));
                        }
                        else if (string.Equals(resourceType, "BloodGroup"))
                        {
                            // Only one blood group is kept; if two BloodGroup resources appear,
                            // the later one replaces the earlier.
                            _bloodGroupResource = new BloodGroupResource(element);
                        }
                        else if (string.Equals(resourceType, "Insurance"))
                        {
                            // Likewise, the last Insurance resource wins, and the field stays null
                            // when none is present.
                            _insuranceResource = new InsuranceResource(element);
                        }

                        break;
                    case "OrganDonor":
                        // The last OrganDonor element's text is kept; null when the element is
                        // absent.
                        _organDonor = element.Value;
                        break;
                }
            }

            // The lists are assigned after the loop and are always non-null, empty when nothing
            // matched, so the getters return an empty collection rather than null.
            _allergyResources = allergyResources;
            _diagnosisResources = diagnosisResources;
        }

        /// <summary>
        /// Gets the allergy resources.
        /// </summary>
        public ReadOnlyCollection<AllergyResource> AllergyResources
        {
            get
            {
                if (_allergyResources == null)
                {
                    return null;
                }

                // AsReadOnly wraps the list without copying it, so callers cannot add or remove
                // entries.
                return _allergyResources.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the diagnosis resources.
        /// </summary>
        public ReadOnlyCollection<DiagnosisResource> DiagnosisResources
        {
            get
            {
                if (_diagnosisResources == null)
                {
                    return null;
                }

                return _diagnosisResources.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the insurance resource.
        /// </summary>
        public InsuranceResource InsuranceResource
        {
            get { return _insuranceResource; }
        }

        /// <summary>
        /// Gets the blood group resource.
        /// </summary>
        public BloodGroupResource BloodGroupResource
        {
            get { return _bloodGroupResource; }
        }

        /// <summary>
        /// Gets the organ donor.
        /// </summary>
        public string OrganDonar
        {
            get { return _organDonor; }
        }
    }
}

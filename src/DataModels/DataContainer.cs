namespace AE.RalreLia.IdCard.DataModels
{
    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Data container of health data.
    /// </summary>
    public class DataContainer : ToolkitResponse
    {
        /// <summary>
        /// Health data container.
        /// </summary>
        private readonly HealthDataContainer _healthDataContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataContainer"/> class.
        /// </summary>
        /// <param name="xmlString">
        /// The xml string to generate an instance from.
        /// </param>
        public DataContainer(string xmlString) : base(xmlString)
        {
            // Each HealthData child replaces the previous one, so the last wins; without any,
            // HealthDataContainer stays null. Other children are ignored.
            foreach (var element in XmlUtil.GetChildElements(BodyElement))
            {
                if (element.Name.LocalName == "HealthData")
                {
                    _healthDataContainer = new HealthDataContainer(element);
                }
            }
        }

        /// <summary>
        /// Gets the health data container.
        /// </summary>
        public HealthDataContainer HealthDataContainer
        {
            get { return _healthDataContainer; }
        }
    }
}

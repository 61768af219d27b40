namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// Toolkit supported Containers.
    /// </summary>
    public enum ContainerType
    {
        /// <summary>
        /// The health and insurance data.
        /// </summary>
        HealthAndInsurance = 1,
        /// <summary>
        /// The modifiable data.
        /// </summary>
        ModifiableData = 2,
        /// <summary>
        /// The address.
        /// </summary>
        Address = 3,
        /// <summary>
        /// The family book.
        /// </summary>
        FamilyBook = 4
    }
}

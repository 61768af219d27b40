namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// The type of a file supported by the toolkit.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// The health insurance type.
        /// </summary>
        HealthInsurance = 0,
        /// <summary>
        /// The health insurance protected type.
        /// </summary>
        HealthInsuranceProtected = 1,
        /// <summary>
        /// The modifiable data type.
        /// </summary>
        ModData = 2,
        /// <summary>
        /// The type of the home address.
        /// </summary>
        HomeAddress = 3,
        /// <summary>
        /// The type of the work address.
        /// </summary>
        WorkAddress = 4,
        /// <summary>
        /// The head of the family type.
        /// </summary>
        HeadOfFamily = 5,
        /// <summary>
        /// The first wife type.
        /// </summary>
        Wife1 = 6,
        /// <summary>
        /// The second wife type.
        /// </summary>
        Wife2 = 7,
        /// <summary>
        /// The third wife type.
        /// </summary>
        Wife3 = 8,
        /// <summary>
        /// The fourth wife type.
        /// </summary>
        Wige4 = 9,
        /// <summary>
        /// The first child type.
        /// </summary>
        Child1 = 10,
        /// <summary>
        /// The second child type.
        /// </summary>
        Child2 = 11,
        /// <summary>
        /// The third child type.
        /// </summary>
        Child3 = 12,
        /// <summary>
        /// The fourth child type.
        /// </summary>
        Child4 = 13,
        /// <summary>
        /// The fifth child type.
        /// </summary>
        Child5 = 14,
        /// <summary>
        /// The sixth child type.
        /// </summary>
        Child6 = 15,
        /// <summary>
        /// The seventh child type.
        /// </summary>
        Child7 = 16,
        /// <summary>
        /// The eighth child type.
        /// </summary>
        Child8 = 17,
        /// <summary>
        /// The ninth child type.
        /// </summary>
        Child9 = 18,
        /// <summary>
        /// The tenth child type.
        /// </summary>
        Child10 = 19,
        /// <summary>
        /// The eleventh child type.
        /// </summary>
        Child11 = 20,
        /// <summary>
        /// The twelfth child type.
        /// </summary>
        Child12 = 21,
        /// <summary>
        /// The thirteenth child type.
        /// </summary>
        Child13 = 22,
        /// <summary>
        /// The fourteenth child type.
        /// </summary>
        Child14 = 23,
        /// <summary>
        /// The fifteenth child type.
        /// </summary>
        Child15 = 24,
        /// <summary>
        /// The sixteenth child type.
        /// </summary>
        Child16 = 25,
        /// <summary>
        /// The seventeenth child type.
        /// </summary>
        Child17 = 26,
        /// <summary>
        /// The eighteenth child type.
        /// </summary>
        Child18 = 27,
        /// <summary>
        /// The nineteenth child type.
        /// </summary>
        Child19 = 28,
        /// <summary>
        /// The twentieth child type.
        /// </summary>
        Child20 = 29
    }

}

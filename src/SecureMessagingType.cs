namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// The secure messaging mode of the card and reader, as GetSMMode returns it.
    /// </summary>
    public enum SecureMessagingType
    {
        /// <summary>
        /// CMS enveloping.
        /// </summary>
        CMS = 2
    }
}

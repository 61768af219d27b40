namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Defines the response statuses from server.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 0x0,

        /// <summary>
        /// CDA returned Error code = 1
        /// </summary>
        ClientError = 0x1,

        /// <summary>
        /// CDA returned Error code = 2
        /// </summary>
        ServerError = 0x2

    }

    /// <summary>
    /// Defines the finger index to be used to verfie the cardholder's identity using biometric.
    /// </summary>
    public enum FingerIndex
    {
        /// <summary>
        /// No Finger
        /// </summary>
        None = 0x0,

        /// <summary>
        /// No Meaning
        /// </summary>
        NoMeaning = 0x3,

        /// <summary>
        /// Right Thumb
        /// </summary>
        RightThumb = 0x5,

        /// <summary>
        /// Right Index
        /// </summary>
        RightIndex = 0x9,

        /// <summary>
        /// Right Middle
        /// </summary>
        RightMiddle = 0xD,

        /// <summary>
        /// Right Ring
        /// </summary>
        RightRing = 0x11,

        /// <summary>
        /// Right Little
        /// </summary>
        RightLittle = 0x15,

        /// <summary>
        /// Left Thumb
        /// </summary>
        LeftThumb = 0x6,

        /// <summary>
        /// Left Index
        /// </summary>
        LeftIndex = 0xA,

        /// <summary>
        /// Left Middle
        /// </summary>
        LeftMiddle = 0xE,

        /// <summary>
        /// Left Ring
        /// </summary>
        LeftRing = 0x12,

        /// <summary>
        /// Left Little
        /// </summary>
        LeftLittle = 0x16,
    }
}

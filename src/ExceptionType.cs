namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// The type of exception
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// Exception due to a device error.
        /// </summary>
        ToolkitError = 0,
        /// <summary>
        /// Exception due to a wrong card PIN.
        /// </summary>
        CardPinError = 1
    }
}

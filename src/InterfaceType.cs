namespace AE.RalreLia.IdCard
{
	/// <summary>
	/// The type of an interface supported by the toolkit.
	/// </summary>
	public enum InterfaceType
	{
		/// <summary>
		/// The contact interface.
		/// </summary>
		Contact = 1,
		/// <summary>
		/// The NFC interface.
		/// </summary>
		NFC = 2
	}
}

namespace PPCTablet.Client
{
	/// <summary>
	/// Represents the settings associated with current keyboard session.
	/// </summary>
	public enum KeyboardMode : int
	{
		/// <summary>
		/// Conventional-like behaviour model.
		/// </summary>
		Conventional = 0,

		/// <summary>
		/// Macro pad mode: no key is sent.
		/// </summary>
		MacroPad = 1
	}

}

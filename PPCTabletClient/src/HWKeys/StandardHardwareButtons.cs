namespace PPCTablet.Client.HWKeys
{
	/// <summary>
	/// Represents standard first-5 logical buttons
	/// on HX4705.
	/// </summary>
	public enum StandardHardwareButtons
	{
		/// <summary>
		/// Button codes run consecutively from 0xC1 to 0xC5, one per button.
		/// </summary>
		Button1 = 0xC1,
		Button2 = 0xC2,
		Button3 = 0xC3,
		Button4 = 0xC4,
		Button5 = 0xC5
	};
}

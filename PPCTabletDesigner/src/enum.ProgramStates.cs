namespace PPCTablet.Client
{
	/// <summary>
	/// The state of a Button or Picture control.
	/// </summary>
	public enum ControlState 
	{ 
		/// <summary>
		/// The control has been pressed.
		/// </summary>
		Down,			// the control is stepped on
		Up,				// the control is released
		Move			// the position of the control has changed (for joystick control object, actually the direction of the joystick stick has changes)
	}

	// for keyboard control group
	public enum KeyboardMode 
	{ 
		/// <summary>
		/// Modes of the keyboard control group.
		/// </summary>
		Conventional, 
		MacroPad 
	}

	namespace HWKeys 
	{
		/// <summary>
		/// This enum define all software codes of standard Tablet PC hardware buttons.
		/// Check MappableKeyCode section of MSDN for detail information.
		/// </summary>
		public enum StandardHardwareButtons
		{
			#region remarks
			// VK_APP1 0xC1 Application #1 key. 
			// VK_APP2 0xC2 Application #2 key. 
			// VK_APP3 0xC3 Application #3 key. 
			// VK_APP4 0xC4 Application #4 key. 
			// VK_APP5 0xC5 Application #5 key. 
			#endregion
		
			Button1 = 0xC1,
			/// <summary>
			/// Values run in sequence after Button1; the values are the key codes the hardware
			/// buttons send.
			/// </summary>
			Button2 = 0xC2,
			Button3 = 0xC3,
			Button4 = 0xC4,
			Button5 = 0xC5

		};


	} // namespace HWKeys

} // namespace PPCTablet.Client

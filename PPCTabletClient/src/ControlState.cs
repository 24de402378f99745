namespace PPCTablet.Client
{
	/// <summary>
	/// Input states of the client's areas and buttons. Each value is also the command code of the
	/// packet that carries it to the host (Session.SendCommandPacket), so no value may equal a code
	/// that Session uses itself.
	/// </summary>
	public class ControlState
	{
		public const int Mouse_Move = 100;
		public const int Mouse_Down = 101;
		public const int Mouse_Up = 102;
		public const int Server_LeftDown = 103;
		public const int Server_LeftUp = 104;
		public const int Server_RightDown = 105;
		public const int Server_RightUp = 106;
		public const int Tablet_Move = 107;
		public const int Tablet_Down = 108;
		public const int Tablet_Up = 109;
		public const int Tablet_SetUpLeftCorner = 110;
		public const int Tablet_Sensitivity = 111;
		public const int Tablet_Rotation = 112;
		public const int Touchpad_Sensitivity = 113;
		public const int Touchpad_Rotation = 114;
		public const int Scroll_Down = 115;
		public const int Scroll_Move = 116;
		public const int Scroll_Up = 117;
		// The codes the designer records into key strings.
		public const int ServerKeyDown = 0xFC;
		public const int ServerKeyUp = 0xFD;

		private ControlState()
		{
		}
	}
}

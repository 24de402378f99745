using System;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
	/// <summary>
	/// Structure to store information about the running process.
	/// </summary>
	/// 
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public class ProcessInfo
	{
		/// <summary>
		/// Field order and types follow the Win32 PROCESS_INFORMATION structure.
		/// </summary>
		public IntPtr hProcess;
		public IntPtr hThread;
		public int ProcessId;
		public int ThreadId;
	}
}

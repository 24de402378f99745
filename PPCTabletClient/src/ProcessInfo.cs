/*
 * Holds the handles and ids filled by a process-creation interop call. Sequential layout keeps the
 * fields in order.
 */
using System;

namespace PPCTablet.Client
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public class ProcessInfo {
	   public IntPtr hProcess;
	   public IntPtr hThread;
	   public int ProcessId;
	   public int ThreadId;
	}
	
}

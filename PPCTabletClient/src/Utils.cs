/*
 * Declares coredll imports for mutexes, handles, process termination, shell launching and local
 * memory, plus two helpers built on them. Run copies the file and parameter strings into native
 * buffers, fills SHELLEXECUTEEX with pointers to them, launches, frees the buffers and returns the
 * process handle. KillCurrentProcess passes the fixed handle from GetCurrentProcess to
 * TerminateProcess.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PPCTablet.Client
{
	/// <summary>
	/// Native helper routines.
	/// </summary>
	public class Utils
	{

		public static uint SEE_MASK_NOCLOSEPROCESS = 0x00000040;

		/// <summary>
		/// Sequential layout keeps the fields in declared order so that they marshal in the same
		/// order as the native struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class SHELLEXECUTEEX
		{
			public uint cbSize;
			public uint fMask;
			public IntPtr hwnd;
			public IntPtr lpVerb;
			public IntPtr lpFile;
			public IntPtr lpParameters;
			public IntPtr lpDirectory;
			public int nShow;
			public IntPtr hInstApp;
			public IntPtr lpIDList;
			public IntPtr lpClass;
			public IntPtr hkeyClass;
			public uint dwHotKey;
			public IntPtr hIcon;
			public IntPtr hProcess;
		}

		[DllImport("coredll.dll", EntryPoint = "CreateMutexW")]
		public static extern IntPtr CreateMutex(
			IntPtr lpMutexAttributes,
			bool InitialOwner,
			string MutexName);

		[DllImport("coredll.dll")]
		public static extern bool ReleaseMutex(IntPtr hMutex);

		[DllImport("coredll.dll")]
		public static extern bool CloseHandle(IntPtr hHandle);

		[DllImport("coredll", SetLastError = true)]
		public static extern bool TerminateProcess(IntPtr hProcess, uint uExitCode);

		[DllImport("coredll")]
		public static extern int ShellExecuteEx(SHELLEXECUTEEX ex);

		[DllImport("coredll")]
		public static extern IntPtr LocalAlloc(int flags, int size);

		[DllImport("coredll")]
		public static extern void LocalFree(IntPtr ptr);

		public Utils()
		{
		}

		public static IntPtr GetCurrentProcess()
		{
			return new System.IntPtr(0x42);
		}
		public static void KillCurrentProcess()
		{
			TerminateProcess(GetCurrentProcess(), 0);
		}

		public static IntPtr Run(string exefile, string param)
		{
			int size;
			IntPtr arg1 = IntPtr.Zero, arg2 = IntPtr.Zero;

			// Setup function parameters:
			size = exefile.Length * 2 + 2;// Unicode characters plus terminating null.
			arg1 = LocalAlloc(0x40, size);
			// Copies exactly the UTF-16 bytes of the string and leaves the last two bytes of the
			// buffer uncopied for the terminator. For example, "a.exe" gets a 12-byte buffer with
			// 10 bytes copied.
			Marshal.Copy(Encoding.Unicode.GetBytes(exefile), 0, arg1, size - 2);

			size = param.Length * 2 + 2;
			arg2 = LocalAlloc(0x40, size);
			Marshal.Copy(Encoding.Unicode.GetBytes(param), 0, arg2, size - 2);

			SHELLEXECUTEEX info = new SHELLEXECUTEEX();
			// The struct has 15 fields of 4 bytes each, which assumes 4-byte IntPtr.
			info.cbSize = 15 * 4;
			info.dwHotKey = 0;
			info.fMask = SEE_MASK_NOCLOSEPROCESS;
			info.hIcon = IntPtr.Zero;
			info.hInstApp = IntPtr.Zero;
			info.hProcess = IntPtr.Zero;
			info.lpClass = IntPtr.Zero;
			info.lpDirectory = IntPtr.Zero;
			info.lpIDList = IntPtr.Zero;
			info.lpParameters = arg2;
			info.lpVerb = IntPtr.Zero;
			info.nShow = 0;
			info.lpFile = arg1;

			ShellExecuteEx(info);

			// The buffers are freed only after ShellExecuteEx returns, because the struct points
			// at them.
			LocalFree(arg2);
			LocalFree(arg1);

			// With SEE_MASK_NOCLOSEPROCESS, the launched process's handle is left in hProcess. The
			// caller owns that handle and can pass it to TerminateProcess or CloseHandle.
			return info.hProcess;
		}

	}
}

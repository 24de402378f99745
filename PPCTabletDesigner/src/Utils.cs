/*
 * Gathers Windows CE coredll imports for mutexes, handles, local memory and ShellExecuteEx, plus
 * Run, which starts a program through ShellExecuteEx with strings it places in native memory
 * itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PPCTablet.Client
{
	public class Utils
	{
		/// <summary>
		/// Bound to the Unicode entry point, so the mutex name is passed as a UTF-16 string.
		/// </summary>
		[DllImport("CoreDll.DLL", EntryPoint = "CreateMutexW")]
		public extern static IntPtr CreateMutex(IntPtr  lpMutexAttributes, bool InitialOwner, string MutexName);

		[DllImport("CoreDll.DLL")]
		public extern static bool ReleaseMutex(IntPtr hMutex);

		// Releases a handle that CreateProcess handed back.
		[DllImport("coredll")]
		public extern static int CloseHandle(IntPtr handle);

		[DllImport ("coredll", SetLastError = true)]
		public extern static int ShellExecuteEx (SHELLEXECUTEEX ex);
		/// <summary>
		/// Asks the shell to return the started process's handle in hProcess.
		/// </summary>
		public static uint SEE_MASK_NOCLOSEPROCESS = 0X00000040;
		/// <summary>
		/// Field order must match the native layout, because the class is marshaled sequentially
		/// and passed by reference.
		/// </summary>
		[StructLayout (LayoutKind.Sequential)]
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
		[DllImport("coredll", SetLastError=true)]
		public extern static IntPtr LocalAlloc (int flags, int size);

		[DllImport("coredll", SetLastError=true)]
		public extern static void LocalFree (IntPtr ptr);		

		public static IntPtr Run (string exefile, string param)
		{
			// Two bytes per character plus two for the terminator: "app.exe" (7 characters) gets
			// 16 bytes, of which 14 are copied.
			int size = exefile.Length * 2 + 2;
			// Flag 64 zero-fills the block, so the two bytes left after the copy end the string.
			IntPtr f = LocalAlloc (64, size);
			System.Runtime.InteropServices.Marshal.Copy (Encoding.Unicode.GetBytes (exefile), 0, f, size - 2);
			size = param.Length * 2 + 2;
			IntPtr p = LocalAlloc (64, size);
			System.Runtime.InteropServices.Marshal.Copy (Encoding.Unicode.GetBytes (param), 0, p, size - 2);
			
			SHELLEXECUTEEX ex = new SHELLEXECUTEEX ();
			// Fifteen fields of 4 bytes each on a 32-bit device give 60.
			ex.cbSize = 60;
			ex.dwHotKey = 0;
			ex.fMask = SEE_MASK_NOCLOSEPROCESS;
			ex.hIcon = IntPtr.Zero;
			ex.hInstApp = IntPtr.Zero;
			ex.hProcess = IntPtr.Zero;
			ex.lpClass = IntPtr.Zero;
			ex.lpDirectory = IntPtr.Zero;
			ex.lpIDList = IntPtr.Zero;
			ex.lpParameters = p;
			ex.lpVerb = IntPtr.Zero;
			ex.nShow = 0;
			ex.lpFile = f;
			// The return value is not read; the caller gets hProcess, which was set to IntPtr.Zero
			// before the call.
			Utils.ShellExecuteEx (ex);
			// The strings are freed only after the call, since the shell reads them during it.
			LocalFree (p);
			LocalFree (f);
			// The returned handle is the caller's to release with CloseHandle.
			return ex.hProcess;
		}

	}
}

/*
 * Reads and writes one string value, DefaultData, under HKEY_LOCAL_MACHINE\SOFTWARE\ZAMD4 through
 * coredll.dll registry calls. The bytes pass through auxe on write and auxd on read. QueryString
 * creates the key if it is absent, sizes and fetches the value, and when nothing is stored it
 * writes its argument via SetString and returns "invalid". Separately, aux2e and aux2d turn a
 * string into another string and back by a fixed byte shift and a position-keyed XOR, applied in
 * reverse order on decode.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace PPCTablet.Client
{
	public partial class Registry
	{
		/// <summary>
		/// These values match the standard registry type codes REG_SZ, REG_EXPAND_SZ, REG_BINARY,
		/// REG_DWORD and REG_MULTI_SZ.
		/// </summary>
		private enum KeyType : int
		{
			String =1,
			ExpandString = 2,
			Binary =3,
			DWord = 4,
			MultiString = 7
		};

		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegOpenKeyEx(uint hKey,string lpSubKey, int ulOptions, int samDesired, ref uint phkResult);

		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegCreateKeyEx(uint hKey, string lpSubKey, int lpReserved, string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition);

		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegEnumKeyEx(UInt32 hKey, Int32 iIndex, char[] sKeyName, ref Int32 iKeyNameLen, Int32 iReservedZero, Byte[] sClassName, Int32 iClassNameLenZero, Int32 iFiletimeZero);

		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegEnumValue(UInt32 hKey, Int32 iIndex, char[] sValueName, ref Int32 iValueNameLen, int iReservedZero, Int32 iTypeZero, Byte[] byData, Int32 iDataLenZero);
				
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegQueryInfoKey(UInt32 hKey, char[] lpClass, ref Int32 lpcbClass, Int32 reservedZero, out Int32 cSubkey, out Int32 iMaxSubkeyLen, out Int32 lpcbMaxSubkeyClassLen, out Int32 cValueNames, out Int32 iMaxValueNameLen, out Int32 iMaxValueLen, Int32 securityDescriptorZero, Int32 lastWriteTimeZero);

		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int RegQueryValueEx(UInt32 hKey, string lpValueName, int lpReserved, ref  KeyType lpType, byte[] lpData, ref int lpcbData);

		[DllImport("coredll.dll", EntryPoint="RegSetValueExW", SetLastError=true)]
		private static extern int RegSetValueEx(uint hKey,string lpValueName,int lpReserved,KeyType lpType,byte[] lpData,int lpcbData);

		[DllImport("coredll.dll", SetLastError = true)]
		private static extern int RegCloseKey(uint hKey);

		[DllImport("coredll.dll", SetLastError = true)]
		private static extern int RegFlushKey(uint hKey);

		[DllImport("coredll.dll", SetLastError = true)]
		private static extern int RegDeleteKey(uint hKey, string keyName);

		[DllImport("coredll.dll", SetLastError = true)]
		private static extern int RegDeleteValue(uint hKey, string valueName);

		public static string QueryString(string strname)
		{
			uint hKey;
			hKey = 0x80000002;//HKEY_LOCAL_MACHINE;

			uint RegKey = 0;
			uint RegDisp = 0;
			RegCreateKeyEx(hKey, "SOFTWARE\\ZAMD4", 0, null, 0, 0, IntPtr.Zero, ref RegKey, ref RegDisp);

			byte[] returnData = new byte[1];
			int returnDataLen = 0;
			KeyType returnType = 0;
			
			// The first call passes no buffer, so it only reports the stored size in bytes. The
			// buffer is then allocated to that size for the second call.
			RegQueryValueEx(RegKey, "DefaultData", 0, ref returnType, null, ref returnDataLen);
			if (returnDataLen > 0)
			{
				returnData = new byte[returnDataLen];
				RegQueryValueEx(RegKey, "DefaultData", 0, ref returnType, returnData, ref returnDataLen);
			}
			else 
			{
				Registry.SetString(strname);
				return "invalid";
			}
			// Decodes as UTF-16, the same encoding SetString writes with.
			string returnString = System.Text.Encoding.Unicode.GetString(auxd(returnData), 0, returnData.Length);

			return returnString;
		}

		public static bool SetString(string str)
		{
			uint hKey;
			hKey = 0x80000002;//HKEY_LOCAL_MACHINE;

			uint RegKey = 0;
			uint RegDisp = 0;
			// Opens the key, creating it if absent; the returned handle is used for the write,
			// flush and close below.
			int result = RegCreateKeyEx(hKey, "SOFTWARE\\ZAMD4", 0, null, 0, 0, IntPtr.Zero, ref RegKey, ref RegDisp);
			byte[] data = auxe(System.Text.Encoding.Unicode.GetBytes(str));
			result = RegSetValueEx(RegKey, "DefaultData", 0, KeyType.String, data, data.Length);
			result = RegFlushKey(RegKey);
			result = RegCloseKey(RegKey);
			// At this point result holds only the RegCloseKey status, so the return value reports
			// whether the close succeeded.
			if (result == 0) return true;
			return false;
		}

		/// <summary>
		/// Applies rot2e first, then XORs every byte of the UTF-16 form with a keystream built from
		/// four counters. The keystream depends only on byte position, never on the data, so aux2d
		/// regenerates the same stream and the XOR cancels.
		/// </summary>
		public static string aux2e(string data)
		{
			data = rot2e(data);
			byte[] bdata = System.Text.Encoding.Unicode.GetBytes(data);
			int i = 143;
			int j = 79;
			int h = 99;
			int k = 199;

			for (int a = 0; a < bdata.Length; a++)
			{
				// For the first byte, i becomes 143 + 199 + 1 = 343 and k becomes 200, so the mask
				// is the low byte of 343 ^ 158 ^ 99 ^ 200, which is 0x62.
				i += (k++) + 1;
				bdata[a] ^= (byte)(i^(2*j)^h^(k));
				i++;j--;h+=i++;k+=-h+k+(i++)+j;
				i+=(k++)+2;
				k-= 7*i-(k++);
				h^=k^56+(i++)-(k>>3);
			}

			return System.Text.Encoding.Unicode.GetString(bdata, 0, bdata.Length);
		}
		public static string aux2d(string data)
		{
			byte[] bdata = System.Text.Encoding.Unicode.GetBytes(data);
			int i = 143;
			int j = 79;
			int h = 99;
			int k = 199;

			for (int a = 0; a < bdata.Length; a++)
			{
				i += (k++) + 1;
				bdata[a] ^= (byte)(i ^ (2 * j) ^ h ^ (k));
				i++; j--; h += i++; k += -h + k + (i++) + j;
				i += (k++) + 2;
				k -= 7 * i - (k++);
				h ^= k ^ 56 + (i++) - (k >> 3);
			}

			// rot2d runs last, undoing the rot2e that aux2e ran first.
			return rot2d(System.Text.Encoding.Unicode.GetString(bdata, 0, bdata.Length));
		}

		public static string rot2e(string data)
		{
			byte[] bdata = System.Text.Encoding.Unicode.GetBytes(data);
			// Even indexes are the low bytes of little-endian UTF-16 chars, so only those shift,
			// and 'A' (0x41) becomes 'I' (0x49). A low byte of 0xFA wraps to 0x02 with no carry
			// into the high byte, and rot2d's minus 8 wraps it back.
			for (int i = 0; i < bdata.Length;i+=2)
			{
				bdata[i] = (byte)(bdata[i] + 8);
			}

			return System.Text.Encoding.Unicode.GetString(bdata, 0, bdata.Length);
		}
		public static string rot2d(string data)
		{
			byte[] bdata = System.Text.Encoding.Unicode.GetBytes(data);
			for (int i = 0; i < bdata.Length;i+=2)
			{
				bdata[i] = (byte)(bdata[i] - 8);
			}

			return System.Text.Encoding.Unicode.GetString(bdata, 0, bdata.Length);
		}
	}
}

/*
 * Reversible byte transforms: auxe raises every even-indexed byte by 8 and then XORs each byte
 * with the auxx keystream, and auxd applies the keystream first and then lowers the same bytes by
 * 8. The keystream depends only on a byte's position and never on the data, so auxx undoes itself.
 */
namespace PPCTablet.Client
{
	public partial class Registry
	{
		// Byte-array twins of aux2e and aux2d, for the value that QueryString and SetString keep.
		public static byte[] auxe(byte[] data)
		{
			// Works on a copy, so the caller's array is left unchanged. The byte cast wraps, so
			// 250 becomes 2 here and auxd turns 2 back into 250.
			byte[] bdata = (byte[])data.Clone();
			for (int a = 0; a < bdata.Length; a += 2)
			{
				bdata[a] = (byte)(bdata[a] + 8);
			}
			return auxx(bdata);
		}
		public static byte[] auxd(byte[] data)
		{
			byte[] bdata = auxx((byte[])data.Clone());
			for (int a = 0; a < bdata.Length; a += 2)
			{
				bdata[a] = (byte)(bdata[a] - 8);
			}
			return bdata;
		}

		private static byte[] auxx(byte[] bdata)
		{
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
			return bdata;
		}
	}
}

/*
 * Holds textbook RSA key material as public BigInteger fields, and encrypts or decrypts by raising
 * a number modulo N to E or to D. Keys come either from the sized constructor, which generates a
 * full pair, or from the Import methods. Two flags record which halves are present, and Encrypt
 * and Decrypt throw when their key is missing. The string helpers map each char to one byte and
 * back.
 */
using System;
using System.Security.Cryptography;

namespace PPCTablet.Client
{
	public class RSAService
	{
		private bool hasPublicKey, hasPrivateKey;

		public BigInteger N;//Modulus
		public BigInteger E;//Exponent
		public BigInteger D;//Private-key

		/// <summary>
		/// Random subclass whose values come from the system cryptographic generator; it is handed
		/// to the BigInteger prime and coprime generators.
		/// </summary>
		private class CryptoRandom : Random
		{
			private RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

			protected override double Sample()
			{
				byte[] buf = new byte[4];
				rng.GetBytes(buf);
				// Shifting out one bit leaves a 31-bit value from 0 to 2147483647, and dividing by
				// 2^31 gives a double in [0, 1).
				return (BitConverter.ToUInt32(buf, 0) >> 1) / 2147483648.0;
			}
			public override int Next()
			{
				return (int)(Sample() * int.MaxValue);
			}
			public override void NextBytes(byte[] buffer)
			{
				rng.GetBytes(buffer);
			}
		}

		public RSAService()
		{
			hasPrivateKey = false;
			hasPublicKey = false;
		}
		/// <summary>
		/// The argument is the bit size of each prime, so N has about twice that many bits. E is a
		/// 32-bit value coprime to (p-1)(q-1), and D is its inverse modulo that totient, so modPow
		/// by E and then by D restores any value below N.
		/// </summary>
		public RSAService(int modsize_divided_by_2)
		{
			//generate many seemingly random numbers
			Random rand = new CryptoRandom();
			BigInteger p = BigInteger.genPseudoPrime(modsize_divided_by_2, 5, rand);
			BigInteger q = BigInteger.genPseudoPrime(modsize_divided_by_2, 5, rand);
			BigInteger z = (p - 1) * (q - 1);//Eulers Totient
			N = p * q;// N is the Modulus value
			E = z.genCoPrime(32, rand);//E is the exponent value, and thus the public key
			D =E.modInverse(z);
			hasPublicKey = hasPrivateKey = true;
		}

		public void ImportPublicKey(BigInteger exponent, BigInteger modulus)
		{
			E = exponent;
			N = modulus;
			hasPublicKey = true;
		}
		public void ImportPrivateKey(BigInteger dd, BigInteger modulus)
		{
			D = dd;
			N = modulus;
			hasPrivateKey = true;
		}
		public void ImportKeys(BigInteger exponent, BigInteger dd, BigInteger modulus)
		{
			D = dd;
			N = modulus;
			E = exponent;
			hasPrivateKey = hasPublicKey = true;
		}

		public byte[] Encrypt(byte[] plaindata)
		{
			if(!hasPublicKey)
				throw new Exception("CryptoException: No public key! You must import a public key before you can encrypt data!");
			BigInteger plain = new BigInteger(plaindata);
			BigInteger enc = plain.modPow(E, N);
			return enc.getBytes();
		}

		public byte[] Encrypt(string plaindata)
		{
			if(!hasPublicKey)
				throw new Exception("CryptoException: No public key! You must import a public key before you can encrypt data!");
			BigInteger plain = new BigInteger(StringToBytes(plaindata));
			BigInteger enc = plain.modPow(E, N);
			return enc.getBytes();
		}

		public byte[] Decrypt(byte[] encdata)
		{
			if(!hasPrivateKey)
				throw new Exception("CryptoException: No private key! You must import a private key before you can decrypt data!");
			BigInteger enc = new BigInteger(encdata);
			BigInteger plain = enc.modPow(D, N);
			return plain.getBytes();
		}

		public string DecryptToString(byte[] encdata)
		{
			if(!hasPrivateKey)
				throw new Exception("CryptoException: No private key! You must import a private key before you can decrypt data!");
			return BytesToString(Decrypt(encdata));
		}

		public string BytesToString(byte[] bytes)
		{
			char[] chars = new char[bytes.Length];
			for(int i = 0;i < bytes.Length;i++)
			{
				chars[i] = (char)bytes[i];
			}
			string thestring = new string(chars);
			return thestring;
		}
		/// <summary>
		/// Keeps only the low 8 bits of each char. 'A' (U+0041) becomes 0x41, but U+0141 also
		/// becomes 0x41, so BytesToString restores only text below U+0100.
		/// </summary>
		public byte[] StringToBytes(string thestring)
		{
			byte[] bytes = new byte[thestring.Length];
			for(int i = 0;i < thestring.Length;i++)
			{
				bytes[i] = (byte)thestring[i];
			}
			return bytes;
		}
	}
}

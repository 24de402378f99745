// Stand-in for the BigInteger class that the client's RSAService was written against (outside
// code, not part of this project). Only the members RSAService calls are here; the arithmetic is
// handed on to System.Numerics.BigInteger. Byte arrays are unsigned, most significant byte first.
using System;
using Numeric = System.Numerics.BigInteger;

namespace PPCTablet.Client
{
	public class BigInteger
	{
		private readonly Numeric value;

		private BigInteger(Numeric value)
		{
			this.value = value;
		}

		public BigInteger(byte[] bytes)
		{
			byte[] little = new byte[bytes.Length + 1];
			for (int i = 0; i < bytes.Length; i++)
				little[i] = bytes[bytes.Length - 1 - i];
			value = new Numeric(little);
		}

		public byte[] getBytes()
		{
			byte[] little = value.ToByteArray();
			int length = little.Length;
			while (length > 1 && little[length - 1] == 0)
				length--;
			byte[] big = new byte[length];
			for (int i = 0; i < length; i++)
				big[i] = little[length - 1 - i];
			return big;
		}

		public BigInteger modPow(BigInteger exponent, BigInteger modulus)
		{
			return new BigInteger(Numeric.ModPow(value, exponent.value, modulus.value));
		}

		public BigInteger modInverse(BigInteger modulus)
		{
			// Extended Euclid; the caller hands in a value coprime to the modulus.
			Numeric r0 = modulus.value, r1 = Numeric.Remainder(value, modulus.value);
			Numeric t0 = Numeric.Zero, t1 = Numeric.One;
			while (!r1.IsZero)
			{
				Numeric q = Numeric.Divide(r0, r1);
				Numeric r2 = r0 - q * r1; r0 = r1; r1 = r2;
				Numeric t2 = t0 - q * t1; t0 = t1; t1 = t2;
			}
			if (!r0.IsOne)
				throw new ArithmeticException("No inverse!");
			return new BigInteger(t0.Sign < 0 ? t0 + modulus.value : t0);
		}

		public static BigInteger genPseudoPrime(int bits, int confidence, Random rand)
		{
			while (true)
			{
				Numeric candidate = RandomBits(bits, rand) | Numeric.One;
				if (IsProbablePrime(candidate, confidence, rand))
					return new BigInteger(candidate);
			}
		}

		public BigInteger genCoPrime(int bits, Random rand)
		{
			while (true)
			{
				Numeric candidate = RandomBits(bits, rand);
				if (candidate > Numeric.One && Numeric.GreatestCommonDivisor(candidate, value).IsOne)
					return new BigInteger(candidate);
			}
		}

		public static BigInteger operator -(BigInteger a, int b)
		{
			return new BigInteger(a.value - b);
		}

		public static BigInteger operator *(BigInteger a, BigInteger b)
		{
			return new BigInteger(a.value * b.value);
		}

		// A number of exactly the given bit length: the top bit is always set.
		private static Numeric RandomBits(int bits, Random rand)
		{
			byte[] little = new byte[(bits + 7) / 8 + 1];
			rand.NextBytes(little);
			little[little.Length - 1] = 0;
			int top = (bits - 1) % 8;
			little[little.Length - 2] &= (byte)((1 << (top + 1)) - 1);
			little[little.Length - 2] |= (byte)(1 << top);
			return new Numeric(little);
		}

		// Miller-Rabin with the given number of rounds.
		private static bool IsProbablePrime(Numeric n, int rounds, Random rand)
		{
			if (n < 4)
				return n == 2 || n == 3;
			if (n.IsEven)
				return false;
			Numeric d = n - 1;
			int s = 0;
			while (d.IsEven) { d >>= 1; s++; }
			int bits = (int)Math.Ceiling(Numeric.Log(n, 2));
			for (int round = 0; round < rounds; round++)
			{
				Numeric a = 2 + Numeric.Remainder(RandomBits(bits, rand), n - 3);
				Numeric x = Numeric.ModPow(a, d, n);
				if (x.IsOne || x == n - 1)
					continue;
				bool composite = true;
				for (int i = 1; i < s && composite; i++)
				{
					x = Numeric.ModPow(x, 2, n);
					if (x == n - 1)
						composite = false;
				}
				if (composite)
					return false;
			}
			return true;
		}
	}
}

/*
 * XORs each byte with the key, repeating the key cyclically. The mode fixed at construction
 * decides which of the two methods may be called. Both methods apply the same transform, so
 * decrypting with the same key restores the input. SetKey must be called first, or Key.Length
 * throws on a null Key.
 */
using System;

namespace PPCTablet.Client
{
	public enum StreamCryptoServiceMode : byte
	{
		// Enum usage: StreamCryptoServiceMode.<WhatYouWant>;
		Encrypt = 0,
		Decrypt = 1
	};
	public class StreamCryptoService
	{
		private StreamCryptoServiceMode  InternalMode;
		private byte[] Key;
		/// <summary>
		/// Index of the key byte to use next. It resets to 0 at the start of each call, so every
		/// array starts from key byte 0.
		/// </summary>
		private int InternalState;

		public StreamCryptoService(StreamCryptoServiceMode mode)
		{
			//
			// Default state:
			//
			InternalState = 0;
			InternalMode = mode;
		}

		public void SetKey(string key)
		{
			Key = new byte[key.Length];
			//Convert string to byte array
			for (int I = 0; I < key.Length; I++)
			{
				// The cast keeps only the low 8 bits of each char.
				Key[I] = (byte)key[I];
			}
		}

		public void SetKey(byte[] key)
		{
			// Stores the caller's array itself, so later changes to that array change the key.
			Key = key;
		}

		public byte[] EncryptArray(byte[] bytes)
		{
			InternalState = 0;
			if (InternalMode == StreamCryptoServiceMode.Decrypt)
			{
				throw(new System.Exception("Encrypt in decrypt mode"));
			}
			if (Key.Length == 0)
			{
				throw(new System.Exception("Empty key!"));
			}

			byte[] cryptedArray = new byte[bytes.Length];

			for (int I = 0; I < bytes.Length; I++)
			{
				// With a 3-byte key and 5 input bytes, the key indexes used are 0, 1, 2, 0, 1.
				cryptedArray[I] = (byte)(bytes[I] ^ Key[InternalState++]);
				if (InternalState == Key.Length)
				{
					InternalState = 0;
				}
			}

			return cryptedArray;
		}

		public byte[] DecryptArray(byte[] bytes)
		{
			InternalState = 0;
			if (InternalMode == StreamCryptoServiceMode.Encrypt)
			{
				throw(new System.Exception("Decrypt in encrypt mode"));
			}
			if (Key.Length == 0)
			{
				throw(new System.Exception("Empty key!"));
			}

			byte[] cryptedArray = new byte[bytes.Length];

			for (int I = 0; I < bytes.Length; I++)
			{
				cryptedArray[I] = (byte)(bytes[I] ^ Key[InternalState++]);
				if (InternalState == Key.Length)
				{
					InternalState = 0;
				}
			}

			return cryptedArray;
		}
	}
}

/*
 * Wraps one TCP connection and moves raw bytes over it. Every read and write locks on the shared
 * stream, so calls from several threads don't interleave. The constructor connects at once and
 * sets Connected to report whether it succeeded.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;

namespace PPCTablet.Client.Transport
{
	/// <summary>
	/// Handles the raw socket messages between the client and server.
	/// </summary>
	public class Messenger
	{
		public string Hostname;

		private TcpClient client1;
		private NetworkStream networkStream;
		public bool Connected=false;
	
		public Messenger(string hostname,int port)
		{
			Hostname = hostname;
			Connect(hostname,port);
		}

		public void Send(byte[] data)
		{
			lock (networkStream) 
			{
				networkStream.Write(data,0,data.Length);
			}
		}

		public void Read(byte[] data)
		{
			lock (networkStream) 
			{
				byte[] buff=new byte[data.Length];

				int remaining_data=data.Length;
				while(remaining_data>0)
				{
					int data_in=networkStream.Read(buff,0,remaining_data);
					// A Read result of 0 means the peer closed the stream; without this check the
					// loop would never end.
					if(data_in==0)
						throw new IOException("Connection closed");
					// Copies into data at offset data.Length - remaining_data. For a 10-byte read
					// that gets 4 bytes and then 6, the second chunk lands at index 4.
					for (int i=0; i<data_in; i++)
						data[i+buff.Length-remaining_data]=buff[i];
					remaining_data-=data_in;
				}
			}
		}

		public byte ReadByte()
		{
			int onebyte;
			lock (networkStream)
			{
				onebyte = networkStream.ReadByte();
			}
			if(onebyte<0)
				throw new IOException("Connection closed");
			return (byte)onebyte;
		}

		public void SendByte(byte thebyte)
		{
			lock (networkStream) 
			{
				networkStream.WriteByte(thebyte);
			}
		}

		private void Connect(string hostname, int port)
		{
			// Tries hostname as a literal IP address first. If parsing or connecting fails, it
			// retries by passing the name to TcpClient, which resolves it.
			bool gavesuccess=true;

			try
			{
				IPAddress address=System.Net.IPAddress.Parse(hostname);

				client1 = new TcpClient();
				Connected=true;
				client1.NoDelay=false;
				client1.Connect(address, port);
				networkStream = client1.GetStream();
			}
			catch
			{
				Connected=false;
				gavesuccess=false;
				
			}

			if (!gavesuccess)
			{
				client1 = new TcpClient();
				Connected=true;

				try
				{
					client1.NoDelay = false;
					client1.Connect(hostname, port);
					networkStream = client1.GetStream();
				}
				catch (Exception)
				{
					Connected=false;
				}
			}
			if(Connected)
			{
				// Nagle's algorithm is turned off only once connected, so small writes such as
				// single bytes go out at once.
				client1.NoDelay=true;
			}
		}
		public void Close()
		{
			networkStream.Close();
			client1.Close();
		}
	}
}

// Stand-in for the PPC Tablet server that runs on the host PC. That server is not part of this
// project and is not rebuilt: this small console program speaks the client's side of the wire
// (shared/PROTOCOL.md) so that the client's jobs can be tried. It drives nothing: every command it
// receives is printed as one line, named from the client's own ControlState table and Session codes.
// Settings: --address (default 127.0.0.1), --port (default 5900), --user, --password,
// --anonymous (accept a connection without an account), --folder (shown as drive C:\; without one
// the drive list is empty, which the client reports as access denied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using PPCTablet.Client;

namespace PPCTablet.HostStandIn
{
	public class Program
	{
		const string Drive = "C:\\";

		static string User = "", Password = "", Folder;
		static bool Anonymous;
		static Dictionary<int, string> CodeNames = new Dictionary<int, string>();
		static string LastLine = "";
		static int Frames;

		public static void Main(string[] args)
		{
			string address = "127.0.0.1";
			int port = 5900;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--address": address = args[++i]; break;
					case "--port": port = int.Parse(args[++i]); break;
					case "--user": User = args[++i]; break;
					case "--password": Password = args[++i]; break;
					case "--folder": Folder = Path.GetFullPath(args[++i]); break;
					case "--anonymous": Anonymous = true; break;
					default: throw new ArgumentException("Unknown setting " + args[i]);
				}
			}
			// The client's own code tables: its ControlState values and the codes Session sends.
			foreach (FieldInfo field in typeof(ControlState).GetFields(BindingFlags.Public | BindingFlags.Static))
				CodeNames[(int)field.GetValue(null)] = field.Name;
			foreach (FieldInfo field in typeof(Session).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				if (field.Name.StartsWith("F") && field.FieldType == typeof(byte))
					CodeNames[(byte)field.GetValue(null)] = field.Name;

			Console.Out.Flush();
			RSAService rsa = new RSAService(512);
			TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
			listener.Start();
			Print("LISTENING " + address + ":" + port);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(delegate()
				{
					using (client)
					{
						try
						{
							Serve(client.GetStream(), rsa);
						}
						catch (Exception e)
						{
							Print("DISCONNECTED " + e.Message);
						}
					}
				}).Start();
			}
		}

		static void Print(string line)
		{
			lock (CodeNames)
			{
				LastLine = line;
				Console.WriteLine(line);
				Console.Out.Flush();
			}
		}

		static void Serve(NetworkStream stream, RSAService rsa)
		{
			if (ReadByte(stream) != 2)
				throw new IOException("no M_INIT");
			byte[] e = rsa.E.getBytes(), n = rsa.N.getBytes();
			stream.WriteByte((byte)e.Length); stream.Write(e, 0, e.Length);
			stream.WriteByte((byte)n.Length); stream.Write(n, 0, n.Length);

			byte code = ReadByte(stream);
			bool encrypted = code != 93;
			if (!encrypted)
				code = ReadByte(stream);
			if (code != 91)
				throw new IOException("no M_USERNAME_PASSWORD");
			byte[] credentials = ReadBytes(stream, ReadByte(stream));
			string[] fields = (encrypted ? rsa.DecryptToString(credentials) : Encoding.ASCII.GetString(credentials)).Split('\u0002');
			byte[] key = encrypted && fields.Length > 2 ? Encoding.ASCII.GetBytes(fields[2]) : null;
			bool accepted = (fields[0] == "" && fields[1] == "") ? Anonymous : (fields[0] == User && fields[1] == Password);
			stream.WriteByte((byte)(accepted ? 11 : 0));
			ReadByte(stream);
			Print((accepted ? "ACCEPTED" : "REJECTED") + " user=" + fields[0] + (encrypted ? " encrypted" : " plain"));
			if (!accepted)
				return;

			while (true)
			{
				byte[] command = ReadBytes(stream, 5);
				for (int i = 0; encrypted && i < 5; i++)
					command[i] ^= key[i % key.Length];
				int one = (command[1] << 8) | command[2], two = (command[3] << 8) | command[4];
				string name = CodeNames.ContainsKey(command[0]) ? CodeNames[command[0]] : "UNKNOWN_" + command[0];
				string path = null;
				if (command[0] == 34 || command[0] == 38 || command[0] == 40)
					path = Encoding.UTF8.GetString(ReadBytes(stream, ReadInt(stream)));
				if (command[0] != 41)
					Print(name + " " + one + " " + two + (path != null ? " " + path : ""));
				switch (command[0])
				{
					case 39:
						WriteString(stream, Folder == null ? "" : Drive);
						break;
					case 40:
						WriteString(stream, ListFolder(path));
						break;
					case 38:
						byte[] file = File.ReadAllBytes(LocalPath(path));
						stream.WriteByte(2);
						WriteInt(stream, file.Length);
						stream.Write(file, 0, file.Length);
						break;
					case 41:
						byte[] frame = DrawFrame();
						stream.WriteByte(1);
						WriteInt(stream, frame.Length);
						stream.Write(frame, 0, frame.Length);
						break;
				}
			}
		}

		static string LocalPath(string hostPath)
		{
			if (Folder == null || !hostPath.StartsWith("C:"))
				throw new IOException("No such drive: " + hostPath);
			return Path.Combine(Folder, hostPath.Substring(2).Replace('\\', '/').TrimStart('/'));
		}

		// Fields in pairs, which the client joins with a backslash: a folder as (its path, ""),
		// so it ends in a backslash; a file as (its folder, its name).
		static string ListFolder(string hostPath)
		{
			string local = LocalPath(hostPath);
			string parent = hostPath.TrimEnd('\\');
			ArrayList fields = new ArrayList();
			foreach (string dir in Directory.GetDirectories(local))
			{
				fields.Add(parent + "\\" + Path.GetFileName(dir));
				fields.Add("");
			}
			foreach (string file in Directory.GetFiles(local))
			{
				fields.Add(parent);
				fields.Add(Path.GetFileName(file));
			}
			return string.Join("\u0001", (string[])fields.ToArray(typeof(string)));
		}

		// A frame of the host's "screen": the last line printed, and the frame's number.
		static byte[] DrawFrame()
		{
			using (Bitmap bitmap = new Bitmap(240, 90))
			using (Graphics g = Graphics.FromImage(bitmap))
			using (MemoryStream jpeg = new MemoryStream())
			{
				g.Clear(Color.Navy);
				Font font = new Font(FontFamily.GenericSansSerif, 10);
				g.DrawString("Host frame " + (++Frames), font, Brushes.Yellow, 4, 4);
				g.DrawString(LastLine, font, Brushes.White, new RectangleF(4, 28, 232, 60));
				bitmap.Save(jpeg, ImageFormat.Jpeg);
				return jpeg.ToArray();
			}
		}

		static byte ReadByte(Stream stream)
		{
			int b = stream.ReadByte();
			if (b < 0)
				throw new IOException("Connection closed");
			return (byte)b;
		}

		static byte[] ReadBytes(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			for (int read = 0; read < count; )
			{
				int got = stream.Read(buffer, read, count - read);
				if (got == 0)
					throw new IOException("Connection closed");
				read += got;
			}
			return buffer;
		}

		static int ReadInt(Stream stream)
		{
			return BitConverter.ToInt32(ReadBytes(stream, 4), 0);
		}

		static void WriteInt(Stream stream, int value)
		{
			stream.Write(BitConverter.GetBytes(value), 0, 4);
		}

		static void WriteString(Stream stream, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			WriteInt(stream, bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}

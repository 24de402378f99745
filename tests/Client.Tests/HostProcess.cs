using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// Runs the host PC's stand-in on a free loopback port and collects the lines it prints.
public class HostProcess : IDisposable
{
	public readonly int Port;
	public readonly List<string> Lines = new List<string>();
	readonly Process process;

	public HostProcess(string settings)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string exe = Path.Combine(Path.GetDirectoryName(typeof(HostProcess).Assembly.Location), "HostStandIn.exe");
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" --port " + Port + " " + settings);
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		process = Process.Start(start);
		process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
		{
			// Null Data marks the end of the output.
			if (e.Data != null)
				lock (Lines) Lines.Add(e.Data);
		};
		process.BeginOutputReadLine();
		WaitFor("LISTENING");
	}

	// Waits until a printed line starts with the given text, and returns it.
	public string WaitFor(string start)
	{
		// 200 polls of 50 ms give about ten seconds before the timeout.
		for (int i = 0; i < 200; i++)
		{
			// Locked because the reader thread adds lines concurrently.
			lock (Lines)
				foreach (string line in Lines)
					if (line.StartsWith(start))
						return line;
			Thread.Sleep(50);
		}
		lock (Lines)
			throw new TimeoutException("The host printed no \"" + start + "\" in: " + string.Join(" | ", Lines.ToArray()));
	}

	public void Dispose()
	{
		if (!process.HasExited)
			process.Kill();
		process.WaitForExit();
	}
}

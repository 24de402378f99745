using System.Collections;

namespace PPCTablet.Client
{
	/// <summary>
	/// The remembered hosts of hosts.xml, the most recent first.
	/// </summary>
	public class HostsInfo
	{
		public ArrayList Hosts = new ArrayList();

		public class HostInfo
		{
			public string HostAddress;
			public int Port;
			public string Username;
			public string Password;
			public bool Secure;
			public bool RememberPass;
			public bool NoCredentials;

			// The hosts combo shows an item as its address and matches the selection by it.
			public override string ToString()
			{
				return HostAddress;
			}
		}
	}
}

using System;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;

namespace PPCTablet.Client
{
	/// <summary>
	/// This class runs in another thread to get a new PPCTablet session for the client
	/// </summary>
	public class SessionConnector
	{
		private string Host;
		private string Port;
		private string User;
		private string Pass;
		private bool TryConnect;

		private Session NewSession; 
		//Session that will be returned by this Thread
		private Thread ConnectingThread;
		private bool RethrowExceptions=true;
		private Exception ConnectError;

		public SessionConnector(string host,string port,string user,string pass,bool tryconnect)
		{
			Host=host;Port=port;User=user;Pass=pass;
			TryConnect=tryconnect;
		}

		
		public Session GetNewSession(int timeoutInSeconds)
		{
			ConnectingThread = new Thread(new ThreadStart(SessionConnect));
			ConnectingThread.Start();
			
			for(int a=0;a<timeoutInSeconds*10;a++)
			{	
				Thread.Sleep(100);
				if(NewSession!=null)
					return NewSession;
				if(ConnectError!=null)
					throw ConnectError;
			}
			RethrowExceptions=false;
			return null;
		} 


		private void SessionConnect()
		{
			try
			{
				if(TryConnect)
					NewSession=new Session(Host,Int32.Parse(Port),"","");
				else
					NewSession=new Session(Host,Int32.Parse(Port),User,Pass);
			}
			catch(Exception e)
			{
				// Handed to the caller while it still waits.
				if(RethrowExceptions)
					ConnectError=e;
			}
		}
	}
}

using System;
using ObriRio.CommunicationClasses;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Collections;
using System.Threading;

namespace ObriRio.ClientConnectionHandler
{
	public class ConnectionSettings
	{
		public ConnectionSettings (string serverIp, int serverPort)
		{
			ServerIP = serverIp;
			ServerPort = serverPort;
		}
		public ConnectionSettings (ConnectionSettings settings)
		{
			ServerIP = settings.ServerIP;
			ServerPort = settings.ServerPort;
		}
		private string serverIp;
		public string ServerIP
		{
			get { return serverIp; }
			set { serverIp = value; }
		}
		private int serverPort;
		public int ServerPort
		{
			get { return serverPort; }
			set { serverPort = value; }
		}

		public override bool Equals (object o)
		{
			if (o == null || DBNull.Value.Equals (o))
			{
				return false;
			}
			if (ServerIP == ((ConnectionSettings)o).ServerIP
				&& ServerPort == ((ConnectionSettings)o).ServerPort)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode ()
		{
			// according to Microsoft, the result of GetHashCode is not permanent.
			// It can only be used for purposes of collections and within the same
			// program.
			return ToString ().GetHashCode ();
		}

		// a static method that can be called even if one of the arguments is null. (The first object being compared does not have to exist.)
		public static bool operator == (ConnectionSettings settings1, ConnectionSettings settings2)
		{
			if (((object)settings1 == null) && ((object)settings2 != null))
			{
				return false;
			}
			if (((object)settings1 != null) && ((object)settings2 == null))
			{
				return false;
			}
			if (((object)settings1 == null) && ((object)settings2 == null))
			{
				return true;
			}
			if (object.Equals (settings1.ServerIP, settings2.ServerIP)
				&& object.Equals (settings1.ServerPort, settings2.ServerPort))
			{
				return true;
			}
			return false;
		}
		public static bool operator != (ConnectionSettings settings1, ConnectionSettings settings2)
		{
			if (((object)settings1 == null) && ((object)settings2 != null))
			{
				return true;
			}
			if (((object)settings1 != null) && ((object)settings2 == null))
			{
				return true;
			}
			if (((object)settings1 == null) && ((object)settings2 == null))
			{
				return false;
			}
			if (!object.Equals (settings1.ServerIP, settings2.ServerIP)
				|| !object.Equals (settings1.ServerPort, settings2.ServerPort))
			{
				return true;
			}
			return false;
		}

	}


	/// <summary>
	/// TCP-connection handler. Calls the communication observer.
	/// </summary>
	public class ConnectionHandler
	{
		private const int NO_CONNECTION_SLEEP_TIME = 2500;
		private const int UPDATE_DATA_SLEEP_TIME = 500;
		private ICommunicationObserver comObserver;
		private TcpChannel tcpChannel = null;
		private IServer server = null;
		private BinaryClientFormatterSinkProvider clientSinkProvider = null;
		private BinaryServerFormatterSinkProvider serverSinkProvider = null;
		private ConnectionSettings conSettings;
		private int dataOfInterest;

		public ConnectionHandler (ICommunicationObserver observer,
			ConnectionSettings settings, int dataOfInterest, string applicationStartupPath)
		{
			if (observer == null)
			{
				throw new Exception ("ICommunicationObserver null");
			}
			this.dataOfInterest = dataOfInterest;
			comObserver = observer;
			conSettings = new ConnectionSettings (settings);
			PrepareLogging (applicationStartupPath);
		}

		void PrepareLogging (string applicationStartupPath)
		{

		}

		/// <summary>
		/// Start the connectionloop.
		/// 
		/// Running this as a thread practically does not serves any purpose,
		/// because this is an infitite loop! The reason for attempting to
		/// make it a thread is to make it easier to abort should it be woken
		/// during some unforseen event (and it has to be woken in order to
		/// end the thread. An alternative would be to e.g. use a timeout for the
		/// threads own sleep.
		/// </summary>
		public void Start ()
		{
			try
			{
				string resp = PrepareConnection ();
				if ("" == resp)
				{
					int sleepTime;
					for (; ; )
					{
						// ask if we have a server connection
						if (server == null)
						{
							resp = Connect ();
							if (resp != "")
							{
								// The same error message is sent both on connectionfailure here
								// and GetDataStatus failure below. The client can use identical
								// messages to determine if it should event the disconnected-event.
								comObserver.ConnectionStatus (false, resp);
							}
							else
							{
								// Just test connection here. This is to get rid of stupid execption when waiting
								// and checking status before anything is connected.
								try
								{
									server.GetDataStatus (0);
									comObserver.ConnectionStatus (true, "");
								}
								catch (Exception e)
								{
									comObserver.ConnectionStatus (false, e.Message);
								}

							}
						}
						try
						{
							DataStatus[] dataStatus = server.GetDataStatus (dataOfInterest);

							FetchData[] fetchData = comObserver.TypesToFetch (dataStatus);

							if (fetchData != null)
							{
								ServerData serverData = server.FetchData (fetchData);

								if (serverData != null)
								{
									// serverData will hopefully always be != null (in case FetchData call failed and returned null)
									bool ret = comObserver.NewServerData (serverData);

									if (!ret)
									{
										// ret == false means there will be no more data
										Disconnect ();
										try
										{
											comObserver.ConnectionFinished ();	// Notify
										}
										catch
										{
										}
										return;
									}
								}
							}
							comObserver.ConnectionStatus (true, "");
							sleepTime = UPDATE_DATA_SLEEP_TIME;
						}
						catch (Exception e)
						{
							comObserver.ConnectionStatus (false, e.Message);
							sleepTime = NO_CONNECTION_SLEEP_TIME;// Setting sleeptime to larger value to avoid heavy CPU-load in case of no connection (available)
						}
						Thread.Sleep (sleepTime);
					}
				}
				else
				{
					comObserver.StartupError (resp);    // The same kind as ConnectionStatus erros, except the event is triggered only once. (The above error-handling while loop handles all other errors)
				}
			}
			catch (ThreadAbortException)
			{
				Disconnect ();
				return;
			}
		}

		// Disconnect automatically clears server. Clearing server is needed to make reconnects work.
		private void Disconnect ()
		{
			if (tcpChannel != null)
			{
				try
				{
					ChannelServices.UnregisterChannel (tcpChannel);
				}
				catch (Exception)
				{
				}
			}
			server = null;
		}

		/// <summary>
		/// Sets up the communication between server and client. Is called from Start.
		/// </summary>

		private string PrepareConnection ()
		{
			Disconnect ();

			IDictionary props = new Hashtable ();
			props ["port"] = 0;
			props ["name"] = Guid.NewGuid ().ToString (); // Anonyms names are needed when multiple connections are made to server
			props ["typeFilterLevel"] = TypeFilterLevel.Low;

			// create a binary sink prover (ie. conversion to binary), 
			// incoming calls are restricted to the low .NET type filter level
			try
			{
				clientSinkProvider = new BinaryClientFormatterSinkProvider ();
				serverSinkProvider = new BinaryServerFormatterSinkProvider ();
				serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

				// Create the channel. We have to state that anonymous names are to be allowed otherwise
				// no return call will be able to reach us.
				tcpChannel = new TcpChannel (props, clientSinkProvider, serverSinkProvider);
			}
			catch (Exception e)
			{
				return (e.Message);
			}

			// Register the channel. false = client.
			try
			{
				ChannelServices.RegisterChannel (tcpChannel, false);
			}
			catch (Exception e)
			{
				return (e.Message);
			}

			return "";
		}

		private string Connect ()
		{
			try
			{
				// Obtain interface pointing at remote object. Client (i.e. we) is given an object that implements the
				// interface that the server has but does not know any details about this object.
				// This object is only a proxy, i.e. calls to the interface methods will cause them to be
				// called at the server in an transparent manner and the return values given back to the caller.
				string url = string.Format ("tcp://{0}:{1}/RaceServer",
											conSettings.ServerIP,
											conSettings.ServerPort);

				// Obtain remote object
				server = (IServer)Activator.GetObject (typeof (IServer), url);
			}
			catch (Exception e)
			{
				// server == null here.
				return e.Message;
			}

			if (server == null)
			{
				return "Could not locate server";
			}
			return "";
		}

	}
}

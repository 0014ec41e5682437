/*
 * Owns the TCP channel that carries remote calls to the published ComServer. BeginRemoting
 * registers a channel named "ObriRio" on the given port if none exists, then publishes ComServer.
 * StopRemoting withdraws ComServer but keeps the channel, so a later BeginRemoting reuses it.
 * ShutDown also stops and unregisters the channel. The running flag turns repeated BeginRemoting
 * or StopRemoting calls into no-ops.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace ObriRio.CommunicationServer
{
    public class RemotingServer : MarshalByRefObject
    {
        private TcpChannel tcpChannel;
        /// <summary>
        /// Set by BeginRemoting and cleared by StopRemoting.
        /// </summary>
        private bool running = false;
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        public void ShutDown()
        {
            try
            {
                ComServer.StopRemoting();
                if (tcpChannel != null)
                {
                    // Looks up the registered channel by its name, "ObriRio", before it is
                    // unregistered.
                    IChannel chanToRemove = ChannelServices.GetChannel(tcpChannel.ChannelName);
                    tcpChannel.StopListening(null);
                    ChannelServices.UnregisterChannel(chanToRemove);
                }
            }
            finally
            {
                // Runs even if disconnecting or unregistering throws, so the next BeginRemoting
                // builds a new channel and a new ComServer.
                ComServer.RemoteInstance = null;
                tcpChannel = null;
            }
        }

        public void StopRemoting()
        {
            if (running)
            {
                ComServer.StopRemoting();
                // Clearing the instance makes the next ComServer.StartRemoting create a new object
                // with the provider passed then.
                ComServer.RemoteInstance= null;
                running = false;
            }
        }

        public void BeginRemoting(int portNumber, IDataProvider dataProvider)
        {
            if (running)
                return;

            // Built only on the first start or after ShutDown, so portNumber is ignored while a
            // channel already exists.
            if (tcpChannel == null)
            {
                IDictionary properties = new Hashtable();
                properties.Add("port", portNumber);
                properties.Add("name", "ObriRio");
                // Low limits which types the binary formatter will deserialize from incoming
                // calls.
                properties.Add("typeFilterLevel", TypeFilterLevel.Low);

                BinaryServerFormatterSinkProvider sinkProvider = new BinaryServerFormatterSinkProvider();
                sinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

                // Passing null as the client sink provider leaves the channel with its default
                // client sinks.
                tcpChannel = new TcpChannel(properties, null, sinkProvider);
                ChannelServices.RegisterChannel(tcpChannel, false);
            }

            ComServer.StartRemoting(dataProvider);
            running = true;
        }
    }
}

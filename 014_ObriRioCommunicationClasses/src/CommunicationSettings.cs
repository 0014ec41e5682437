/*
 * Supplies the WCF net.tcp settings that server and clients share: a binding with short timeouts,
 * a large message limit and no security, plus the service address built from a port alone or from
 * a host and port.
 */
using System;
using System.Net;
using System.ServiceModel;

namespace ObriRio.CommunicationClasses
{
    public static class CommunicationSettings
    {
        /// <summary>
        /// Each read builds a new binding instance, so a caller can change its copy without
        /// affecting other users.
        /// </summary>
        public static NetTcpBinding Binding
        {
            get
            {

                 NetTcpBinding binding = new NetTcpBinding
                {
                    CloseTimeout = TimeSpan.FromSeconds(5),
                    OpenTimeout = TimeSpan.FromSeconds(5),
                    SendTimeout = TimeSpan.FromSeconds(10),
                    ReceiveTimeout = TimeSpan.FromSeconds(10),
                    MaxReceivedMessageSize = 50000000,
                    Security = { Mode = System.ServiceModel.SecurityMode.None }
                };
                return binding;
            }
        }

        public static string GetBaseAddress(int port)
        {
            return String.Format("net.Tcp://localhost:{0}/ObriRioService", port);
        }

        public static EndpointAddress GetEndpointAddress(IPAddress address, int port)
        {
            return new EndpointAddress(String.Format("net.Tcp://{0}:{1}/ObriRioService", address, port));
        }
    }
}

/*
 * Base for the server communicators. It stores the live id and checksum that competition requests
 * carry, builds a WCF client on a BasicHttpBinding, and holds a helper that installs a certificate
 * check. Debug fields let subclasses return fixed answers instead of calling the service.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;


namespace ObriRio.LiveManager.ServerCommunication
{
    public abstract class CommunicationBase
    {
        private const Int32 DebugDelaySeconds = 10;
        private const Boolean UseDebugMode = false;
        /// <summary>
        /// When true, LiveDataCommunicator skips the server and returns fixed results.
        /// </summary>
        protected Boolean DebugMode;
        protected Int32 DebugDelay;
        protected Boolean ThrowException;
        protected readonly Int32 LiveId;
        protected readonly String Md5;

        public CommunicationBase()
        {
        }

        /// <summary>
        /// For communicators addressing one competition; the parameterless constructor leaves
        /// LiveId 0 and Md5 null.
        /// </summary>
        public CommunicationBase(Int32 liveId, String md5)
        {
            LiveId = liveId;
            Md5 = md5;
        }

        public static class CertificateHelper
        {
            public static void SetCertificatePolicy()
            {
                // Adds to a process-wide callback, so it applies to every HTTPS request in the
                // application, and each call adds one more handler.
                ServicePointManager.ServerCertificateValidationCallback += RemoteCertificateValidate;
            }

            /// <summary>
            /// Accepts a server certificate only when the platform reports no SSL policy errors.
            /// </summary>
            private static Boolean RemoteCertificateValidate(Object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
            {
                return error == SslPolicyErrors.None;
            }
        }

        /// <summary>
        /// Changes the process-wide ServicePointManager setting as a side effect before building
        /// the client.
        /// </summary>
        protected LiveManagerService.ILiveManagerService CreateAndInitilizeService()
        {
            // Allow the client send all requests without expect 100 header
            ServicePointManager.Expect100Continue = false;

            // Create the binding for service call
            var clientBinding = new BasicHttpBinding();

            // All four binding timeouts are set to ten minutes, replacing the binding defaults.
            clientBinding.SendTimeout = TimeSpan.FromMinutes(10d);
            clientBinding.ReceiveTimeout = TimeSpan.FromMinutes(10d);
            clientBinding.CloseTimeout = TimeSpan.FromMinutes(10d);
            clientBinding.OpenTimeout = TimeSpan.FromMinutes(10d);

            // Create the endpoint address for service call
            var clientEndPoint = new EndpointAddress("https://competition-feed.example/api");
            ObriRio.LiveManager.LiveManagerService.LiveManagerServiceClient proxy = new ObriRio.LiveManager.LiveManagerService.LiveManagerServiceClient(clientBinding, clientEndPoint);
            
            return proxy;
        }

        protected void ResolveDebugVersion()
        {
        }
    }
}

/*
 * Exposes an IDataProvider to remote clients through .NET Remoting and forwards their status and
 * fetch requests to it. StartRemoting creates one static ComServer if none exists and publishes it
 * under the URI "RaceServer". StopRemoting later uses the stored ObjRef to withdraw that instance.
 * The lifetime lease is disabled, so the object stays reachable until it is disconnected.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Remoting;
using ObriRio.CommunicationClasses;

namespace ObriRio.CommunicationServer
{
    public interface IDataProvider
    {
        DataStatus[] GetDataStatus(int dataOfInterest);
        ServerData FetchData(FetchData[] types);
    }

    public class ComServer : MarshalByRefObject, IServer
    {
        private IDataProvider dataProvider;
        public IDataProvider DataProvider
        {
            get
            {
                return dataProvider;
            }
        }

        public ComServer(IDataProvider dp)
        {
            dataProvider = dp;
        }

        /// <summary>
        /// Set by StartRemoting from RemotingServices.Marshal; StopRemoting reads it, so
        /// StartRemoting must have run first.
        /// </summary>
        public ObjRef marshalledObject;

        //
        // These here to support remotting only
        //
        public static ComServer RemoteInstance;

        /// <summary>
        /// An existing RemoteInstance is reused, so the dataProvider passed here is ignored until
        /// RemoteInstance is set back to null.
        /// </summary>
        public static void StartRemoting(IDataProvider dataProvider)
        {
            if (RemoteInstance == null)
                RemoteInstance = new ComServer(dataProvider);

            RemoteInstance.marshalledObject = RemotingServices.Marshal(RemoteInstance, "RaceServer");
        }

        public static void StopRemoting()
        {
            if (RemoteInstance == null)
                return;

            RemotingServices.Unmarshal(RemoteInstance.marshalledObject, false);
            RemotingServices.Disconnect(RemoteInstance);
        }

        /// <summary>
        /// Returning null gives an infinite lease, so the published object is not collected while
        /// idle.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Returns null when the constructor was given a null provider.
        /// </summary>
        public DataStatus[] GetDataStatus(int dataOfInterest)
        {
            if (dataProvider != null)
            {
                return dataProvider.GetDataStatus(dataOfInterest);
            }
            else
                return null;
        }

        public ServerData FetchData(FetchData[] types)
        {
            return dataProvider.FetchData(types);
        }
    }
}

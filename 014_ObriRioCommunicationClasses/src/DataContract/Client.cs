/*
 * Describes a connected client for the WCF service. Name, version, services, IP address, requested
 * data kinds and data status travel as data members.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using ObriRio.CommunicationClasses.ServiceContract;

namespace ObriRio.CommunicationClasses.DataContract
{
    [DataContract]
    public class Client
    {
        [DataMember]
        public int DataTypes { get; set; }
        [DataMember]
        public string ClientName { get; set; }
        [DataMember]
        public string ClientVersion { get; set; }
        [DataMember]
        public string ClientServices { get; set; }
        [DataMember]
        public string IpAddress { get; set; }
        [DataMember]
        public ClientDataStatus DataStatus { get; set; }

        /// <summary>
        /// The callback is not a data member, so it is never sent with the client.
        /// </summary>
        public ICompetitionClientCallback Callback { get; set; }




        public enum DataType { CompetitionStatus = 1, LocalDatabase = 2, Results = 4 };
    }
}

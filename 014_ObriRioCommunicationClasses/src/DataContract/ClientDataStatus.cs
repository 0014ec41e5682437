/*
 * Time stamps a client reports for the data it holds: competition status, local database, one per
 * results key, plus an Updated value. The results dictionary starts empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ObriRio.CommunicationClasses.DataContract
{
    [DataContract]
    public class ClientDataStatus
    {

        [DataMember]
        public long CompetitionStatusTimeStamp { get; set; }

        [DataMember]
        public long LocalDatabaseTimeStamp { get; set; }

        [DataMember]
        public Dictionary<string, long> ResultsTimeStamps { get; set; }

        [DataMember]
        public long  Updated { get; set; }

        public ClientDataStatus()
        {
            ResultsTimeStamps = new Dictionary<string,long>();
        }
    }
}

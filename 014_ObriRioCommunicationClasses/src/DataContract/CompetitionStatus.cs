/*
 * Data contract carrying the counts Results, Dnf, Dsq, Dns, Open and DsqSuggestion for the
 * competition.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;


namespace ObriRio.CommunicationClasses.DataContract
{
    [DataContract]
    public class CompetitionStatus
    {
        [DataMember]
        public long Updated { get; private set; }

        [DataMember]
        public int Results { get; set; }

        [DataMember]
        public int Dnf { get; set; }

        [DataMember]
        public int Dsq { get; set; }

        [DataMember]
        public int Dns { get; set; }

        [DataMember]
        public int Open { get; set; }

        [DataMember]
        public int DsqSuggestion { get; set; }

        public CompetitionStatus()
        {
            // The creation time is stamped in ticks. Deserialization skips constructors, so a
            // received status keeps the sender's stamp.
            Updated = DateTime.Now.Ticks;
        }
    }
}

/*
 * Wraps local competition data for clients. Updated mirrors the data's own time stamp, is 0 when
 * no data is set, and is not itself sent.
 */
using System.Runtime.Serialization;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses.DataContract
{
    [DataContract]
    public class LocalDatabase
    {
        [DataMember]
        public LocalCompetitionData CompetitionData { get; set; }

        public long Updated
        {
            get {

                if (CompetitionData != null)
                {
                    return CompetitionData.Updated;
                }
                else
                {
                    return 0;
                }
            }
        }

    }
}

/*
 * Serializable bundle returned by IServer.FetchData: a local competition database, its
 * CompetitionStatus, and a list of CategoryPrints that the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses {
    [Serializable()]
    public class ServerData {
        public LocalCompetitionData localDb;
        public CompetitionStatus competitionStatus;
        public List<CategoryPrints> results;

        public ServerData() {
            results = new List<CategoryPrints>();
        }
    }
}

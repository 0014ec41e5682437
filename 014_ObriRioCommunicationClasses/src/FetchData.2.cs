/*
 * Serializable request pairing a DataStatus.Types value with a data string; arrays of these come
 * from ICommunicationObserver.TypesToFetch and go to IServer.FetchData.
 */
using System;

namespace ObriRio.CommunicationClasses {
    [Serializable()]
    public class FetchData {
        private string data;
        private DataStatus.Types type;

        public string Data {
            get {
                return data;
            }
        }

        public DataStatus.Types Type {
            get {
                return type;
            }
        }

        #region Constructors
        public FetchData(DataStatus.Types type, string data) {
            this.type = type;
            this.data = data;
        }

        #endregion
    }
}

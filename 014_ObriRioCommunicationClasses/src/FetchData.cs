/*
 * Immutable serializable pair of a data kind and its string payload, both fixed in the
 * constructor, so a receiver can pick how to read the text from its kind.
 */
using System;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class FetchData
    {
        private string data;
        private DataStatus.Types type;


        public string Data
        {
            get { return data; }
        }


        public DataStatus.Types Type
        {
            get { return type; }
        }


        public FetchData(DataStatus.Types type, string data)
        {
            this.type = type;
            this.data = data;
        }
    }
}

/*
 * Holds one wakeup message: its ids, type name, payload text and status. It is built either from a
 * DbWakeupMessage row, copying every field, or through CreateMessage from just a type and payload.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class WakeupMessage
    {
        private int id;
        private int serverId;        
        private string wakeupType = "";
        private string wakeupMessageString = "";
        private int status;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int ServerId
        {
            get { return serverId; }
            set { serverId = value; }
        }
        
        public string WakeupType
        {
            get { return wakeupType; }
            set { wakeupType = value; }
        }

        public string WakeupMessageString
        {
            get { return wakeupMessageString; }
            set { wakeupMessageString = value; }
        }

        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Copies all five fields of the row through the property setters.
        /// </summary>
        public WakeupMessage(DbWakeupMessage dbWakeupMessage)
        {
            this.Id = dbWakeupMessage.ID;
            this.ServerId = dbWakeupMessage.SERVERID;
            this.WakeupType = dbWakeupMessage.WAKEUPTYPE;
            this.WakeupMessageString = dbWakeupMessage.WAKEUPMESSAGE;
            this.Status = dbWakeupMessage.STATUS;
        }

        /// <summary>
        /// Private, so outside code must use either the row constructor or CreateMessage.
        /// </summary>
        private WakeupMessage()
        {
            // Dummied constructor...
        }

        /// <summary>
        /// Sets only the type and payload; Id, ServerId and Status keep the int default of 0.
        /// </summary>
        public static WakeupMessage CreateMessage(string wakeupType, string wakeupMessageString)
        {
            WakeupMessage w = new WakeupMessage();

            w.wakeupType = wakeupType;
            w.wakeupMessageString = wakeupMessageString;
            return w;
        }
    }
}

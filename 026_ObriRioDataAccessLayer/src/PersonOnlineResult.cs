/*
 * Carries one online result: the result value a person has at one control point, with its order
 * number and competition id. It is filled either from a DbPersonOnlineResult row or by copying
 * another instance.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class PersonOnlineResult
    {
        /// <summary>
        /// Starts at -1, but both constructors overwrite it with the source id.
        /// </summary>
        private int id = -1;

        public int CompetitionId { get; set; }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        private int orderNumber;
        public int OrderNumber
        {
            get
            {
                return orderNumber;
            }
            set
            {
                orderNumber = value;
            }
        }

        private int personId;
        public int PersonId
        {
            get
            {
                return personId;
            }
            set
            {
                personId = value;
            }
        }

        private int controlpointId;
        public int ControlpointId
        {
            get
            {
                return controlpointId;
            }
            set
            {
                controlpointId = value;
            }
        }

        private int result;
        public int Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// Copies each column of the database row into the matching property.
        /// </summary>
        public PersonOnlineResult(DbPersonOnlineResult dbOnlineResult)
        {
            Id = dbOnlineResult.ID;
            OrderNumber = dbOnlineResult.ORDERNUMBER;
            PersonId = dbOnlineResult.PERSONID;
            ControlpointId = dbOnlineResult.CONTROLPOINTID;
            Result = dbOnlineResult.RESULT;
            CompetitionId = dbOnlineResult.COMPETITION_ID;
        }

        /// <summary>
        /// Copies all six values, Id included, so the copy carries the same Id as the source.
        /// </summary>
        public PersonOnlineResult(PersonOnlineResult onlineResult)
        {
            Id = onlineResult.Id;
            OrderNumber = onlineResult.OrderNumber;
            PersonId = onlineResult.PersonId;
            ControlpointId = onlineResult.ControlpointId;
            Result = onlineResult.Result;
            CompetitionId = onlineResult.CompetitionId;
        }
    }
}

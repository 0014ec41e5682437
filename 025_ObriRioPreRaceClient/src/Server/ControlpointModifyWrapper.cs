/*
 * Carries replacement punch codes for one control, matched by ControlpointId. UpdateLocalDb copies
 * the list into the control and passes it to every course, and ControlCode is not read there.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class ControlpointModifyWrapper
    {
        public int ControlpointId { get; private set; }
        public string ControlCode { get; private set; }
        public List<int> NewPunchCodes { get; private set; }

        public ControlpointModifyWrapper(int controlpointId, string controlCode, List<int> newPunchCodes)
        {
            ControlpointId = controlpointId;
            ControlCode = controlCode;
            NewPunchCodes = newPunchCodes;
        }
    }
}

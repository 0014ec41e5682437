/*
 * Returns a fixed four-row punch list for the card reader view.
 */
using System;
using System.Collections.Generic;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockCardReaderPunchesService : ICardReaderPunchesService
    {
        public IReadOnlyCollection<PunchInfo> GetPunchData()
        {
            // A new list on each call, with one row for each SplitType used here (Extra, Missing,
            // Ok, Reader), ControlOrder 1 to 4 and punch and result times equal to the order.
            return new List<PunchInfo>
                {
                    new PunchInfo {ControlOrder = 1, ControlCode = "-", PunchCode = "91", PunchTime = 1, ResultTime = 1, Type = PunchInfo.SplitType.UnknownExtra},
                    new PunchInfo {ControlOrder = 2, ControlCode = "92", PunchCode = "X", PunchTime = 2, ResultTime = 2, Type = PunchInfo.SplitType.Missing},
                    new PunchInfo {ControlOrder = 3, ControlCode = "93", PunchCode = "93", PunchTime = 3, ResultTime = 3, Type = PunchInfo.SplitType.TheCorrectOne},
                    new PunchInfo {ControlOrder = 4, ControlCode = "M", PunchCode = "100", PunchTime = 4, ResultTime = 4, Type = PunchInfo.SplitType.Reader}
                };
        }

        public void RegisterDataReceiver(Action<IReadOnlyCollection<PunchInfo>> onNewDataReceived)
        {
            throw new NotImplementedException();
        }
    }
}

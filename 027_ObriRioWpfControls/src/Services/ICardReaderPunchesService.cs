/*
 * Source of card punch rows for the card reader punches view.
 */
using System;
using System.Collections.Generic;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface ICardReaderPunchesService
    {
        IReadOnlyCollection<PunchInfo> GetPunchData();
        /// <summary>
        /// Registers the callback that receives each new punch list.
        /// </summary>
        void RegisterDataReceiver(Action<IReadOnlyCollection<PunchInfo>> onNewDataReceived);
    }
}

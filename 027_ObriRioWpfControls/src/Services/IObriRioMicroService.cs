/*
 * Device service of the ObriRio Micro view: lists serial ports and sends the current time to the
 * device.
 */
using System;
using System.Collections.Generic;
using ObriRio.UtilityClasses;

namespace ObriRio.WpfControls.Services
{
    public interface IObriRioMicroService
    {
        IEnumerable<ComPort> GetComPorts();
        /// <summary>
        /// replyCallback gets true/false for the send result, or null with the device's reply.
        /// </summary>
        void SendCurrentTimeAsync(ComPort comPort, Action<bool?, string> replyCallback);
        void Timeout();
        void CloseButtonPressed();
    }
}

/*
 * Stands in for the device service that sets a device clock over a COM port, with a fixed port
 * list and a delayed successful reply.
 */
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockObriRioMicroService : IObriRioMicroService
    {
        public IEnumerable<ComPort> GetComPorts()
        {
            yield return new ComPort { FriendlyName="COM1", Port = 1, ShortName="COM1"};
            yield return new ComPort { FriendlyName = "COM2", Port = 2, ShortName = "COM2" };
            yield return new ComPort { FriendlyName = "COM3", Port = 3, ShortName = "COM3" };
            yield return new ComPort { FriendlyName = "COM4", Port = 4, ShortName = "COM4"};
        }

        /// <summary>
        /// Returns immediately; a background task waits three seconds and then calls replyCallback
        /// with true and the local time, on the task's thread rather than the caller's.
        /// </summary>
        public void SendCurrentTimeAsync(ComPort comPort, Action<bool?, string> replyCallback)
        {
            Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(3000);
                    replyCallback(true, "Current Time is " + DateTime.Now.ToString());
                });
        }

        /// <summary>
        /// Timeout and CloseButtonPressed do nothing here.
        /// </summary>
        public void Timeout()
        {
            
        }

        public void CloseButtonPressed()
        {

        }
    }
}

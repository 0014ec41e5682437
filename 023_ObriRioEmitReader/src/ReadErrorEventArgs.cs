/*
 * Carries a parser failure as either a message or an exception.
 */
using System;

namespace ObriRio.EmitReader
{
    public class ReadErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }

        public Exception Exception { get; set; }

    }
}

/*
 * Receives the reader control's COM event callbacks and relays each one to the parent through its
 * raise methods. It wraps the arguments in an event object that handlers can modify.
 */
using System.Runtime.InteropServices;

namespace AxZalriVia
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AxZalriViaEventMulticaster : ZalriVia.__ZalriVia
    {
        private AxZalriVia parent;

        public AxZalriViaEventMulticaster(AxZalriVia parent)
        {
            this.parent = parent;
        }

        public virtual void ReceiveComplete(ref string command)
        {
            __ZalriVia_ReceiveCompleteEvent e = new AxZalriVia.__ZalriVia_ReceiveCompleteEvent(command);
            parent.RaiseOnReceiveComplete(parent, e);
            // Copies the handler's possibly changed command back into the ref argument, so the
            // control receives the new value.
            command = e.command;
        }

        public virtual void Error(ref string no, ref string description)
        {
            __ZalriVia_ErrorEvent e = new AxZalriVia.__ZalriVia_ErrorEvent(no, description);
            parent.RaiseOnError(parent, e);
            // Both fields are written back after the handlers have run.
            no = e.no;
            description = e.description;
        }
    }
}

/*
 * Passes ReceiveComplete and Error calls to the parent AxZalriVia's RaiseOnReceiveComplete and
 * RaiseOnError, sending the arguments in an event object and reading them back afterwards so
 * handlers can change what the caller receives.
 */
namespace AxZalriVia {
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxZalriViaEventMulticaster : ZalriVia.__ZalriVia {
        
        private AxZalriVia parent;
        
        public AxZalriViaEventMulticaster(AxZalriVia parent) {
            this.parent = parent;
        }
        
        public virtual void ReceiveComplete(ref string command) {
            __ZalriVia_ReceiveCompleteEvent e = new __ZalriVia_ReceiveCompleteEvent(command);
            this.parent.RaiseOnReceiveComplete(this.parent, e);
            // Copying back after the raise returns any value a handler put in e.command to the
            // caller through the ref parameter.
            command = e.command;
        }
        
        public virtual void Error(ref string no, ref string description) {
            __ZalriVia_ErrorEvent e = new __ZalriVia_ErrorEvent(no, description);
            this.parent.RaiseOnError(this.parent, e);
            no = e.no;
            description = e.description;
        }
    }
}

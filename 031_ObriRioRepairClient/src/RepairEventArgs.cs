/*
 * Event data holding an exception and an error text, which is empty unless given to the
 * constructor.
 */
using System;

namespace ObriRio.RepairClient
{
  public class RepairEventArgs : EventArgs
  {
    public Exception ex;
    public string errorText = "";

    public RepairEventArgs()
    { }

    public RepairEventArgs(string errorText)
    {
      this.errorText = errorText;
    }
  }
}

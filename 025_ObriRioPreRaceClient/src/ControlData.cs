/*
 * Pairs a leg length with either a resolved Controlpoint or a raw control code string; each
 * constructor fills only one of the two, leaving the other null.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    public class ControlData
    {
        public Controlpoint cp;
        public double length;
        public string controlpoint;
        public ControlData(Controlpoint cp, double length)
        {
            this.cp=cp;
            this.length=length;
        }
        public ControlData(string controlpoint, double length)
        {
            this.controlpoint = controlpoint;
            this.length = length;
        }
    }
}

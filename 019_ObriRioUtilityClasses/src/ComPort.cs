/*
 * A serial port offered for selection: its number, the name shown to the user and the short
 * "COMn" name.
 */
namespace ObriRio.UtilityClasses
{
    public class ComPort
    {
        public short Port { get; set; }

        public string FriendlyName { get; set; }

        public string ShortName { get; set; }

        public override string ToString()
        {
            return FriendlyName;
        }
    }
}

/*
 * One row of the card reader punch list: the course control, the punch matched to it and how the
 * two relate (correct, missing, extra, or the reader row).
 */
namespace ObriRio.WpfControls.Models
{
    public class PunchInfo
    {
        public enum SplitType
        {
            TheCorrectOne,
            Missing,
            UnknownExtra,
            Reader
        }

        public int ControlOrder { get; set; }
        public string ControlCode { get; set; }
        public string PunchCode { get; set; }
        public int PunchTime { get; set; }
        public int ResultTime { get; set; }
        public SplitType Type { get; set; }
    }
}

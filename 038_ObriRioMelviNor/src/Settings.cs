/*
 * Turns the process's nine positional command-line arguments into a Settings object, and back into
 * an argument string for tests. Parsing is all or nothing: a wrong count or any conversion error
 * gives null. Two sentinels are normalised: "0" for the ELink serial and "0" for the control point
 * both become empty strings. The rest of the program tests the empty serial to choose serial-port
 * mode over ELink polling.
 */
using System;
using System.Linq;

namespace ObriRio.MelviNor {
    /// <summary>
    /// This class represent the input arguments to the process. 
    /// 
    /// { Folder: "C:\folder\Cards"} {Timing Accuracy: 100} {ReaderType: FinishLine|SplitPoint} {BadgeType: Emit|EmiTag|SportIdent4800|SportIdent38400} {Read Mode: FullContent|FullContentWithBadgeNumberOnly} {ComPort: 1 | 2 | 3 ...} {ControlPoint: "0" | "1" | "2" ...} {CardCanBeReadMultipleTimes: "false"} {elinkSerialNumber: "" | "954" | "1454" ...}
    /// 
    /// { Folder }                               The folder where the card content should be written to as *.CSV file.
    /// { Timing Setup }                         Controller Rounding  
    /// { ReaderType }                           FinishLine or Splitpoint reader. Only significant where cardnumber is used as punchcode!
    /// { BadgeType }                            Emit 1.9c, EmitTag, SportIdent or Result
    /// { Read Mode }                            FullContent or FullContentWithBadgeNumberOnly
    /// { ComPort }                              The port which the controller is connected to.
    /// { ControlPoint }                         The control point. If specified this value is written to all cards. Normally status of controlpoint is enough.
    /// { CardCanBeReadMultipleTimes }           If a card is already read, should the card be read again? Only significant for splittimes
    /// { elinkSerialNumber }                    Only for use when online mode is elink
    /// </summary>
    public class Settings {
        /// <summary>
        /// The control point argument that means none; it is stored as an empty string.
        /// </summary>
        public const string EmptyControlPoint = "0";

        /// <summary>
        /// The folder where the card content should be written to as *.CSV file.
        /// </summary>
        public string FolderWhereCardContentIsWrittenTo { get; set; }

        /// <summary>
        /// Timing Accuracy
        /// </summary>
        /// <value></value>
        public int TimingAccuracy { get; private set; }

        public ReaderTypes ReaderType { get; private set; }

        public BadgeTypes BadgeType { get; private set; }

        public ReadModes ReadMode { get; private set; }

        /// <summary>
        /// The serialport that the controller is connected to.
        /// </summary>
        public short ComPort { get; private set; }

        /// <summary>
        /// The controlpointcode. If specified this value is written to 
        /// all cards. Normally Status of controlpoint is enough.
        /// </summary>
        public string ControlPoint { get; private set; }

        /// <summary>
        /// If a card is already read, should the card be read again?
        /// </summary>
        /// <value></value>
        public bool CardCanBeReadMultipleTimes { get; private set; }

        /// <summary>
        /// The serial number of the simulated/physical controller that the registrations will be read from.
        /// </summary>
        public string ELinkSerialNumber { get; private set; }

        /// <summary>
        /// Private, so instances come only from CreateSettingsFromCommandLineArgs.
        /// </summary>
        private Settings() {
        }

        /// <summary>
        /// Example: a folder, then "100", "FinishLine", "Emit", "FullContent", "3", "0", "false"
        /// and "0" give accuracy 100, port 3, no control point, one reading per card, and
        /// serial-port mode.
        /// </summary>
        public static Settings CreateSettingsFromCommandLineArgs(string[] args) {
            // "{Folder}" "{TimingAccuracy}" "{ReaderType}" "{BadgeType}" "{ReadMode}" "{ComPort}" "{ControlPoint}" "{cardCanBeReadMultipleTimes}" "{elinkSerialNumber}"
            if (args == null || args.Length != 9) {
                // Any count other than nine, including a null array, is rejected before parsing
                // starts.
                return null;
            }
            try {
                var result = new Settings();
                result.FolderWhereCardContentIsWrittenTo = args[0];
                // Convert.ToInt32 throws on non-numeric text, and the catch turns that into null;
                // the same holds for every conversion below.
                result.TimingAccuracy = Convert.ToInt32(args[1]);
                // Enum.Parse here is case-sensitive and also accepts numeric text, so "1" for the
                // badge type yields Emit.
                result.ReaderType = (ReaderTypes)Enum.Parse(typeof(ReaderTypes), args[2]);
                result.BadgeType = (BadgeTypes)Enum.Parse(typeof(BadgeTypes), args[3]);
                result.ReadMode = (ReadModes)Enum.Parse(typeof(ReadModes), args[4]);
                // Values outside the short range, such as 40000, throw and therefore give null.
                result.ComPort = Convert.ToInt16(args[5]);
                result.ControlPoint = args[6];
                // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text
                // gives null.
                result.CardCanBeReadMultipleTimes = Convert.ToBoolean(args[7]);
                result.ELinkSerialNumber = args[8] == "0" ? string.Empty : args[8];
                // Done after assignment, so a control point of "0" ends up empty, the same as
                // none.
                if (result.ControlPoint == EmptyControlPoint) result.ControlPoint = string.Empty;
                return result;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// This function is created for testing purposes ONLY in order to
        /// use this class as command arguments to the process.
        /// </summary>
        public static string CreateSettingsAsString(string folderWhereCardContentIsWrittenTo, int timingAccuracy, ReaderTypes readerType, BadgeTypes badgeType, ReadModes readMode, short comPort, string controlPoint, bool cardCanBeReadMultipleTimes, string elinkSerialNumber) {
            // Writes the values in parse order and quotes only the folder; an empty or whitespace
            // ELink serial is written as "0", which parsing turns back into empty.
            return string.Format("\"{0}\" {1} {2} {3} {4} {5} {6} {7} {8}", folderWhereCardContentIsWrittenTo, timingAccuracy, readerType, badgeType, readMode, comPort, controlPoint, cardCanBeReadMultipleTimes.ToString(), String.IsNullOrWhiteSpace(elinkSerialNumber) ? "0" : elinkSerialNumber);
        }

        /// <summary>
        /// The names are what the command line must spell; SportIdent4800 and SportIdent38400
        /// select the SportIdent reader, and the others select the Emit reader.
        /// </summary>
        public enum BadgeTypes { Emit = 1, EmiTag = 2, SportIdent4800 = 3, SportIdent38400 = 4, ObriRioMicro = 5, ObriRioPro = 6, FinishServer = 7, JanIt = 8, LiveOResults = 9, Orienteering = 10 }
        public enum ReadModes { FullContent = 1, FullContentWithBadgeNumberOnly = 2, ReadOnceIfOther = 3, ReadMultiple = 4 }
        /// <summary>
        /// No explicit values are given, so FinishLine is 0 and SplitPoint is 1.
        /// </summary>
        public enum ReaderTypes { FinishLine, SplitPoint, ObriRioPro, EmitReader }
    }
}

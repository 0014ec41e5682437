/*
 * Reads the text protocol of an Emitag box. Start cuts the byte stream into messages framed by
 * 0x02 and 0x03, and ParseBuffer splits each message into tab-separated fields. A message naming
 * ECU, ECB or ETS only switches the parser's mode. That mode persists in _currentMode and decides
 * how later messages are read. In ECU mode ParseCardRead builds a full punch list, and in ECB and
 * ETS modes ParseECBorETS reports a single code and time; both format a line with FormatEmitLine
 * and raise the badge event through SendData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ObriRio.EmitReader
{
    /// <summary>
    /// This class is used to handle the byte stream for ETicming data. ETiming data is easy a block of text. 
    /// </summary>
    class EmitagParser : DataParser
    {
        /// <summary>
        /// Each tab-separated field starts with one of these letters, which names its content.
        /// </summary>
        private const string CARD_FIELD = "N";
        private const string CODE_FIELD = "C";
        private const string TIME_FIELD = "T";
        private const string PUNCH_FIELD = "P";

        /// <summary>
        /// Unset is the initial value, and until a mode message arrives ParseBuffer discards every
        /// message.
        /// </summary>
        private enum Modes { Unset, ETS, ECB, ECU }

        private Modes _currentMode;

        /// <summary>
        /// Checks if we are setting an operation mode.
        /// </summary>
        /// <param name="fields">The split EmitString</param>
        private bool ReadMode(string[] fields)
        {
            // A message with more than ten fields is treated as data, never as a mode switch.
            if (fields != null && fields.Length > 10)
            {
                return false;
            }

            // Fields are checked in order, and within one field ECU is tested before ECB and ETS;
            // the mode is logged only when it changes.
            foreach (string field in fields)
            {
                if (field.Contains("ECU"))
                {
                    if (_currentMode != Modes.ECU)
                    {
                        _currentMode = Modes.ECU;
                        Log("EmitagParser Mode set to ECU");
                    }
                    return true;
                }
                else if (field.Contains("ECB"))
                {
                    if (_currentMode != Modes.ECB)
                    {
                        _currentMode = Modes.ECB;
                        Log("EmitagParser Mode set to ECB");
                    }
                    return true;
                }
                else if (field.Contains("ETS"))
                {
                    if (_currentMode != Modes.ETS)
                    {
                        _currentMode = Modes.ETS;
                        Log("EmitagParser Mode set to ETS");
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parse EmitagString
        /// </summary>
        /// <param name="buffer">The EmitagString</param>
        /// <param name="readTime">The card readtime. This will not be so precise, but
        /// for now that does not matter.</param>
        private void ParseBuffer(List<byte> buffer, DateTime readTime)
        {
            // The fields of the EMITAG message are separated by tabs.
            string doc = Encoding.ASCII.GetString(buffer.ToArray());
            string[] fields = doc.Split('\t');

            if (ReadMode(fields))
            {
                return;
            }

            switch (_currentMode)
            {
                case Modes.ECU:
                    ParseCardRead(fields, readTime);
                    break;
                case Modes.ECB:
                    ParseECBorETS(fields, readTime);
                    break;
                case Modes.ETS:
                    ParseECBorETS(fields, readTime);
                    break;
            }
        }

        private void ParseCardRead(string[] fields, DateTime readTime)
        {
            SortedDictionary<int, string> punches = new SortedDictionary<int, string>();
            bool bValidCard = false;
            int card = 0;
            string field = "";

            foreach (string originalField in fields)
            {
                field = originalField.Trim();
                if (field.StartsWith(CARD_FIELD))
                {
                    // A card field whose text is not a number throws, and Start logs the whole
                    // message.
                    card = Convert.ToInt32(field.Substring(1).Trim());
                }
                else if (field.StartsWith("P"))
                {
                    bValidCard = true;

                    // A punch field has the form P<index>-<code>-<time>. The index is the text
                    // before the first dash, and the value keeps code and time, e.g.
                    // P4-31-00:10:05 gives index 4 and value 31-00:10:05.
                    int separatorIndex = field.IndexOf("-");
                    int cpIndex = Convert.ToInt32(field.Substring(1, separatorIndex - 1));
                    string cpValue = field.Substring(separatorIndex + 1);

                    // A value with code 65534 adds no punch; it overwrites the punch at the
                    // previous index, keeping that punch's code and taking this time. For example,
                    // 3 -> 31-00:10:05 followed by P4-65534-00:10:07 leaves 3 -> 31-00:10:07.
                    // Without a previous index the value is dropped.
                    if (cpValue.Contains("65534" + "-"))
                    {
                        if (punches.ContainsKey(cpIndex - 1))
                        {
                            string last = punches[cpIndex - 1];
                            string lastCpValue = last.Substring(0, last.IndexOf("-"));

                            punches[cpIndex - 1] = cpValue.Replace("65534", lastCpValue);
                        }
                    }
                    else
                    {
                        // A repeated index makes Add throw, which abandons the message.
                        punches.Add(cpIndex, cpValue);
                    }
                }
            }

            if (bValidCard)
            {
                string checkPointStringList = "";
                string previousControlCode = "";
                bool validCard = false;

                // Punches are walked in index order, and a code equal to the last kept one or
                // above 253 is skipped.
                foreach (KeyValuePair<int, string> punch in punches)
                {
                    fields = punch.Value.Split('-');
                    string controlCode = fields[0]; //Control code
                    if (controlCode != previousControlCode && Convert.ToInt32(controlCode) <= 253)
                    {
                        previousControlCode = controlCode;
                        string punchtime = fields[1]; //Punch time
                        // TimeSpan.Parse throws on a malformed time, which ends the whole message.
                        TimeSpan cardTime = TimeSpan.Parse(punchtime);
                        int time = ObriRio.CalculationManager.CalculationsHandler.GetTime(cardTime, _timingAccuracy);

                        // controlCode is a string, so the 000 pattern leaves it as received
                        // instead of padding it.
                        checkPointStringList += string.Format(",{0:000},{1:00000}", controlCode, time);
                        // Code 250 ends the list, and any punches after it are ignored. Only a
                        // list that reaches 250 raises the event; otherwise the line is just
                        // logged.
                        if (controlCode == "250")
                        {
                            // Found finish
                            validCard = true;
                            break;
                        }
                    }
                }

                string emitLine = FormatEmitLine(readTime, card, 0, 0, checkPointStringList, new string('X', 1));
                if (validCard)
                {
                    SendData(emitLine, card);
                }
                else
                {
                    Log("250 not found: " + emitLine);
                }
            }
        }

        /// <summary>
        /// Parse an ES or ES+ card.
        /// </summary>
        /// <param name="fields"></param>
        private void ParseECBorETS(string[] fields, DateTime readTime)
        {
            int card = 0;
            string controlCode = "";
            string cardTimestring = "";
            string field = "";
            int fieldCounter = 0;
            string inputString = "";
            TimeSpan cardTime = TimeSpan.MinValue;

            foreach (string inputField in fields)
            {
                inputString += inputField;
                field = inputField.Trim();

                // The three fields may come in any order, and each recognised field adds one to
                // fieldCounter.
                if (field.StartsWith(CARD_FIELD))
                {
                    // Card number ( N53)
                    card = Convert.ToInt32(field.Substring(1).Trim());
                    ++fieldCounter;
                }
                else if (field.StartsWith(CODE_FIELD))
                {
                    // Get control code.
                    controlCode = field.Substring(1).Trim();
                    ++fieldCounter;
                }
                else if (field.StartsWith(TIME_FIELD))
                {
                    // Get the card time
                    cardTimestring = field.Substring(1).Trim();

                    // An unreadable time stops the scan before the counter reaches three, so the
                    // message is logged as invalid.
                    if (!TimeSpan.TryParse(cardTimestring, out cardTime))
                        break;

                    ++fieldCounter;
                }


                // Once three fields are counted, one line of type O is sent, holding a zero punch
                // followed by this code and time, and the rest of the message is ignored.
                if (fieldCounter >= 3)
                {
                    string checkPointStringList = string.Format(",{0:000},{1:00000}", 0, 0);
                    int time = ObriRio.CalculationManager.CalculationsHandler.GetTime(cardTime, _timingAccuracy);
                    checkPointStringList += string.Format(",{0:000},{1:00000}", controlCode, time);

                    string emitLine2 = FormatEmitLine(readTime, card, 0, 0, checkPointStringList, "O");

                    SendData(emitLine2, card);
                    break;
                }
            }

            if (fieldCounter < 3)
            {
                Log("EmitagParser::ParseECBorETS() : Invalid message: " + inputString);
            }
        }

        /// <summary>
        /// Runs until its thread is stopped, polling the shared queue every 100 ms.
        /// </summary>
        public override void Start()
        {
            List<byte> emitagString = new List<byte>();
            List<byte> inputBytes = new List<byte>();
            DateTime classTime = DateTime.MinValue;

            while (true)
            {
                AddBytesAndClear(inputBytes);
                for (int i = 0; i < inputBytes.Count; i++)
                {
                    // 0x02 opens a message: bytes collected so far are dropped, and the read time
                    // is taken when this start byte is scanned.
                    if (inputBytes[i] == 0x02)
                    {
                        emitagString.Clear();
                        classTime = DateTime.Now;
                    }
                    else if (inputBytes[i] == 0x03)
                    {
                        // Bytes up to 0x03 are removed and the scan restarts at index 0, so bytes
                        // of an unfinished message stay in inputBytes for the next pass.
                        inputBytes.RemoveRange(0, i + 1);
                        i = -1;

                        try
                        {
                            // Any parsing exception is logged with the message bytes, and scanning
                            // continues with the next message.
                            ParseBuffer(emitagString, classTime);
                        }
                        catch (Exception e)
                        {
                            Log("EmitagParser", "ParseBuffer", e, emitagString);
                        }
                    }
                    else
                    {
                        emitagString.Add(inputBytes[i]);
                    }
                }
                Thread.Sleep(100);
            }
        }
    }
}

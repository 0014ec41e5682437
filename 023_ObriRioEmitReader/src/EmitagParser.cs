/*
 * Decodes a text protocol in which each frame sits between 0x02 and 0x03 bytes and holds
 * tab-separated fields. Start polls the shared buffer, cuts out frames and hands each one to
 * ParseBuffer. ParseBuffer either records a mode change or, once a mode is known, routes the frame
 * to the card-read parser or the single-punch parser. The mode persists across frames in
 * _currentMode, so data frames that arrive before any mode frame are dropped. The two data parsers
 * build lines with FormatEmitLine and report them through SendData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ObriRio.UtilityClasses;


namespace ObriRio.EmitReader
{
    class EmitagParser : DataParser
    {
        private const string CARD_FIELD = "N";        
        private const string CODE_FIELD = "C";        
        private const string TIME_FIELD = "T";        
        private const string PUNCH_FIELD = "P";
        
        enum Modes
        {
            Unset,
            ETS,
            ECB,
            ECU,
            eScan
        }

        /// <summary>
        /// Stays Unset until a mode frame arrives; while it is Unset, ParseBuffer ignores data
        /// frames.
        /// </summary>
        Modes _currentMode = Modes.Unset;


        /// <summary>
        /// A frame with more than ten fields is never taken as a mode frame. Fields are checked in
        /// order, and each field is tested for ECU, eScan, ECB and ETS in that order. The first
        /// match sets the mode, logs only when the mode actually changes, and returns true so the
        /// frame is not parsed as data.
        /// </summary>
        private bool ReadMode(string[] fields)
        {
            if (fields != null && fields.Length > 10) return false;

            foreach (var field in fields)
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
                else if (field.Contains("eScan"))
                {
                    if (_currentMode != Modes.eScan)
                    {
                        _currentMode = Modes.eScan;
                        Log("EmitagParser Mode set to eScan");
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

        private void ParseBuffer(List<byte> buffer, DateTime readTime)
		{   
			//ASCII version got whole string
            var s = Encoding.ASCII.GetString(buffer.ToArray());


            // Empty entries are dropped, so repeated tabs do not produce blank fields.
            var fields = s.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                if (ReadMode(fields)) return;

                switch (_currentMode)
                {
                    case Modes.ECU:
                    case Modes.eScan:
                        ParseCardRead(fields, readTime);
                        break;
                    case Modes.ECB:
                        ParseECBorETS(fields, readTime);
                        break;
                    case Modes.ETS:
                        ParseECBorETS(fields, readTime);
                        break;
                    default:
                        break;
                }
            }
            catch 
            {
                // Logs the decoded fields joined with commas, then rethrows so that Start can log
                // the raw bytes and raise the error event.
                Log("EmitagParser::ParseBuffer() : fields: " + fields.Aggregate("", (current, field) => current + (field + ",")));
                throw;
            }
		}

        /// <summary>
        /// Takes the card number from an N field and punches from P fields keyed by position, then
        /// emits one "X" line in position order. A P field is split at its first dash, so in
        /// P3-45-&lt;time&gt; the position is 3 and the stored value is 45-&lt;time&gt;. If a
        /// position repeats within a frame, Add throws and the whole frame is aborted.
        /// </summary>
        private void ParseCardRead(string[] fields, DateTime readTime)
        {
            SortedDictionary<int, string> punchfields = new SortedDictionary<int, string>(); ;
            bool punchFieldFound = false;
            bool cardFound = false;
            int card = 0;
            string field = "";

            foreach (var f in fields)
            {
                field = f.Trim();

                if (field.StartsWith(CARD_FIELD))
                {
                    card = Convert.ToInt32(field.Substring(1).Trim());
                    cardFound = true;

                }
                else if (field.StartsWith(PUNCH_FIELD))
                {
                    punchFieldFound = true;
                    int manDivPos = f.IndexOf("-");
                    int manPos = Convert.ToInt32(field.Substring(1, manDivPos - 1));
                    string newfield = field.Substring(manDivPos + 1);

                    // A value containing 65534- adds no punch. Instead it rewrites the entry at
                    // the previous position, keeping that entry's control and taking this field's
                    // time. If there is no entry at the previous position, the field is dropped.
                    if (newfield.Contains("65534-"))
                    {
                        if (punchfields.ContainsKey(manPos - 1))
                        {
                            var old = punchfields[manPos - 1];
                            var control = old.Substring(0, old.IndexOf("-"));
                            punchfields[manPos - 1] = newfield.Replace("65534", control);
                        }
                    }
                    else
                    {
                        punchfields.Add(manPos, newfield);
                    }
   
                }
            }

            //punters on and output data
            if (punchFieldFound)
            {
                string puncheString = "";
                string prevControl = "";

                bool FinishFound = false;

                foreach (var p in punchfields)
                {
                    var punchField = p.Value.Split('-');
                    var control = punchField[0];

                    // Skips a punch whose control repeats the last kept control, and any control
                    // above 253.
                    if (control == prevControl || Convert.ToInt32(control) > 253)
                        continue;

                    prevControl = control;
                    var time = punchField[1];
                    var timeSpan = Utilities.TimeSpanParse(time);
                    var timeString = CalculationProvider.GetTimeValue(timeSpan, _timingAccuracy);

                    puncheString += string.Format(",{0:000},{1:00000}", control, timeString);

                    // Punches after control 250 are ignored. If no 250 appears, the whole read is
                    // logged instead of sent.
                    if (control == "250")
                    {
                        FinishFound = true;
                        break;
                    }
                }

                // Week and year are written as 0000.
                string message = FormatEmitLine(readTime, card, 0, 0, puncheString, "X"); ;

                if (FinishFound)
                    SendData(message, card);
                else
                {
                    Log("250 not found: " + message);
                }

            }
            else if (cardFound)
            {
                Log("Sending emitag card number");
                // A card field with no punch fields still yields a read, made of a fixed zero pair
                // and a 250 pair. A frame with neither card nor punches produces nothing.
                string message = FormatEmitLine(readTime, card, 0, 0, ",000,00000,250,00000", "X"); ;
                SendData(message, card);
            }
        }

        /// <summary>
        /// Needs a card (N), a control (C) and a time (T) that Utilities.TimeSpanTryParse accepts.
        /// Scanning stops once three fields are counted, or at the first T that fails to parse. The
        /// result is an "O" line holding a zero pair followed by the control and its time value.
        /// Anything short of three counted fields is logged, with the raw fields run together.
        /// </summary>
        private void ParseECBorETS(string[] fields, DateTime readTime)
        {
            int card = 0;
            string controlField = "";
            string timeField = "";
            string field = "";
            int fieldFoundCounter = 0;

            string plainText = "";


            TimeSpan punchTimeSpan = TimeSpan.MinValue;
            
            foreach(var f in fields)
			{
                plainText += f;
                field = f.Trim();

                if (field.StartsWith("N"))
                {
                    card = Convert.ToInt32(field.Substring(1).Trim());
                    fieldFoundCounter++;
                }
                else if (field.StartsWith("C"))
                {
                    controlField = field.Substring(1).Trim();
                    fieldFoundCounter++;
                }
                else if (field.StartsWith("T"))
                {
                    timeField = field.Substring(1).Trim();
                    
                    if (Utilities.TimeSpanTryParse(timeField, out punchTimeSpan))
                    {
                        fieldFoundCounter++;
                    }
                    else
                    {
                        break;
                    }
                }

                if (fieldFoundCounter >= 3)
                {
                    break;
                }
            }

            if (fieldFoundCounter >= 3)
            {
                string result = string.Format(",{0:000},{1:00000}", 0, 0);  //EMIT version: emit=>7Fh,C U=>Dh,T line=>0         
                var timeString = CalculationProvider.GetTimeValue(punchTimeSpan, _timingAccuracy);
                result += string.Format(",{0:000},{1:00000}", controlField, timeString);
                string emitLine = FormatEmitLine(readTime, card, 0, 0, result, "O");

                SendData(emitLine, card);
            }
            else
            {
                Log("EmitagParser::ParseECBorETS() : Invalid message: " + plainText);
            } 
        }

        /// <summary>
        /// Process the buffer looking for control of card numbers
        /// </summary>
        public override void Start()
        {
            // Polls every 100 ms.
            List<byte> dataBuffer = new List<byte>();
            List<byte> localBuffer = new List<byte>();

            DateTime readTime = DateTime.MinValue;
            

            while (true)
            {
                AddBytesAndClear(localBuffer);

                for (int i = 0; i < localBuffer.Count; i++)
                {
                    // A 0x02 discards any partial frame and stamps the read time, so the time is
                    // taken when the frame starts to arrive.
                    if (localBuffer[i] == 0x02) //START FRAME
                    {
                        dataBuffer.Clear();
                        readTime = DateTime.Now;
                    }
                    else if (localBuffer[i] == 0x03) //END FRAME
                    {
                        // Bytes up to and including the end marker are removed before parsing, and
                        // after a successful parse i = -1 restarts the scan at the new head. A
                        // frame still missing its 0x03 stays in localBuffer and is rescanned on
                        // the next pass, where its leading 0x02 clears dataBuffer again so the
                        // bytes are not doubled.
                        localBuffer.RemoveRange(0, i + 1);

                        try
                        {
                            ParseBuffer(dataBuffer, readTime);
                            i = -1;
                        }
                        catch (Exception ex)
                        { 
                            Log("EmitagParser", "ParseBuffer", ex, dataBuffer);
                            SendError(ex);
                        }
                    }
                    else
                        dataBuffer.Add(localBuffer[i]);
                } 

                Thread.Sleep(100);
            }
        }
    }
}

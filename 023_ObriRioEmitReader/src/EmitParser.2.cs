/*
 * Turns the raw byte stream of an Emit box into card lines that are raised through the base
 * class's badge event. Start runs on its own thread and pulls queued bytes in with
 * AddBytesAndClear. It finds a frame by a two-byte marker and reads the card number from the first
 * ten bytes with ParseCardNo. Once 217 bytes are collected, ParseData decodes the punches. Every
 * byte is XORed with XOR_MASK before its value is used, and both the header and the full frame
 * must add up to zero after masking. ParseCardNo keeps state across frames so it can count
 * repeated failing headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObriRio.EmitReader
{
    /// <summary>
    /// This is used to parse the data sent from an Emit device.
    /// </summary>
    class EmitParser : DataParser
    {
        /// <summary>
        /// Every received byte is XORed with this mask before it is read as a number, while the
        /// buffers keep the raw, unmasked bytes.
        /// </summary>
        const byte XOR_MASK = 223;
        const int DATA_LENGTH = 217;
        const int BYTE_CARD_NO_1 = 2;
        const int BYTE_CARD_NO_2 = 3;
        const int BYTE_CARD_NO_3 = 4;
        const int BYTE_PRD_WK = 6;
        const int BYTE_PRD_YEAR = 7;
        /// <summary>
        /// Punches sit in three-byte groups from this index up to and including the last time
        /// index, which gives 50 groups starting at 10, 13, ..., 157.
        /// </summary>
        const int BYTE_FIRST_CONTROL_CODE = 10;
        const int BYTE_LAST_TIME = 159;
        /// <summary>
        /// Start also uses this value, 10, as the header length at which ParseCardNo is called.
        /// </summary>
        const int MAX_CHECK_SUM_FAIL_COUNT = 10;
        /// <summary>
        /// A decoded card number outside 201 to 999999 is handled the same way as a checksum
        /// failure.
        /// </summary>
        const int MAX_EMIT_CARD_NO = 999999;
        const int MIN_EMIT_CARD_NO = 201;

        /// <summary>
        /// Holds the header of the last frame seen, so a failing header can be compared with it to
        /// detect the same bad read repeating.
        /// </summary>
        private byte[] _previousCardBytes = null;
        private int _checkSumFailCounter = 0;
        private int _notValidCard = -1; //always decrements by 1 per invalid card
        private int _logCounter = 0;

        private void ParseData(byte[] buffer, DateTime readTime, int card, bool sendCardNumberOnly = false)
        {
            // ParseCardNo returns zero for a rejected header, so such frames raise no event, but
            // negative numbers from repeated failures are passed on.
            if (card == 0)
            {
                // Invalid card (more like a call for attention)
                return;
            }

            /*
             * Preparing our card data string to fit the emit.dll
             * card,card,card,prdwk,prdyear,controlcode,controlcode,...
             * 5c,5b,5a,3a,38,aa,a1,20,af,cb,b5,b4,b9,80,07,50,83,7f,80,74,97,05,8e,12,a0,54,
             * 5c,5b,5a,3a,38,b9,9e,20,c1,60,a1,0e,8a,80,07,4f,66,8c,80,74,c4,82,8c,0d,7a,53,
             * xor     sum    CARD     wk xr yr xr CP CP    CARDCP   CARDCP
             */

            int prdWeek = buffer[BYTE_PRD_WK] ^ XOR_MASK;
            int prdYear = buffer[BYTE_PRD_YEAR] ^ XOR_MASK;
            string type = "X";
            string punches = "";

            byte[] xorBytes = new byte[2];
            for (int i = BYTE_FIRST_CONTROL_CODE; i <= BYTE_LAST_TIME; i += 3)
            {
                // In card-only mode the buffer holds only the ten header bytes, so each group is
                // written as zeros with type C instead of reading past its end.
                if (sendCardNumberOnly)
                {
                    type = "C";
                    punches += string.Format(",{0:000},{1:00000}", 0, 0);
                }
                else
                {
                    //get control code and time
                    int controlCode = buffer[i] ^ XOR_MASK;

                    xorBytes[0] = (byte)(buffer[i + 1] ^ XOR_MASK);
                    xorBytes[1] = (byte)(buffer[i + 2] ^ XOR_MASK);
                    // The time is the two masked bytes read little-endian, e.g. masked 0x10 and
                    // 0x27 give 0x2710, which is 10000.
                    Int16 time = BitConverter.ToInt16(xorBytes, 0);

                    punches += string.Format(",{0:000},{1:00000}", controlCode, time);
                }
            }

            // Test that the check sum is correct
            byte checkSum = 0;
            // Card-only reads skip the checksum, which stays zero, so their line is always sent.
            if (!sendCardNumberOnly)
            {
                checkSum = CalculateCheckSum(buffer, 0, DATA_LENGTH);
            }

            string emitLine = FormatEmitLine(readTime, card, prdWeek, prdYear, punches, type);

            // Masked bytes 0 to 216 must add to zero modulo 256; any other sum logs the line and
            // raw bytes instead of raising the event.
            if (checkSum == 0)
            {
                SendData(emitLine, card);
            }
            else
            {
                String log = string.Format("EmitParser.ParseData: checksum={0}, emitLine={1}", checkSum, emitLine);
                Log("EmitParser", "ParseData", log, buffer);
            }
        }

        /// <summary>
        /// Exclusive or sum
        /// </summary>
        private byte CalculateCheckSum(byte[] buffer, int startIndex, int endIndex)
        {
            byte sum = 0;

            // Indices past the end of the buffer are skipped, and byte addition wraps, so the
            // result is the sum modulo 256 of the masked bytes present.
            for (int i = startIndex; i < endIndex; i++)
            {
                if (i < buffer.Length)
                {
                    sum += Convert.ToByte(buffer[i] ^ XOR_MASK);
                }
            }

            return sum;
        }

        private static bool ByteArraysEqual(byte[] a1, byte[] a2)
        {
            // Null on either side counts as unequal, so the first failure after start always takes
            // the not-equal branch.
            if (a1 == null || a2 == null)
            {
                return false;
            }

            System.Collections.IStructuralEquatable a = a1;
            return a.Equals(a2, System.Collections.StructuralComparisons.StructuralEqualityComparer);
        }

        /// <summary>
        /// Parse card number
        /// </summary>
        /// <param name="dataBuffer">The checksum bytes</param>
        /// <returns>The card number. In case of false checksum we will count down the card number -1, -2, -3,...</returns>
        private int ParseCardNo(byte[] dataBuffer)
        {
            int cardNo = 0;
            byte checkSum = 0;

            try
            {
                // Header bytes 2 to 9, after masking, must add to zero modulo 256.
                checkSum = CalculateCheckSum(dataBuffer, 2, 10);

                //Convert bytes to number
                byte[] cardNoBytes = new byte[4];
                
                cardNoBytes[0] = (byte)(dataBuffer[2] ^ XOR_MASK);
                cardNoBytes[1] = (byte)(dataBuffer[3] ^ XOR_MASK);
                cardNoBytes[2] = (byte)(dataBuffer[4] ^ XOR_MASK);
                cardNoBytes[3] = (byte)0;

                // Three masked bytes are read little-endian with a zero high byte, e.g. 0x39,
                // 0x30, 0x00 give 12345.
                cardNo = BitConverter.ToInt32(cardNoBytes, 0);

                if (checkSum != 0 || cardNo > MAX_EMIT_CARD_NO || cardNo < MIN_EMIT_CARD_NO)
                {
                    string msg = string.Format("checksum is {0}. card is {1}. fail counter is {2}.", checkSum, cardNo, _checkSumFailCounter);

                    cardNo = 0;

                    // A new failing header resets the counter to 0, and each identical repeat
                    // checks it before incrementing. So the twelfth consecutive identical failure
                    // finds 10 and returns _notValidCard (-1 the first time, -2 the next). After
                    // that the counter is past 10, and no other negative number is issued until it
                    // is reset.
                    if (ByteArraysEqual(dataBuffer, _previousCardBytes))
                    {
                        msg += " ByteArraysAreEqual";

                        if (_checkSumFailCounter == MAX_CHECK_SUM_FAIL_COUNT)
                        {
                            cardNo = _notValidCard;
                            _notValidCard--;
                            msg = string.Format("checksum failed {0} times. Returning card as {1}", _checkSumFailCounter, cardNo);
                        }

                        _checkSumFailCounter++;
                    }
                    else
                    {
                        string prevCardBytes = "";

                        if (_previousCardBytes != null && _previousCardBytes.Length > 0)
                        {
                            prevCardBytes = BitConverter.ToString(_previousCardBytes.ToArray()).Replace("-", " ");
                        }

                        msg += " ByteArraysNotEqual. PreviousCardBytes: " + prevCardBytes;
                        _checkSumFailCounter = 0;
                    }

                    _previousCardBytes = dataBuffer;
                    // The exception only carries the diagnostic text to the catch below; the value
                    // returned is whatever cardNo holds at this point.
                    throw new Exception(msg);
                }
               

                _checkSumFailCounter = 0;
                _previousCardBytes = dataBuffer;
            }
            catch (Exception e)
            {
                // After 10000 logged failures, one closing message is written and nothing more is
                // logged from here during the run.
                if (_logCounter == 10000)
                {
                    Log("EmitParser logCounter max");
                    _logCounter++;
                }
                else if (_logCounter < 10000)
                {
                    LogBytes(dataBuffer, "ParseCardNo", e);
                    _logCounter++;
                }
            }

            return cardNo;
        }

        /// <summary>
        /// Runs until its thread is stopped. inputBytes keeps unconsumed bytes between passes, and
        /// emitString holds the frame being assembled.
        /// </summary>
        public override void Start()
        {
            Log("--- Starting EmitParser (" + _readCardNumberOnly.ToString() + ") ---");

            List<byte> emitString = new List<byte>();
            List<byte> inputBytes = new List<byte>();
            DateTime classTime = DateTime.MinValue;

            bool bControlCardCheck = false;
            byte[] twoBytes = new byte[2];

            int cardno = -1;
            int prevCard = -1;

            while (true)
            {
                // A pass runs when new bytes arrived or when enough bytes remain for a full frame.
                if (AddBytesAndClear(inputBytes) || inputBytes.Count >= DATA_LENGTH)
                {
                    for (int i = 0; i < inputBytes.Count; i++)
                    {
                        twoBytes[0] = (byte)(inputBytes[i] ^ XOR_MASK);
                        twoBytes[1] = (byte)0;

                        if (i + 1 < inputBytes.Count)
                        {
                            twoBytes[1] = (byte)(inputBytes[i + 1] ^ XOR_MASK);
                        }

                        // Two consecutive bytes that both mask to 255 start a new frame, and the
                        // first of them becomes byte 0 of emitString. At the last byte the second
                        // value is 0, so no marker matches there.
                        if (twoBytes[0] == 255 && twoBytes[1] == 255)
                        {
                            // We have reached a control card
                            bControlCardCheck = true;
                            emitString.Clear(); // Clean control card
                        }

                        emitString.Add(inputBytes[i]);

                        // Ten bytes after a marker the header is complete, and the card number is
                        // decoded once per frame.
                        if (bControlCardCheck && emitString.Count == MAX_CHECK_SUM_FAIL_COUNT)
                        {
                            cardno = ParseCardNo(emitString.ToArray());

                            // A header with the same number as the previous one leaves the read
                            // time unchanged and sends nothing in card-only mode, so a card held
                            // on the box is reported once.
                            if (prevCard != cardno)
                            {
                                classTime = DateTime.Now;
                                prevCard = cardno;

                                // In card-only mode the frame ends here. Consumed bytes are
                                // removed, and setting i to -1 restarts the scan at 0 after the
                                // loop increment.
                                if (_readCardNumberOnly)
                                {
                                    byte[] tempEmitString = emitString.ToArray();
                                    try
                                    {
                                        ParseData(emitString.ToArray(), classTime, cardno, true);
                                    }
                                    catch (Exception e)
                                    {
                                        LogBytes(tempEmitString, "Start1", e);
                                    }
                                    emitString.Clear();
                                    inputBytes.RemoveRange(0, i + 1);
                                    i = -1;
                                }
                            }

                            bControlCardCheck = false;
                        }

                        // The full frame reuses the card number and time taken from its header; in
                        // card-only mode it is discarded without parsing.
                        if (emitString.Count == DATA_LENGTH)
                        {
                            byte[] tempByteHolder = emitString.ToArray();
                            try
                            {
                                if (_readCardNumberOnly==false)
                                    ParseData(emitString.ToArray(), classTime, cardno, false);
                            }
                            catch (Exception e)
                            {
                                LogBytes(tempByteHolder, "Start2", e);
                            }
                            emitString.Clear();
                            inputBytes.RemoveRange(0, i + 1);
                            i = -1;
                        }
                    }
                }

                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Copies the bytes into a list for the base class logger, passing an empty list for null
        /// or empty input.
        /// </summary>
        private void LogBytes(byte[] byteArray, string method, Exception e)
        {
            List<byte> byteList = new List<byte>();

            if (byteArray != null && byteArray.Any())
            {
                byteList.AddRange(byteArray);
            }

            Log("EmitParser", method, e, byteList);
        }
    }
}

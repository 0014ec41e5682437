/*
 * Decodes the binary EMIT stream, in which every byte is XORed with 0xDF. Start looks in the
 * decoded bytes for a 0xFF 0xFF start marker and checks the card number once ten bytes have
 * arrived. When card-only mode is off, it decodes the whole card after 217 bytes. ParseCardNo
 * validates the number by checksum and range and keeps state across reads in _previousCardBytes,
 * _checkSumFailCounter and _notValidCard to cope with repeated bad reads. ParseData formats the
 * punches and drops the read if the full-frame checksum fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ObriRio.UtilityClasses;

namespace ObriRio.EmitReader
{
    /// <summary>
    /// A parser for EMIT messages
    /// </summary>
    public class EmitParser : DataParser
    {
        /// <summary>
        /// EMIT protocol XOR mask
        /// </summary>
        private const byte XOR_MASK = 0xDF;

        /// <summary>
        /// EMIT card data length
        /// </summary>
        private const int DATA_LENGTH = 217;

        /// <summary>
        /// First byte of card number
        /// </summary>
        private const int BYTE_CARD_NO_1 = 2;

        /// <summary>
        /// Second byte of card number
        /// </summary>
        private const int BYTE_CARD_NO_2 = 3;

        /// <summary>
        /// Third byte of card number
        /// </summary>
        private const int BYTE_CARD_NO_3 = 4;

        /// <summary>
        /// Week number of programming
        /// </summary>
        private const int BYTE_PRD_WK = 6;

        /// <summary>
        /// Year of programming
        /// </summary>
        private const int BYTE_PRD_YEAR = 7;

        /// <summary>
        /// First control code
        /// </summary>
        private const int BYTE_FIRST_CONTROL_CODE = 0xA;

        /// <summary>
        /// Last used byte in EMIT card data
        /// </summary>
        private const int BYTE_LAST_TIME = 0x9F;

        /// <summary>
        /// Counter of EMIT card number checking fails
        /// </summary>
        private int _checkSumFailCounter=0;

        /// <summary>
        /// Maximum number of failed card number bytes after which parser assumes that card is not reprogrammed
        /// </summary>
        private const int MAX_CHECK_SUM_FAIL_COUNT = 10;

        /// <summary>
        /// Maximum EMIT card number according to maunfacturer's documentation
        /// </summary>
        private const int MAX_EMIT_CARD_NO = 999999;

        /// <summary>
        /// Minumum EMIT card number according to maunfacturer's documentation
        /// </summary>
        private const int MIN_EMIT_CARD_NO = 201;

        /// <summary>
        /// Counter to rate-limit log messages
        /// </summary>
        private int _logCounter=0;

        /// <summary>
        /// Process whole card message
        /// </summary>
        /// <param name="buffer">A buffer of read bytes</param>
        /// <param name="readTime">Read time</param>
        /// <param name="card">Card number</param>
        private void ParseData(byte[] buffer, DateTime readTime, int card, bool sendCardNumberOnly = false) //emit=>7Fh,C=>X, C U=>Dh
        {                        
            // Card 0 is what ParseCardNo returns for a header that failed, so nothing is sent.
            if (card != 0)
            {
                int prdWeek = buffer[BYTE_PRD_WK] ^ XOR_MASK;
                int prdYear = buffer[BYTE_PRD_YEAR] ^ XOR_MASK;

                string punchFormat = "X";
                string punches = "";

                byte[] buff = new byte[2];
                
                // Walks 50 three-byte slots from offset 10 to 159, each a control byte followed by
                // a two-byte time. Decoded bytes 05 2C 01 give control 5 and time 0x012C = 300,
                // written as ",005,00300". In card-only mode every slot is a zero pair and the
                // type becomes "C".
                for (int i=BYTE_FIRST_CONTROL_CODE; i<=BYTE_LAST_TIME; i+=3)
                {
                    if (sendCardNumberOnly)
                    {
                        punchFormat = "C";
                        punches += string.Format(",{0:000},{1:00000}", 0, 0);
                    }
                    else
                    {
                        int code = buffer[i] ^ XOR_MASK;
                        buff[0] = (byte)(buffer[i + 1] ^ XOR_MASK);
                        buff[1] = (byte)(buffer[i + 2] ^ XOR_MASK);
                        // BitConverter reads the low byte first on little-endian machines, and the
                        // result is signed, so decoded times above 32767 come out negative.
                        int time = BitConverter.ToInt16(buff, 0);
                        punches += string.Format(",{0:000},{1:00000}", code, time);
                    }
                }

                string emitLine  = FormatEmitLine(readTime, card, prdWeek, prdYear, punches, punchFormat);
                byte checkSum = 0;

                // Card-only reads hold only the ten header bytes and skip this check, so checkSum
                // stays 0 and the line is sent.
                if (!sendCardNumberOnly)
                    checkSum = CalculateCheckSum(buffer, 0, DATA_LENGTH);

                // The decoded bytes of a valid frame sum to 0 modulo 256. Any other sum drops the
                // read and logs it with the raw bytes.
                if (checkSum == 0)
                {
                    SendData(emitLine, card);
                }
                else
                {
                    string message = string.Format("EmitParser.ParseData: checksum={0}, emitLine={1}",
                        checkSum, emitLine);
                    Log("EmitParser", "ParseData", message, buffer);
                }
            }
        }

        /// <summary>
        /// Calculate EMIT card checksum
        /// </summary>
        /// <param name="buffer">Buffer with bytes to calculate check sum on</param>
        /// <param name="startIndex">Index to start calculation at</param>
        /// <param name="endIndex">Index to calculate check sum to (excluding)</param>
        /// <returns>The checksum</returns>
        private byte CalculateCheckSum(byte[] buffer, int startIndex, int endIndex)
        {
            // Adds the decoded bytes in [startIndex, endIndex) using byte arithmetic, so the sum
            // wraps modulo 256. Indices past the buffer end are skipped, so a short buffer gives a
            // partial sum instead of an exception.
            byte checkSum = 0;
            for (int i = startIndex; i < endIndex; i++)
            {
                if (i < buffer.Length)
                {
                    checkSum += Convert.ToByte(buffer[i] ^ XOR_MASK);
                }
            }
            return checkSum;
       
        }


        /// <summary>
        /// Match 2 byte arrays by bitwise comparison
        /// https://code.msdn.microsoft.com/How-to-compare-two-byte-76bb57a0#content  
        /// </summary>
        /// <param name="a1">Array 1</param>
        /// <param name="a2">Array 2</param>
        /// <returns>true when arrays are matching exactly, false when any array is null or values does not match</returns>
        private static bool ByteArraysEqual(byte[] a1, byte[] a2)
        {
            // Null on either side returns false, so the first failing header, which has no
            // predecessor, never counts as a repeat.
            if (a1 == null || a2 == null)
                return false;

            // use native implementation
            System.Collections.IStructuralEquatable eqa1 = a1;
            return eqa1.Equals(a2, System.Collections.StructuralComparisons.StructuralEqualityComparer);
        }

        /// <summary>
        /// Parse card no from raw EMIT data
        /// </summary>
        /// <param name="dataBuffer">Bytes to convert in a single EMIT card no</param>
        /// <returns>Card number or 0 if operation fails or checksum fails</returns>
        //emit=>7Fh,C=>X
        private int ParseCardNo(byte[] dataBuffer)
        {
            // The checksum covers offsets 2 to 9, which are the card bytes plus the rest of the
            // header. Card bytes 2 to 4 form a little-endian 24-bit number, so decoded bytes 39 30
            // 00 give 0x3039 = 12345.
            int cardNumber = 0;
            try
            {
                byte checkSum = CalculateCheckSum(dataBuffer, BYTE_CARD_NO_1, BYTE_FIRST_CONTROL_CODE);

                byte[] cardBytes = new byte[4];
                cardBytes[0] = (byte)(dataBuffer[BYTE_CARD_NO_1] ^ XOR_MASK);
                cardBytes[1] = (byte)(dataBuffer[BYTE_CARD_NO_2] ^ XOR_MASK);
                cardBytes[2] = (byte)(dataBuffer[BYTE_CARD_NO_3] ^ XOR_MASK);
                cardBytes[3] = 0;

                cardNumber = BitConverter.ToInt32(cardBytes, 0);

                // A bad checksum, or a number outside 201 to 999999, counts as a failure. The fail
                // count grows only while the exact same ten bytes repeat, and any different header
                // resets it to 0. When a repeat arrives with the count at 10, the read is returned
                // as the next synthetic negative number instead of 0. Later repeats return 0
                // again, because the count has moved past 10.
                if (checkSum != 0 || cardNumber > MAX_EMIT_CARD_NO || cardNumber < MIN_EMIT_CARD_NO)
                {
                    string returnMessage = string.Format("checksum is {0}. card is {1}. fail counter is {2}.", checkSum, cardNumber, _checkSumFailCounter);
                    cardNumber = 0;
                    if (ByteArraysEqual(dataBuffer, _previousCardBytes))
                    {
                        returnMessage += " ByteArraysAreEqual";
                        if (_checkSumFailCounter == MAX_CHECK_SUM_FAIL_COUNT)
                        {
                            cardNumber = _notValidCard;
                            _notValidCard--;
                            returnMessage = string.Format("checksum failed {0} times. Returning card as {1}", _checkSumFailCounter, cardNumber);
                        }
                        _checkSumFailCounter++; 
                    }
                    else
                    {
                        string s = "";
                        if (_previousCardBytes != null && _previousCardBytes.Length > 0)
                        {
                            s = BitConverter.ToString(_previousCardBytes.ToArray()).Replace("-", " "); 
                        }
                        returnMessage += string.Format(" ByteArraysNotEqual. PreviousCardBytes: {0}",s);
                        _checkSumFailCounter = 0;
                    }
                    _previousCardBytes = dataBuffer;

                    // The throw only routes the message to the catch below for logging;
                    // cardNumber, already set to 0 or to a synthetic number, is still returned.
                    throw new Exception(returnMessage);
                }
                else
                {
                    _checkSumFailCounter = 0;
                    _previousCardBytes = dataBuffer;
                }
            }
            catch (Exception ex)
            {
                // The first 10000 failures are logged with their bytes; after that, each failure
                // logs only a short line.
                if (_logCounter >= 10000)
                {
                    Log("EmitParser ParseCardNo logging stop");
                    _logCounter++;
                }
                else if (_logCounter < 10000)
                {
                    LogBytes(dataBuffer, "ParseCardNo", ex);
                    _logCounter++;
                }
            }
            return cardNumber;
        }

        /// <summary>
        /// Main parsing thread
        /// </summary>
        public override void Start()
        {
            Log("--- Starting EmitParser ( _readCardNumberOnly = " + _readCardNumberOnly.ToString() + ") ---");
            
            List<byte> localBuffer = new List<byte>();
            List<byte> dataBuffer = new List<byte>();

            DateTime readTime = DateTime.MinValue;
            byte[] dataTwoBytes = new byte[2];
            bool startOfCardFound = false;
            int numberOfCard = -1;
            int lastCardNumberRead = -1;
           
            _logCounter = 0;

            // libero grows by 50 on each pass, in step with the 50 ms sleep. Past 60000 a liveness
            // line is logged and the counter resets, which happens roughly once a minute.
            int libero = 0;
            while (true)
            {
                libero += 50;

                if (libero > 60000)
                {
                    Log("EMIT PARSER STILL ALIVE");
                    libero = 0;
                }

                // Rescans only when new bytes arrived or at least a full card's worth is buffered,
                // so an idle partial buffer is not rescanned on every pass.
                if (AddBytesAndClear(localBuffer) || localBuffer.Count >= DATA_LENGTH)
                {//we have some bytes to parse again, or we have a complete message to parse

                    for (int i = 0; i < localBuffer.Count; i++)
                    {
                        dataTwoBytes[0] = (byte)(localBuffer[i] ^ XOR_MASK);
                        dataTwoBytes[1] = 0;
                        if (i + 1 < localBuffer.Count)
                        {
                            dataTwoBytes[1] = (byte)(localBuffer[i + 1] ^ XOR_MASK);
                        }

                        // Two consecutive bytes that decode to 0xFF mark a card start. The buffer
                        // restarts with the first of them, so offsets 0 and 1 of dataBuffer
                        // normally hold the marker.
                        if (dataTwoBytes[0]==0xFF && dataTwoBytes[1]==0xFF)
                        {
                            startOfCardFound = true;
                            dataBuffer.Clear();
                        }

                        dataBuffer.Add(localBuffer[i]); //started or not, add this data to the list

                        if (startOfCardFound)
                        {
                            // At ten bytes the header is complete. readTime is refreshed only when
                            // the card number changes, so a repeated header from the same card
                            // keeps the first read's time, and card-only mode sends only once per
                            // card.
                            if (dataBuffer.Count == 10)
                            { //Check whether this is a card number read
                                numberOfCard = ParseCardNo(dataBuffer.ToArray());
                                if (numberOfCard != lastCardNumberRead)
                                {
                                    readTime = DateTime.Now;
                                    lastCardNumberRead = numberOfCard;
                                    if (_readCardNumberOnly)
                                    {
                                        byte[] data1 = dataBuffer.ToArray();
                                        try
                                        { 
                                            ParseData(dataBuffer.ToArray(), readTime, numberOfCard, true);
                                        }
                                        catch (Exception ex)
                                        { 
                                            LogBytes(data1, "ParseData1", ex);
                                        }

                                        // The consumed bytes are dropped from localBuffer, and i =
                                        // -1 restarts the scan at its new head.
                                        dataBuffer.Clear();
                                        localBuffer.RemoveRange(0, i + 1);
                                        i = -1;
                                    }
                                }
                                startOfCardFound = false;
                            }
                        }

                        // At 217 bytes the full card is parsed unless card-only mode is on, using
                        // numberOfCard and readTime from this frame's header. In both modes the
                        // bytes are then consumed.
                        if (dataBuffer.Count == DATA_LENGTH)
                        {//Card reprogrammed (contains all punches)
                            byte[] data2 = dataBuffer.ToArray();
                            try
                            {
                                if (!_readCardNumberOnly)
                                {
                                    ParseData(data2, readTime, numberOfCard, false);
                                }
                            }
                            catch (Exception ex)
                            { 
                                LogBytes(data2, "ParseData2", ex);
                            }

                            dataBuffer.Clear();
                            localBuffer.RemoveRange(0, i + 1);
                            i = -1;
                        }
                    }
                }

                Thread.Sleep(50);
            }

        }

        /// <summary>
        /// Copy a byte[] to a List&lt;byte=&gt; and send to Log
        /// </summary>
        /// <param name="byteArray">The byte array</param>
        /// <param name="method">The name of the calling method</param>
        /// <param name="e">Exception</param>
        private void LogBytes(byte[] byteArray, string method, Exception e)
        {
            // Copies the array into a list so the shared Log overload can dump it; a null or empty
            // array logs with an empty dump.
            List<byte> list = new List<byte>();
            if (byteArray != null && byteArray.Length > 0)
            {
                list.AddRange(byteArray);
            }
            Log("EmitParser", method, e, list);
        }

        /// <summary>
        /// The last ten-byte header passed to ParseCardNo, whether valid or not, kept to detect
        /// identical failing reads.
        /// </summary>
        private byte[] _previousCardBytes = null;

        /// <summary>
        /// The next synthetic card number for a header that keeps failing. It starts at -1 and
        /// drops by one each time a number is issued, so each issued number is different.
        /// </summary>
        private int _notValidCard = -1;

    }
}

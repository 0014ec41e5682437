/*
 * Finds card records in a stream of XOR-coded bytes from the reader, checks them and sends each
 * one on as a formatted emit line. Start polls the shared byte buffer every 50 ms and passes it to
 * one of two handlers, chosen by _readCardNumberOnly. One handler reads a 217-byte full record and
 * the other a 10-byte number-only record. Each handler finds a record with GetIndexOfValidData,
 * which looks for two adjacent start marks. It then checks the checksums and the card number
 * range, and returns the unconsumed tail as the new buffer. Per-card state lets repeated bad reads
 * of one card be sent with error flags once ten failures have been counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObriRio.EmitReader
{
    public class NewEmitParser : DataParser
    {
        /// <summary>
        /// Card number of the last decoded record. A different number resets _cardReadTime and
        /// _failureCount, so repeated reads of one card share the time of its first read and add up
        /// their failures.
        /// </summary>
        private int _previousCardNumber;
        private int _failureCount;
        /// <summary>
        /// Number of failures for one card before its data is sent anyway with error flags. The
        /// test is equality, so the forced send happens when the count stands at exactly 10.
        /// </summary>
        private const int SEND_DATA_EVEN_IF_THIS_MANY_FAILURES = 10;
        private DateTime _cardReadTime;
        private bool _sendEvenIfInvalidChecksum = true;

        public override void Start()
        {
            Log("--- Starting NewEmitParser ( _readCardNumberOnly = " + _readCardNumberOnly.ToString() + ") ---");

            // Each handler returns the tail that replaces this buffer. Bytes before a found
            // record, or before the first start mark, are dropped.
            var buffer = new List<byte>();
            while (true)
            {
                try
                {
                    // The handlers run only when AddBytesAndClear returns true. Otherwise the
                    // buffer is kept as it is for the next poll.
                    if (AddBytesAndClear(buffer))
                    {
                        buffer = _readCardNumberOnly ? HandleCardNumberOnly(buffer) : HandleFullCardContent(buffer);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged together with the buffer and the loop carries on, so
                    // one bad record doesn't stop reading. The loop itself never returns.
                    Log("Oops, something went seriously wrong while reading cards in NewEmitParser", "Start", ex, buffer);
                }
                Thread.Sleep(50);
            }
        }

        private List<byte> HandleFullCardContent(List<byte> buffer)
        {
            // A result of -1 means no complete record yet. The buffer is then trimmed to its first
            // start mark.
            var dataIndex = GetIndexOfValidCardData(buffer);
            if (dataIndex >= 0)
            {
                // Each calculation gets a copy that starts at the record's first start mark, so
                // the offsets used inside them count from the record.
                byte cardNumberChecksum = CalculateCardNumberCheckSum(buffer.Skip(dataIndex).ToList());
                byte cardDataChecksum = CalculateCardDataCheckSum(buffer.Skip(dataIndex).ToList());

                int cardNumber = CalculateCardNumber(buffer.Skip(dataIndex).ToList());
                
                // A new card number restarts the read time and the failure count. The same number
                // seen again keeps both.
                if (cardNumber != _previousCardNumber)
                {
                    _cardReadTime = DateTime.Now;
                    _failureCount = 0;
                    _previousCardNumber = cardNumber;
                }
                if (cardNumberChecksum.IsCorrectCheckSum())
                {
                    // Valid card numbers lie in 201..999999 inclusive.
                    if (cardNumber < 201)
                    {
                        LogAndSendError(string.Format("EmitParser: Card number error. Card {0} is too small.", cardNumber));
                        _failureCount++;
                    }
                    else if (cardNumber > 999999)
                    {
                        LogAndSendError(string.Format("EmitParser: Card number error. Card {0} is too large.", cardNumber));
                        _failureCount++;
                    }
                    else
                    {
                        // Data is sent only when both the number checksum and the full-record
                        // checksum are zero.
                        if (cardDataChecksum.IsCorrectCheckSum())
                        {
                            string formattedCardData = FormatFullCardContentEmitLine(cardNumber, _cardReadTime, buffer.Skip(dataIndex).ToList());
                            SendData(formattedCardData, cardNumber);
                        }
                        else
                        {
                            LogAndSendError(string.Format("EmitParser: Checksum error. Card {0} gave full data checksum {1}", cardNumber, cardDataChecksum));
                            _failureCount++;
                        }
                    }
                }
                else
                {
                    LogAndSendError(string.Format("EmitParser: Checksum error. Card {0} gave checksum {1}", cardNumber, cardNumberChecksum));
                    _failureCount++;
                }

                // This runs after every located record, whatever branch was taken. It fires
                // whenever this card's count stands at 10, and the flags recompute which checksum
                // was bad.
                if (_failureCount == SEND_DATA_EVEN_IF_THIS_MANY_FAILURES && _sendEvenIfInvalidChecksum)
                {
                    string formattedCardData = FormatFullCardContentEmitLine(cardNumber, _cardReadTime, buffer.Skip(dataIndex).ToList());
                    SendDataWithError(formattedCardData, cardNumber, !cardNumberChecksum.IsCorrectCheckSum(), !cardDataChecksum.IsCorrectCheckSum());
                }

                // Drops the consumed 217-byte record together with everything before it.
                return buffer.Skip(dataIndex + 217).ToList();
            }

            return RemoveUnnecessaryData(buffer);
        }

        private List<byte> HandleCardNumberOnly(List<byte> buffer)
        {
            var dataIndex = GetIndexOfValidCardNumberData(buffer);
            if (dataIndex >= 0)
            {
                byte checkSum = CalculateCardNumberCheckSum(buffer.Skip(dataIndex).ToList());
                int cardNumber = CalculateCardNumber(buffer.Skip(dataIndex).ToList());

                if (cardNumber != _previousCardNumber)
                {
                    _failureCount = 0;
                    _previousCardNumber = cardNumber;
                    _cardReadTime = DateTime.Now;
                }

                if (checkSum.IsCorrectCheckSum())
                {
                    if (cardNumber < 201)
                    {
                        LogAndSendError(string.Format("EmitParser: Card number error. Card {0} is too small.", cardNumber));
                        _failureCount++;
                    }
                    else if (cardNumber > 999999)
                    {
                        LogAndSendError(string.Format("EmitParser: Card number error. Card {0} is too large.", cardNumber));
                        _failureCount++;
                    }
                    else
                    {
                        string formattedCardData = FormatCardNumberOnlyEmitLine(cardNumber, _cardReadTime);
                        SendData(formattedCardData, cardNumber);
                    }
                }
                else
                {
                    LogAndSendError(string.Format("EmitParser: Checksum error. Card {0} gave checksum {1}", cardNumber, checkSum));
                    _failureCount++;
                }

                if (_failureCount == SEND_DATA_EVEN_IF_THIS_MANY_FAILURES && _sendEvenIfInvalidChecksum)
                {
                    string formattedCardData = FormatCardNumberOnlyEmitLine(cardNumber, _cardReadTime);
                    SendDataWithError(formattedCardData, cardNumber, true, false);
                }

                // Skips dataIndex + 10 bytes. The constant used here has the same value as the
                // 10-byte length of a number-only record.
                return buffer.Skip(dataIndex + SEND_DATA_EVEN_IF_THIS_MANY_FAILURES).ToList();
            }
            
            return RemoveUnnecessaryData(buffer);
        }

        /// <summary>
        /// Keeps the data from the first start mark onward, so a partly received record is kept for
        /// the next poll. With no start mark, everything is discarded.
        /// </summary>
        private List<byte> RemoveUnnecessaryData(IList<byte> buffer)
        {
            var c = GetFirstStartMarkIndex(buffer);
            if (c == -1)
            {
                return new List<byte>();
            }

            return buffer.Skip(c).ToList();
        }

        public int GetIndexOfValidCardData(IList<byte> buffer)
        {
            return GetIndexOfValidData(buffer, 217);
        }

        public int GetIndexOfValidCardNumberData(IList<byte> buffer)
        {
            return GetIndexOfValidData(buffer, 10);
        }

        public int CalculateCardNumber(IReadOnlyCollection<byte> buffer)
        {
            byte[] asciiBits;
            asciiBits = new byte[4];
            // The card number is in record bytes 2..4, each XORed with 223 and read little-endian
            // with a zero high byte. For example, decoded bytes 0x39, 0x30, 0x00 give 0x3039 =
            // 12345.
            asciiBits[0] = (byte) (buffer.ElementAt(2) ^ 223);
            asciiBits[1] = (byte) (buffer.ElementAt(3) ^ 223);
            asciiBits[2] = (byte) (buffer.ElementAt(4) ^ 223);
            asciiBits[3] = 0;

            int cardNumber = BitConverter.ToInt32(asciiBits, 0);

            return cardNumber;
        }

        public int GetFirstStartMarkIndex(IList<byte> buffer)
        {
            var startMark = buffer.FirstOrDefault(b => b.IsStartMark());

            // FirstOrDefault yields 0 when nothing matches. 0 can't be a start mark because 0 ^
            // 223 is 223, not 255, so 0 means none. IndexOf then returns the first byte of that
            // value, which is the first start mark.
            if (startMark == 0) return -1;

            return buffer.IndexOf(startMark);
        }

        private string FormatCardNumberOnlyEmitLine(int cardNumber, DateTime cardReadTime)
        {
            const string emitLineExtraDataFormat = ",{0},{1}";
            return FormatEmitLine(cardReadTime, cardNumber, 0, 0, string.Format(emitLineExtraDataFormat, 0, 0), "C");
        }
        
        private string FormatFullCardContentEmitLine(int cardNumber, DateTime cardReadTime, IList<byte> buffer)
        {
            // Record offsets 6 and 7 hold the punch count and the stick code, decoded with the
            // same XOR.
            int numbOfMarksPunched = buffer[6] ^ 223;
            int cardStickCode = buffer[7] ^ 223;

            byte[] asciiBits = new byte[2];
            string setPunches = "";
            // Reads 50 fixed three-byte entries at offsets 10, 13, ... 157. Each entry is one byte
            // weekNumber followed by a little-endian 16-bit minuteOfWeek, appended zero-padded, so
            // 3 and 1234 become ,003,01234.
            for (int i = 10; i <= 159; i += 3)
            {
                int weekNumber = buffer[i] ^ 223;
                asciiBits[0] = (byte)(buffer[i + 1] ^ 223);
                asciiBits[1] = (byte)(buffer[i + 2] ^ 223);
                int minuteOfWeek = BitConverter.ToInt16(asciiBits, 0);
                setPunches += string.Format(",{0:000},{1:00000}", weekNumber, minuteOfWeek);
            }

            return FormatEmitLine(cardReadTime, cardNumber, numbOfMarksPunched, cardStickCode, setPunches, "X");
        }

        private byte CalculateCardNumberCheckSum(IReadOnlyCollection<byte> buffer)
        {
            // Returns 255 for a record too short to check. Being nonzero, it counts as a bad
            // checksum.
            if (buffer.Count() < 10) return 255;
            // Covers the 8 bytes after the two start marks, offsets 2..9.
            return CalculateCheckSum(buffer.Skip(2).Take(8).ToList());
        }

        private byte CalculateCardDataCheckSum(IReadOnlyCollection<byte> buffer)
        {
            if (buffer.Count() < 217) return 255;
            // Covers all 217 bytes, including the two start marks.
            return CalculateCheckSum(buffer.Take(217).ToList());
        }

        private byte CalculateCheckSum(IList<byte> buffer)
        {
            byte checkSum = 0;
            // The sum of decoded bytes wraps modulo 256, and a good record sums to 0. For example,
            // decoded bytes 0x10 and 0xF0 add to 0x100, which wraps to 0.
            for (int i = 0; i < buffer.Count; i++)
            {
                checkSum += Convert.ToByte(buffer[i] ^ 223);
            }
            return checkSum;
        }

        /// <summary>
        /// Returns the index of a start mark that meets three conditions: it is directly followed
        /// by a second start mark, at least dataLength bytes remain from it, and the dataLength - 2
        /// bytes after the pair hold no start mark. Otherwise it returns -1. Example: for bytes x,
        /// M, M and then 215 bytes without M, the result is 1.
        /// </summary>
        private int GetIndexOfValidData(IList<byte> buffer, int dataLength)
        {
            var firstStartMark = buffer.FirstOrDefault(b => b.IsStartMark());

            if (firstStartMark == 0) return -1;

            var indexOfFirstStartMark = buffer.IndexOf(firstStartMark);

            var nextStartMark = buffer.Skip(indexOfFirstStartMark + 1).FirstOrDefault(b => b.IsStartMark());

            if (nextStartMark == 0) return -1;

            var indexOfNextStartMark = buffer.Skip(indexOfFirstStartMark + 1).ToList().IndexOf(nextStartMark);

            // The next start mark isn't adjacent, so the first one was a stray. The search
            // restarts at that next mark, and its offset is added back to the result.
            if (indexOfNextStartMark != 0)
            {
                // is rubbish so continue searching through the data
                var possibleStart = GetIndexOfValidData(buffer.Skip(indexOfFirstStartMark + 1 + indexOfNextStartMark).ToList(), dataLength);
                if (possibleStart == -1) return -1;

                //This is the index of the latest start mark
                return indexOfFirstStartMark + 1 + indexOfNextStartMark + possibleStart;
            }

            // Not enough data yet
            if (buffer.Skip(indexOfFirstStartMark).Count() < dataLength) return -1;

            // A start mark inside the body means the pair is not accepted as a header, so the
            // search resumes one byte later.
            var possibleFalsePositive = buffer.Skip(indexOfFirstStartMark + 2).Take(dataLength - 2).FirstOrDefault(b => b.IsStartMark());

            if (possibleFalsePositive == 0)
            {
                return indexOfFirstStartMark;
            }
            else
            {
                var possibleStart = GetIndexOfValidData(buffer.Skip(indexOfFirstStartMark + 1).ToList(), dataLength);
                if (possibleStart == -1) return -1;

                return indexOfFirstStartMark + 1 + possibleStart;
            }
        }

        private void LogAndSendError(string error)
        {
            Log(error);
            SendError(error);
        }
    }

    public static class ExtensionMethods
    {
        /// <summary>
        /// A start mark is a byte that decodes (XOR 223) to 255.
        /// </summary>
        public static bool IsStartMark(this byte b)
        {
            return ((b ^ 223) == 255);
        }

        public static bool IsCorrectCheckSum(this byte checkSum)
        {
            // A checksum is valid when the wrapping sum is zero.
            return checkSum == 0;
        }
    }
}

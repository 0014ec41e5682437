/*
 * Feeds a hand-built EMIT frame to the program's EMIT parser and checks the card read event it
 * raises. A frame with a broken checksum must raise no event and must be logged. Feed runs the
 * parser on a background thread and waits up to three seconds for the read event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Interfaces;
using Xunit;

namespace ObriRio.Tests
{
    public class EmitReaderTests
    {
        /// <summary>
        /// Passes times through unrounded and as whole seconds, so punch times reach the output as
        /// given.
        /// </summary>
        private class NoRounding : IProvideCalculation
        {
            public DateTime RoundTime(DateTime dt, int timingAccuracy) { return dt; }
            public int GetTimeValue(TimeSpan time, int timingAccuracy) { return (int)time.TotalSeconds; }
        }

        private class ListLog : ILogProvider
        {
            public readonly List<string> Lines = new List<string>();
            /// <summary>
            /// Locked because the parser logs from its own thread while the test reads the list.
            /// </summary>
            public void FireLog(string description) { lock (Lines) Lines.Add(description); }
        }

        // A 217-byte EMIT frame as sent on the wire (every byte XORed with 0xDF): FF FF marker,
        // card 12345, week 7, year 3, header bytes 2..9 summing to 0, punches 31@300 and 32@600,
        // and the last byte making the whole frame sum to 0 modulo 256.
        private static byte[] EmitFrame()
        {
            var d = new byte[217];
            d[0] = 0xFF; d[1] = 0xFF;
            // The card number is little-endian: 0x30 * 256 + 0x39 = 12345.
            d[2] = 0x39; d[3] = 0x30; d[4] = 0x00; d[6] = 7; d[7] = 3;
            // 0x39 + 0x30 + 7 + 3 = 115, and 256 - 115 = 141 brings bytes 2..9 to 256, which is
            // zero modulo 256.
            d[9] = (byte)(256 - (0x39 + 0x30 + 7 + 3));
            // Punch times are little-endian too: 0x012C = 300 and 0x0258 = 600.
            d[10] = 31; d[11] = 0x2C; d[12] = 0x01;
            d[13] = 32; d[14] = 0x58; d[15] = 0x02;
            byte sum = 0;
            for (int i = 0; i < 216; i++) sum += d[i];
            // sum wraps as a byte, so this last byte makes bytes 0..216 total a multiple of 256.
            d[216] = (byte)(256 - sum);
            var raw = new byte[217];
            for (int i = 0; i < 217; i++) raw[i] = (byte)(d[i] ^ 0xDF);
            return raw;
        }

        private static BadgeEventArgs Feed(byte[] raw, ListLog log)
        {
            BadgeEventArgs read = null;
            var done = new ManualResetEventSlim();
            var parser = DataParser.CreateParser(DataParser.ParserTypes.Emit,
                (s, e) => { read = e; done.Set(); }, (s, e) => { }, 1000, false, log, new NoRounding(), false);
            new Thread(parser.Start) { IsBackground = true }.Start();
            parser.AddBytes(raw);
            done.Wait(TimeSpan.FromSeconds(3));
            return read;
        }

        [Fact]
        public void EmitFrameDecodesToCardAndPunches()
        {
            var read = Feed(EmitFrame(), new ListLog());
            Assert.NotNull(read);
            Assert.Equal("12345", read.BadgeNumber);
            Assert.StartsWith("\"X\",\"0\",\"0\",\"012345\"", read.BadgeData);
            Assert.Contains(",12345,0007,0003,031,00300,032,00600,000,00000", read.BadgeData);
        }

        [Fact]
        public void EmitFrameWithBadChecksumIsDropped()
        {
            var raw = EmitFrame();
            // Bytes 2..9 still sum to zero, so only the whole-frame checksum can reject this
            // frame.
            raw[11] ^= 0x01; // corrupt a punch time, leaving the header intact
            var log = new ListLog();
            Assert.Null(Feed(raw, log));
            lock (log.Lines) Assert.Contains(log.Lines, l => l.Contains("checksum="));
        }
    }
}

/*
 * Frames text packets out of the serial bytes and turns each into a card-number emit line. Start
 * scans the raw bytes: 0x02 begins a packet, 0x03 ends it and hands the collected bytes to
 * ParseBuffer, and any other byte is packet data. ParseBuffer decodes the text as card number,
 * control code and ticks through ObriRioMicroBadgeContent.Create. It moves the time into the
 * current year and sends the line with the control code. ObriRioMicroBadgeContent also builds the
 * same comma text and 0x02/0x03 framing for outgoing packets.
 */
using ObriRio.UtilityClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace ObriRio.EmitReader.ObriRioMicro
{
	// This class will parse the data got from the serial data reader
	// and offer it back as fully formed ObriRioMicroCards read event to the emit controller
	public class ObriRioMicroParser : DataParser
	{
		public override void Start()
		{
			List<byte> buffer = new List<byte>();
			List<byte> rawBuffer = new List<byte>();

			while (true)
			{
				// The return value is not checked, and the scan runs every 100 ms either way.
				AddBytesAndClear(rawBuffer);

				for (int i = 0; i < rawBuffer.Count; i++)
				{
					if (rawBuffer[i] == ObriRioMicroBadgeContent.ByteDataStartMark)
					{
						//  Start of message package
						buffer.Clear();
					}
					else if (rawBuffer[i] == ObriRioMicroBadgeContent.ByteDataEndMark)
					{
						//  End of message package
						rawBuffer.RemoveRange(0, i + 1);
						// Consumed bytes, end mark included, are removed before parsing. Setting i
						// = -1 restarts the scan at the start of what remains.
						try
						{
							ParseBuffer(buffer);
							i = -1;
						}
						catch (Exception e)
						{
							// A packet that fails to parse is logged and skipped.
							Log("ObriRioMicroParser", "ParseBuffer", e, buffer);
						}
					}
					else
					{
						//  Normal data
						buffer.Add(rawBuffer[i]);
					}
				}

				Thread.Sleep(100);
			}
		}

		private void ParseBuffer(List<byte> buffer)
		{
			string s = System.Text.Encoding.UTF8.GetString(buffer.ToArray());
			Log("ObriRioMicroParser::ParseBuffer() : " + s);

			// Create returns null for text that isn't three comma-separated numbers, and such
			// packets send nothing.
			ObriRioMicroBadgeContent badgeContent = ObriRioMicroBadgeContent.Create(s, Logger);
			if (badgeContent != null)
            {
				DateTime measuredTime = new DateTime(badgeContent.CardReadTimeTicks);
				int currentYear = DateTime.Now.Year;
				// Only the year is replaced, so a time in year 1 becomes the same month, day and
				// time of day in the current year.
				if (measuredTime.Year != currentYear)
                {
					measuredTime = measuredTime.AddYears(currentYear - measuredTime.Year);
                }

				// A number-only line has zero marks, a zero stick code and one empty entry,
				// ,000,00000.
				const string emitLineExtraDataFormat = ",{0:000},{1:00000}";
				string emitLine = FormatEmitLine(measuredTime, badgeContent.CardNumber, 0, 0, string.Format(emitLineExtraDataFormat, 0, 0), "C");

				SendData(emitLine, badgeContent.CardNumber, badgeContent.ControlCode.ToString());
			}
		}
	}

	public class ObriRioMicroBadgeContent
	{
		private const short FIELD_CARD_NO = 3;
		private const short FIELD_CARD_READ_TIME = 5;
		private const short FIELD_FIRST_RESULT = 9;

		public const char FieldDelimiter = ',';
		public const char TextDataStartMark = 'S';
		public const byte ByteDataStartMark = 0x02;
		public const byte ByteDataEndMark = 0x03;

		public int CardNumber { get; private set; }
		public short ControlCode { get; private set; }
		public long CardReadTimeTicks { get; private set; }

		private ObriRioMicroBadgeContent()
		{
		}

		public static ObriRioMicroBadgeContent Create(string badgeContentAsString, ILogProvider logger)
        {
			try
			{
				string[] data = badgeContentAsString.Split(',');
                // Exactly three fields are required. Parse errors are logged and give null.
                if (data != null && data.Length == 3)
                {
					return new ObriRioMicroBadgeContent()
					{
						CardNumber = Int32.Parse(data[0]),
						ControlCode = Int16.Parse(data[1]),
						CardReadTimeTicks = Int64.Parse(data[2])
					};
				}
			}
			catch (Exception ex)
			{
				if (logger != null)
				{
					logger.FireLog("BadgeContent::Create() : " + ex.Message);
				}
			}
			return null;
		}

		public static ObriRioMicroBadgeContent Create(string badgeContent, short controlCode, ILogProvider logger)
		{
			try
			{
				ObriRioMicroBadgeContent result = new ObriRioMicroBadgeContent();

				// Remove quotes (") from fields
				string tmp = badgeContent.Replace("\"", "");

				string[] data = tmp.Split(',');

				// After quotes are stripped, field 3 is the card number and field 5 the ticks. The
				// control code comes from the caller.
				result.CardNumber = Convert.ToInt32(data[FIELD_CARD_NO]);
				result.ControlCode = controlCode;
				result.CardReadTimeTicks = Convert.ToInt64(data[FIELD_CARD_READ_TIME]);

				return result;
			}
			catch ( Exception ex ) 
			{
				if (logger != null)
				{
					logger.FireLog("BadgeContent::Create() : " + ex.Message);
				}
				return null;
            }
		}

		public override string ToString()
		{
			// The field order matches the three-field Create, so this text parses back into the
			// same values.
			return string.Format("{1}{0}{2}{0}{3}", FieldDelimiter, CardNumber, ControlCode, CardReadTimeTicks);
		}

		public string ToStringPackage()
		{
			return string.Format("{0}{1}", TextDataStartMark, ToString());
		}

		public ArrayList ToBytePackage()
		{
			ArrayList list = new ArrayList();

			// Uses the same 0x02/0x03 framing that ObriRioMicroParser.Start looks for.
			list.Add(ByteDataStartMark);
			list.AddRange(Encoding.UTF8.GetBytes(ToString()));
			list.Add(ByteDataEndMark);

			return list;
		}
	}
}

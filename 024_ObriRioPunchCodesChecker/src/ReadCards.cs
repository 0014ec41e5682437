/*
 * Holds the punch codes read so far with a fault flag for each, in two lists kept at matching
 * indexes, and stores them in a small binary file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace ObriRio.PunchCodesChecker
{
	[Serializable()]
    public class ReadCards
    {
		private List<string> codes;
		private List<bool> errors;

		public List<string> Codes
		{
			get 
			{
				return codes;
			}
		}

		public List<bool> Errors
		{
			get
			{
				return errors;
			}
		}

        public ReadCards()
        {
			if (this.codes == null)
			{
				this.codes = new List<string>();
			}

			if (this.errors == null)
			{
				this.errors = new List<bool>();
			}
        }

		/// <summary>
		/// A new code is appended with its flag, while a known code keeps its place and takes the
		/// newest flag; e.g. stored ["31"]/[false] plus ["31","45"]/[true,false] gives
		/// ["31","45"]/[true,false].
		/// </summary>
		public void Add(List<string> codes, List<bool> errors)
		{
			for (int i = 0; i < codes.Count; i++)
			{
				if (!this.codes.Contains(codes[i]))
				{
					this.codes.Add(codes[i]);
					this.errors.Add(errors[i]);
				}
				else
				{
					int codeIndex = this.codes.IndexOf(codes[i]);

					this.errors[codeIndex] = errors[i];
				}
			}
		}

		public void Clear()
		{
			this.codes.Clear();
			this.errors.Clear();
		}

		/// <summary>
		/// Writes a 32-bit count, then for each code a length-prefixed string and its flag; any
		/// error is swallowed.
		/// </summary>
		public void Save(string path)
		{
			Stream stream = null;

			try
			{
				stream = File.Open(path, FileMode.Create);

				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(this.codes.Count);
				for (int i = 0; i < this.codes.Count; i++)
				{
					writer.Write(this.codes[i] ?? "");
					writer.Write(i < this.errors.Count && this.errors[i]);
				}
				writer.Flush();
				stream.Close();
			}
			catch
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Reads the format Save writes; returns null when the file is missing or cannot be read.
		/// </summary>
		public static ReadCards Load(string path)
		{
			Stream stream = null;
			
			try
			{
				stream = File.Open(path, FileMode.Open);

				BinaryReader reader = new BinaryReader(stream);
				ReadCards readCards = new ReadCards();
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					readCards.codes.Add(reader.ReadString());
					readCards.errors.Add(reader.ReadBoolean());
				}
				stream.Close();

				return readCards;
			}
			catch
			{
				if (stream != null)
				{
					stream.Close();
				}
				return null;
			}
		}

    }
}

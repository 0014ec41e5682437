/*
 * Holds an integer status with a text description, and shows only the description when converted
 * to a string.
 */
using System;

namespace ObriRio.RepairClient.Relay
{
	internal class StatusWrapper
	{
		public int Status { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public StatusWrapper(int status, string description)
		{
			Status = status;
			Description = description;
		}

		/// <summary>
		/// To String.
		/// </summary>
		public override string ToString()
		{
			// Only the description is returned, so a list or combo shows the text and not the
			// number.
			return Description;
		}
	}
}

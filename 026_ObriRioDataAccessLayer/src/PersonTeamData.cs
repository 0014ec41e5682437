/*
 * Serializable holder that ties one team and leg number to a list of person ids, with the list
 * reference stored as passed.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
	[Serializable]
	public class PersonTeamData
	{
		public int TeamId { get; set; }
		public int LegNo { get; set; }
		public List<int> LegPersonIds { get; set; }

		public PersonTeamData(int teamId, int legNo, List<int> legPersonIds)
		{
			TeamId = teamId;
			LegNo = legNo;
			LegPersonIds = legPersonIds;
		}
	}
}

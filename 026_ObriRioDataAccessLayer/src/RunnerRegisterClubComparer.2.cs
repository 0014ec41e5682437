/*
 * Orders clubs so that those with an acronym come first, sorted by acronym, and clubs without one
 * follow, sorted by full name.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
	public class RunnerRegisterClubComparer : IComparer<RunnerRegisterClub>
	{
		public RunnerRegisterClubComparer()
		{
		}
		
		#region IComparer<RunnerRegisterClub> interface
		public int Compare(RunnerRegisterClub x, RunnerRegisterClub y)
		{
			if(x.Acronym.Length>0 && y.Acronym.Length>0){
				return String.Compare(x.Acronym,y.Acronym);
			}else if(x.Acronym.Length>0){
				return -1;
			}else if(y.Acronym.Length>0){
				return 1;
			}
			
			// Reached only when both acronyms are empty.
			return String.Compare(x.FullName,y.FullName);
		}
		#endregion
	}
}

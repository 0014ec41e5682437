/*
 * Orders register clubs so that those with an acronym come first, sorted by acronym, followed by
 * clubs without one sorted by full name.
 */
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
    public class RunnerRegisterClubComparer : IComparer<RunnerRegisterClub>
    {
        public RunnerRegisterClubComparer(){}

        public int Compare(RunnerRegisterClub x, RunnerRegisterClub y)
        {
            if (x.Acronym.Length > 0 && y.Acronym.Length > 0)
                return string.Compare(x.Acronym, y.Acronym);

            if (x.Acronym.Length > 0)
                return -1;

            if (y.Acronym.Length > 0)
                return 1;

            return string.Compare(x.FullName, y.FullName);
        }
    }
}

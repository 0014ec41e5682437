/*
 * Describes one club sent in the clubs list of the save-runners callback. Both constructors cut
 * the acronym to 15 characters, the full name to 50, the area to 20 and the country to 3, so
 * longer input loses its tail. A club made without an id keeps clubId -1. Equals and the == and !=
 * operators compare two clubs by id when the ids are usable, and otherwise by acronym, ignoring
 * case and surrounding spaces.
 */
using System;

namespace ObriRio.PluginInterfaces
{
    public sealed class PluginRunnerRegisterClub
    {
        public string acronym = "";
        public string fullname = "";
        public string area = "";
        public string country = "";
        /// <summary>
        /// A negative id makes the comparisons below fall back to the acronym.
        /// </summary>
        public int clubId = -1;

        /// <summary>
        /// Every string argument must be non-null, because its Length is read; a 60-character full
        /// name keeps its first 50 characters.
        /// </summary>
        public PluginRunnerRegisterClub(string acronym, string fullname, string area, string country)
        {
            this.acronym = acronym;
            if (acronym.Length > 15)
            {
                this.acronym = acronym.Substring(0, 15);
            }

            this.fullname = fullname;
            if (fullname.Length > 50)
            {
                this.fullname = fullname.Substring(0, 50);
            }

            this.area = area;
            if (area.Length > 20)
            {
                this.area = area.Substring(0, 20);
            }

            this.country = country;
            if (country.Length > 3)
            {
                this.country = country.Substring(0, 3);
            }
        }

        /// <summary>
        /// Same truncation as above, but also stores a given club id.
        /// </summary>
        public PluginRunnerRegisterClub(string acronym, string fullname, string area, string country, int clubId)
        {
            this.acronym = acronym;
            if (acronym.Length > 15)
            {
                this.acronym = acronym.Substring(0, 15);
            }

            this.fullname = fullname;
            if (fullname.Length > 50)
            {
                this.fullname = fullname.Substring(0, 50);
            }

            this.area = area;
            if (area.Length > 20)
            {
                this.area = area.Substring(0, 20);
            }

            this.country = country;
            if (country.Length > 3)
            {
                this.country = country.Substring(0, 3);
            }

            this.clubId = clubId;
        }

        /// <summary>
        /// Null and DBNull give false. Ids 5 and 5 give true, and ids 5 and 7 give false. With ids
        /// -1 and 7 and acronyms " OLG " and "olg", the acronym check runs and gives true.
        /// </summary>
        public override bool Equals(object o)
        {
            if (DBNull.Value.Equals(o) || !(o is PluginRunnerRegisterClub))
                return false;

            if (this.clubId == ((PluginRunnerRegisterClub)o).clubId && this.clubId > 0 && ((PluginRunnerRegisterClub)o).clubId > 0)
                return true;
            else
                if (this.clubId < 0 || ((PluginRunnerRegisterClub)o).clubId < 0)
                    if (this.acronym.Trim().ToLower() == ((PluginRunnerRegisterClub)o).acronym.Trim().ToLower())
                        return true;

            return false;
        }

        /// <summary>
        /// ToString is not overridden here, so it returns the type name and every club gets the
        /// same hash, which stays consistent with the id-or-acronym equality.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Two nulls are equal, and one null is not. Otherwise this follows Equals, except that ids
        /// of zero count here, so ids 0 and 0 give true.
        /// </summary>
        public static bool operator ==(PluginRunnerRegisterClub club1, PluginRunnerRegisterClub club2)
        {
            if (ReferenceEquals(club1, null) && !ReferenceEquals(club2, null))
                return false;
            if (!ReferenceEquals(club1, null) && ReferenceEquals(club2, null))
                return false;
            if (ReferenceEquals(club1, null) && ReferenceEquals(club2, null))
                return true;
            if (club1.clubId == club2.clubId && club1.clubId >= 0 && club2.clubId >= 0)
                return true;
            else
                if (club1.clubId < 0 || club2.clubId < 0)
                    if (club1.acronym.Trim().ToLower() == club2.acronym.Trim().ToLower())
                        return true;

            return false;
        }

        /// <summary>
        /// Ids 3 and 4 give true and ids 3 and 3 give false. Ids -1 and 3 with acronyms "ABC" and
        /// "abc " give false.
        /// </summary>
        public static bool operator !=(PluginRunnerRegisterClub club1, PluginRunnerRegisterClub club2)
        {
            if (ReferenceEquals(club1, null) && !ReferenceEquals(club2, null))
                return true;
            if (!ReferenceEquals(club1, null) && ReferenceEquals(club2, null))
                return true;
            if (ReferenceEquals(club1, null) && ReferenceEquals(club2, null))
                return false;
            if (club1.clubId != club2.clubId && club1.clubId > 0 && club2.clubId > 0)
                return true;
            else
                if (club1.clubId < 0 || club2.clubId < 0)
                    if (club1.acronym.Trim().ToLower() != club2.acronym.Trim().ToLower())
                        return true;

            return false;
        }

    }
}

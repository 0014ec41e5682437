/*
 * Reads and writes clubs in the CLUB table. SetDataFrom maps a club object onto the entity's
 * fields. The load methods select clubs by raw SQL, by acronym, or all of them ordered by acronym,
 * and GetCount returns how many clubs exist.
 */
using FirebirdSql.Data.FirebirdClient;
using ObriRio.UtilityClasses;
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbClubRReg : _CLUB_RUNNERREGISTER
    {
        #region Constructors

        public DbClubRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(RunnerRegisterClub club)
        {
            this.ACRONYM     = club.Acronym;
            this.FULLNAME    = club.FullName;
            this.AREA        = club.Area;
            this.COUNTRY     = club.Country;
            // A club id of -1 is stored as an empty club id through the string setter, not as -1.
            if (club.ClubId != -1)
                this.CLUBID  = club.ClubId;
            else
                this.s_CLUBID = "";

        }

        public bool CustomLoad(string sql)
        {
            return LoadFromRawSql(sql);
        }

        public bool CustomLoad(string acronym, bool likeOperator)
        {
            // Acronyms longer than 15 characters return false without a query; 15 is also the
            // width of the acronym parameter.
            if (acronym.Length > 15)
                return false;
                
            // Both sides are lowered, so case is ignored. With the like option, "ab" becomes
            // "%ab%" and matches any acronym containing it, unlike the prefix match used for
            // person names.
            string acronymLower = acronym.ToLower();
                
            string query        = "SELECT ID, ACRONYM, FULLNAME, AREA, COUNTRY, CLUBID FROM CLUB WHERE LOWER(ACRONYM)";
            if (likeOperator)
            {
                query          += " LIKE {0}";
                acronymLower    = "%" + acronym.ToLower() + "%";
            }
            else
                query          += " = {0}";
            
            return LoadFromRawSql(query, acronymLower);
        }

        public bool LoadAllClubsWithOrderByAcronym()
        {
            // Sorting on LOWER(ACRONYM) orders acronyms regardless of case.
            string query   = "SELECT * FROM CLUB ORDER BY LOWER(ACRONYM) ASC";
            return LoadFromRawSql(query);
        }
        
        public int GetCount()
        {
            int count      = 0;
            string query   = "SELECT COUNT(*) FROM CLUB";
            if (LoadFromRawSql(query))
            {
                // Read from the first column of the result row. 0 is returned when the load fails.
                count      = (int)_dataRow[0];
            }
            return count;
        }

        #endregion
    }
}

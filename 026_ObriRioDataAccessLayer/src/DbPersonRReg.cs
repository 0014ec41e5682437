/*
 * Reads and writes registered runners in the PERSON table. SetDataFrom copies a runner object onto
 * the entity's fields. The load methods fill the entity from raw SQL, from an exact or prefix
 * full-name match, or from a category name and a list of license numbers. The count methods and
 * the name dictionary each run one query and then read the loaded rows through _dataRow, and
 * MoveNext where more than one row is read.
 */
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using ObriRio.UtilityClasses;
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbPersonRReg : _PERSON_RUNNERREGISTER
    {
        #region Constructors

        public DbPersonRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(RunnerRegisterPerson person)
        {
            this.FIRSTNAME     = person.Firstname;
            this.SURNAME       = person.Surname;
            this.FULLNAME      = person.Fullname;
            this.LICENSENO     = person.LicenseNo;
            // A missing club clears the club id through its string setter instead of assigning an
            // id.
            if (person.Club != null)
                this.CLUBID    = person.Club.Id;
            else
                this.s_CLUBID  = "";
            this.CARDNO        = person.CardNo;
            this.BIRTHYEAR     = person.BirthYear;
            this.GENDER        = person.Gender;
            this.LICENSE_FEEDATE = person.LicenseFeeDate;
            this.POINTS        = person.RankingPoints;
        }

        public bool CustomLoad(string sql)
        {
            return LoadFromRawSql(sql);
        }

        public bool CustomLoad(string name, bool likeOperator)
        {
            // name must not be null, since it is lowered before use.
            string nameLower        = name.ToLower();

            // Both modes compare against LOWER(FULLNAME), so matching ignores case. With the like
            // option, "Ann" becomes "ann%" and matches any full name that starts with it.
            // Otherwise only the exact name matches.
            string query            = "SELECT * FROM PERSON WHERE LOWER(FULLNAME)";
            if (likeOperator)
            {
                query              += " LIKE {0}";
                nameLower           = name.ToLower() + "%";
            }
            else
                query              += " = {0}";
            query                  += " ORDER BY LOWER(FULLNAME)";
            
            return LoadFromRawSql(query, nameLower);
        }

        public bool LoadByCategoryAndLicense(string categoryName, string licenseNumbers)
        {
            List<object> values       = new List<object>();
            // Index 0 holds the lowered category name for {0}, and the license numbers take the
            // indexes after it.
            values.Add(categoryName.ToLower());

            List<string> placeholders = new List<string>();
            foreach (string part in licenseNumbers.Split(','))
            {
                // The placeholder index is read before the value is added, so it always equals
                // that value's position. For "'12', 34" this gives {1}, {2} and the values
                // ["category", "12", "34"]. An empty input still yields one empty license value.
                placeholders.Add("{" + values.Count + "}");
                values.Add(UnquoteLicenseNumber(part));
            }

            string query       = "SELECT p.ID, p.SURNAME, p.FIRSTNAME, p.FULLNAME, " +
                                 "p.LICENSENO, p.CLUBID, p.CARDNO, p.BIRTHYEAR, p.GENDER, p.FEEDATE " +
                                 "FROM PERSON p " +
                                 "WHERE p.ID IN (" +
                                 "SELECT PERSONID FROM POINTS WHERE CATEGORYID IN (" +
                                 "SELECT ID FROM CATEGORY WHERE LOWER(CATEGORYNAME) = {0} " +
                                 "ORDER BY ORDERNUMBER)) " +
                                 "AND p.LICENSENO IN (" + String.Join(", ", placeholders) + ")";
            return LoadFromRawSql(query, values.ToArray());
        }

        /// <summary>
        /// Trims the part and strips surrounding single quotes only when both ends have one,
        /// turning doubled quotes inside into single ones. So "'A''B'" gives A'B, while "12" or a
        /// lone "'" stays as it is.
        /// </summary>
        private static string UnquoteLicenseNumber(string part)
        {
            string value = part.Trim();
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            return value;
        }

        /// <summary>
        /// Returns null when the query loads no rows, otherwise one entry per joined person row.
        /// </summary>
        public Dictionary<string, bool> GetPersonNameAndClubKeyDictionary()
        {
            Dictionary<string, bool>  dictionary = null;
            // The join on club.id = person.clubid leaves out persons whose club id matches no
            // club.
            string query = "SELECT person.fullname as personname, club.acronym as clubacronym, club.fullname as clubfullname " + 
                           "FROM person, club " +
                           "WHERE club.id = person.clubid";

            if (LoadFromRawSql(query))
            {
                dictionary = new Dictionary<string, bool>();
                // A do-while fits because a successful load already points at the first row, and
                // MoveNext ends the loop after the last one.
                do
                {
                    // Keys join person name, club acronym and club full name with "|", for example
                    // "A Runner|ABC|Alpha Club". A repeated key just sets the same entry to true
                    // again.
                    string personName = (string)_dataRow["personname"] + "|";
                    personName       += (string)_dataRow["clubacronym"] + "|";
                    personName       += (string)_dataRow["clubfullname"];
                    dictionary[personName] = true;
                } while (MoveNext());
            }
            return dictionary;
        }

        public int GetCount()
        {
            int count = 0;
            string query = "SELECT COUNT(*) FROM PERSON";
            if (LoadFromRawSql(query))
            {
                // The count is read from the first column of the result row. 0 is returned when
                // the load reports failure.
                count = (int)_dataRow[0];
            }
            return count;
        }

        public int GetLicenseFeeDatePaidCount()
        {
            int count = 0;
            // Counts persons that have any license fee date set.
            string query = "SELECT COUNT(id) FROM person WHERE " +
                           " license_feedate IS NOT NULL";
            if (LoadFromRawSql(query))
            {
                count = (int)_dataRow[0];
            }
            return count;
        }

        #endregion
    }
}

/*
 * Maps competition data onto database rows for categories, subcategories, courses, control points,
 * punch codes, results, runner-register persons and clubs, teams and relay legs. Each class
 * derives from a base named after its table, gets a connection string in its constructor, and
 * exposes column properties plus query helpers such as Where, Query.Load, AddNew, Save and
 * LoadFromRawSql. SetDataFrom methods copy a domain object's fields onto those columns before a
 * save. Link-table helpers create short-lived wrappers on the same connection string to insert or
 * delete related rows. Count and existence checks run raw SQL and read the first column of the
 * first loaded row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Sportident;

namespace ObriRio.DataAccessLayer
{
    public class DbCategory : _CATEGORY
    {
        /// <summary>
        /// The connection string is kept on the instance, so helper wrappers created inside methods
        /// can reuse it via this.ConnectionString.
        /// </summary>
        public DbCategory(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies the fields before the try block unconditionally; the starting interval is stored
        /// as text through ToString.
        /// </summary>
        public void SetDataFrom(Category category)
        {
            this.NAME = category.Name;
            this.PENALTY = category.Penalty;
            this.STARTINGINTERVAL = category.StartingIntervalTime.ToString();
            this.PRIZEAMOUNT = category.PrizeAmount;
            this.CORRESPONDING_LICREG_NAME = category.CorrespondingLicregName;
            this.GENDER = category.Gender;
            this.AGEMIN = category.AgeMin;
            this.AGEMAX = category.AgeMax;
            this.ORDERNUMBER = category.OrderNumber;
            this.STATUS = category.Status;
            this.TIMING_MODE = category.TimingMode;
            this.VACANT_PLACE_COUNT = category.VacantPlaceCount;
            this.COMPETITION_ID = category.CompetitionId;
            
            // Any exception in this block is swallowed, so the method still returns normally, but
            // every field from the failing statement onward keeps its previous value.
            try
            {
                this.FEEAMOUNT = category.FeeAmount;
                this.LATEFEEAMOUNT = category.LateFeeAmount;
                this.RELAY_LEG_AMOUNT = category.RelayLegAmount;

                // A null string form is stored as an empty string rather than copied as null.
                if (category.s_LegFinishEndTime == null)
                {
                    s_LEG_FINISH_ENDTIME = "";
                }
                else
                {
                    s_LEG_FINISH_ENDTIME = category.s_LegFinishEndTime;
                }

                if (category.s_RelayMassStartTime == null)
                {
                    s_RELAY_MASS_STARTTIME = "";
                }
                else
                {
                    s_RELAY_MASS_STARTTIME = category.s_RelayMassStartTime;
                }

                // The typed time column is written only when the category's string form is
                // non-empty; an empty string leaves LEG_FINISH_ENDTIME untouched.
                if (!category.s_LegFinishEndTime.Equals(string.Empty))
                {
                    this.LEG_FINISH_ENDTIME = category.LegFinishEndTime;
                }

                // Same rule for the relay mass start: the typed value is copied only when its text
                // is not empty.
                if (!category.s_RelayMassStartTime.Equals(string.Empty))
                {
                    this.RELAY_MASS_STARTTIME = category.RelayMassStartTime;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the caller's SQL as given and reports whether LoadFromRawSql loaded anything.
        /// </summary>
        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Finds categories reached from a course through category_course and subcategory; without
        /// DISTINCT, a category linked through two subcategories appears twice.
        /// </summary>
        public bool LoadWithCourseId(int id)
        {
            string idString = Convert.ToString(id);

            // The {0} placeholder is handed to LoadFromRawSql together with the id text; rows come
            // sorted by category order, then subcategory order.
            string sql = "select c.* from category c, category_course cc, subcategory s where cc.courseid = {0} and s.id = cc.subcategoryid and s.categoryid = c.id order by c.ORDERNUMBER, s.ORDERNUMBER";

            return this.LoadFromRawSql(sql, idString);
        }

        /// <summary>
        /// Finds the category whose subcategory carries the given start number, restricted to one
        /// competition; DISTINCT collapses repeats from several matching subcategories.
        /// </summary>
        public bool LoadWithStartNumber(int start)
        {
            string startString = Convert.ToString(start);
            string sql = "select distinct c.ID, c.NAME, c.STARTINGINTERVAL, c.FEEAMOUNT, c.PENALTY, c.LATEFEEAMOUNT, c.PRIZEAMOUNT, c.CORRESPONDING_LICREG_NAME, c.GENDER, c.AGEMIN, c.AGEMAX, c.ORDERNUMBER, c.STATUS, c.TIMING_MODE, c.VACANT_PLACE_COUNT, c.COMPETITION_ID, c.RELAY_LEG_AMOUNT, c.LEG_FINISH_ENDTIME, c.RELAY_MASS_STARTTIME from category c, subcategory s where s.startnumber = {0} and s.categoryid = c.id and c.COMPETITION_ID = {1} order by c.ORDERNUMBER, s.ORDERNUMBER";
            // The second placeholder receives Database.CurrentCompetitionDay.CompetitionDay, which
            // the SQL compares with c.COMPETITION_ID.
            return this.LoadFromRawSql(sql, startString, Database.CurrentCompetitionDay.CompetitionDay);
        }

        /// <summary>
        /// Counts PERSON_DAY rows for the category whose checking status is neither
        /// NOT_PARTICIPATED nor NOT_PARTICIPATED_EARLIER. Example: three rows, one
        /// NOT_PARTICIPATED, gives a count of 2 and returns true.
        /// </summary>
        public bool HasResults(int catId)
        {
            int resultAmount = 0;
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0}", catId);
            sql += string.Format(" AND pd.CHECKINGSTATUS <> {0}", (int)EnumConvert.CheckingStatus.NOT_PARTICIPATED);
            sql += string.Format(" AND pd.CHECKINGSTATUS <> {0}", (int)EnumConvert.CheckingStatus.NOT_PARTICIPATED_EARLIER);
            // If the query loads nothing, resultAmount stays 0 and the method returns false.
            if (this.LoadFromRawSql(sql))
                {
                resultAmount = (int)_dataRow[0];
            }

            if (resultAmount > 0) //There are results in this starter list
            {
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Wraps the subcategory table and keeps its course links in CATEGORY_COURSE through
    /// DbCategoryCourse.
    /// </summary>
    public class DbSubCategory : _SUBCATEGORY
    {
        public DbSubCategory(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// The first start time is stored as text through ToString; the id is not copied.
        /// </summary>
        public void SetDataFrom(SubCategory subCategory)
        {
            this.CATEGORYID = subCategory.CategoryId;
            this.NAME = subCategory.Name;
            this.STARTNUMBER = subCategory.StartNumber;
            this.FINISHNUMBER = subCategory.FinishNumber;
            this.MINCOMPETITORSTARTNUMBER = subCategory.MinCompetitorStartNumber;
            this.FIRSTSTARTTIME = subCategory.FirstStartTime.ToString();
            this.ORDERNUMBER = subCategory.OrderNumber;
        }

        /// <summary>
        /// Links each course id to the subcategory. subCategory.Id must already be set, since it
        /// becomes the link's SUBCATEGORYID.
        /// </summary>
        public void AddAllCourseIdsFrom(SubCategory subCategory)
        {
            foreach (int id in subCategory.CourseIdList)
            {
                DbCategoryCourse dbCategoryCourse = new DbCategoryCourse(this.ConnectionString);

                dbCategoryCourse.Where.SUBCATEGORYID.Value = subCategory.Id;
                dbCategoryCourse.Where.COURSEID.Value = id;

                // Inserts only when no link with this subcategory and course exists yet. Example:
                // list [4, 4, 7] with 7 already linked saves one new row for 4; the second 4 finds
                // the row just saved, because each pass queries the database afresh.
                if (!dbCategoryCourse.Query.Load())
                {
                    dbCategoryCourse.AddNew();

                    dbCategoryCourse.SUBCATEGORYID = subCategory.Id;
                    dbCategoryCourse.COURSEID = id;

                    dbCategoryCourse.Save();
                }
            }
        }

        /// <summary>
        /// Deletes every CATEGORY_COURSE row pairing this subcategory with the given course id;
        /// nothing happens when none match.
        /// </summary>
        public void RemoveCourseId(SubCategory subCategory, int id)
        {
            DbCategoryCourse dbCategoryCourse = new DbCategoryCourse(this.ConnectionString);
            dbCategoryCourse.Where.SUBCATEGORYID.Value = subCategory.Id;
            dbCategoryCourse.Where.COURSEID.Value = id;
            if (dbCategoryCourse.Query.Load())
            {
                // Each pass rewinds, marks a row deleted and saves it, continuing while MoveNext
                // returns true.
                do
                {
                    dbCategoryCourse.Rewind();
                    dbCategoryCourse.MarkAsDeleted();
                    dbCategoryCourse.Save();
                } while (dbCategoryCourse.MoveNext());
            }
        }

        /// <summary>
        /// Like RemoveCourseId but without the course filter, so every course link of the
        /// subcategory is deleted.
        /// </summary>
        public void RemoveAllSubCategoryCourseIds(SubCategory subCategory)
        {
            DbCategoryCourse dbCategoryCourse = new DbCategoryCourse(this.ConnectionString);
            dbCategoryCourse.Where.SUBCATEGORYID.Value = subCategory.Id;
            if (dbCategoryCourse.Query.Load())
            {
                do
                {
                    dbCategoryCourse.Rewind();
                    dbCategoryCourse.MarkAsDeleted();
                    dbCategoryCourse.Save();
                } while (dbCategoryCourse.MoveNext());
            }
        }

        /// <summary>
        /// Same count as DbCategory.HasResults but filtered on PERSON_DAY.SUBCATEGORYID; it returns
        /// false when the query loads nothing or the count is 0.
        /// </summary>
        public bool HasResults(int subCatId)
        {
            int resultAmount = 0;
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.SUBCATEGORYID = {0}", subCatId);
            sql += string.Format(" AND pd.CHECKINGSTATUS <> {0}", (int)EnumConvert.CheckingStatus.NOT_PARTICIPATED);
            sql += string.Format(" AND pd.CHECKINGSTATUS <> {0}", (int)EnumConvert.CheckingStatus.NOT_PARTICIPATED_EARLIER);
            if (this.LoadFromRawSql(sql))
            {
                resultAmount = (int)_dataRow[0];
            }

            if (resultAmount > 0) //There are results in this starter list
            {
                return true;
            }
            return false;
        }

    }

    public class DbCategoryCourse : _CATEGORY_COURSE
    {
        public DbCategoryCourse(string connectionString)
        {
            this.ConnectionString = connectionString;
        }


        /// <summary>
        /// Copies only the two key columns from another link wrapper.
        /// </summary>
        public void SetDataFrom(DbCategoryCourse categoryCourse)
        {
            this.COURSEID = categoryCourse.COURSEID;
            this.SUBCATEGORYID = categoryCourse.SUBCATEGORYID;
        }
    }

    public class DbCourse : _COURSE
    {
        public DbCourse(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Copies name, length, climb and competition id; control points are written separately by
        /// AddAllCourseControlpointsFrom.
        /// </summary>
        public void SetDataFrom(Course course)
        {
            this.NAME = course.Name;
            this.COURSE_LENGTH = course.Length;
            this.CLIMBAMOUNT = course.ClimbAmount;
            this.COMPETITION_ID = course.CompetitionId;

        }

        /// <summary>
        /// Inserts one COURSE_CONTROLPOINT row per dictionary entry, with the key becoming
        /// ORDERNUMBER. There is no existence check, so rows already stored for the course stay
        /// alongside the new ones; RemoveAllControlPoints clears them. course.Id must already be
        /// set.
        /// </summary>
        public void AddAllCourseControlpointsFrom(Course course)
        {
            foreach (KeyValuePair<int, Course.ControlpointInfo> controlpointInfo in course.ControlpointInfos)
            {
                DbCourseControlpoint dbCourseControlpoint = new DbCourseControlpoint(this.ConnectionString);
                dbCourseControlpoint.AddNew();

                dbCourseControlpoint.COURSEID = course.Id;
                dbCourseControlpoint.CONTROLPOINTID = controlpointInfo.Value.Controlpoint.Id;
                dbCourseControlpoint.ORDERNUMBER = controlpointInfo.Key;
                dbCourseControlpoint.SPLITLENGTH = controlpointInfo.Value.SplitLength;
                dbCourseControlpoint.ISONLINEPOINT = controlpointInfo.Value.IsOnlinepoint;
                dbCourseControlpoint.ONLINEPOINT_NAME = controlpointInfo.Value.OnlinepointName;
                dbCourseControlpoint.ISMEANINGFUL = controlpointInfo.Value.IsMeaningful;

                dbCourseControlpoint.Save();
            }
        }

        /// <summary>
        /// Deletes every COURSE_CONTROLPOINT row whose COURSEID equals course.Id.
        /// </summary>
        public void RemoveAllControlPoints(Course course)
        {
            DbCourseControlpoint dbCourseControlpoints = new DbCourseControlpoint(ConnectionString);
            dbCourseControlpoints.Where.COURSEID.Value = course.Id;
            if (dbCourseControlpoints.Query.Load())
            {
                do
                {
                    dbCourseControlpoints.Rewind();
                    dbCourseControlpoints.MarkAsDeleted();
                    dbCourseControlpoints.Save();
                }
                while (dbCourseControlpoints.MoveNext());
            }

        }
    }

    public class DbCourseControlpoint : _COURSE_CONTROLPOINT
    {
        public DbCourseControlpoint(string connectionString)
        {
            this.ConnectionString = connectionString;
        }
    }

    public class DbControlpoint : _CONTROLPOINT
    {
        public DbControlpoint(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// The numeric control code is stored in its string form.
        /// </summary>
        public void SetDataFrom(Controlpoint controlpoint)
        {
            this.CONTROLCODE = Convert.ToString(controlpoint.Controlcode);
            this.COMPETITION_ID = controlpoint.CompetitionId;
        }

        /// <summary>
        /// When append is false, all punch codes stored for the control point are deleted first;
        /// then each code in controlpoint.Punchcodes is inserted if that pair is not stored yet.
        /// With append true, existing codes remain and duplicates are skipped.
        /// </summary>
        public void AddPunchcodesFrom(Controlpoint controlpoint, bool append)
        {
            DbPunchcode dbPunchcode = new DbPunchcode(this.ConnectionString);

            dbPunchcode.Where.CONTROLPOINTID.Value = controlpoint.Id;
            if (!append)
            {
                if (dbPunchcode.Query.Load())
                {
                    do
                    {
                        dbPunchcode.Rewind();
                        dbPunchcode.MarkAsDeleted();
                        dbPunchcode.Save();
                    }
                    while (dbPunchcode.MoveNext());
                }
            }

            // The same dbPunchcode instance is reused: its Where values are overwritten for each
            // code before the query.
            foreach (int punchcode in controlpoint.Punchcodes)
            {
                dbPunchcode.Where.CONTROLPOINTID.Value = controlpoint.Id;
                dbPunchcode.Where.PUNCHCODE.Value = punchcode;

                if (!dbPunchcode.Query.Load())
                {
                    dbPunchcode.AddNew();

                    dbPunchcode.CONTROLPOINTID = controlpoint.Id;
                    dbPunchcode.PUNCHCODE = punchcode;

                    // FlushData runs after each insert, before the next iteration queries with the
                    // same object.
                    dbPunchcode.Save();
                    dbPunchcode.FlushData();
                }
            }

        }

        /// <summary>
        /// Deletes this control point's rows for one punch code, so this.ID must hold a loaded or
        /// saved id. Convert.ToInt32 throws FormatException for non-numeric text and yields 0 for
        /// null.
        /// </summary>
        public void RemovePunchcode(string code)
        {
            int punchcode = Convert.ToInt32(code);

            DbPunchcode dbPunchcode = new DbPunchcode(this.ConnectionString);
            dbPunchcode.Where.CONTROLPOINTID.Value = this.ID;
            dbPunchcode.Where.PUNCHCODE.Value = punchcode;

            if (dbPunchcode.Query.Load())
            {
                do
                {
                    dbPunchcode.Rewind();
                    dbPunchcode.MarkAsDeleted();
                    dbPunchcode.Save();
                }
                while (dbPunchcode.MoveNext());
            }
        }
    }

    public class DbPunchcode : _PUNCHCODE
    {
        public DbPunchcode(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

    }

    public class DbPersonOnlineResult : _PERSON_ONLINE_RESULT
    {
        public DbPersonOnlineResult(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies the online-result fields (order number, person, control point, result,
        /// competition) onto the row.
        /// </summary>
        public void SetDataFrom(PersonOnlineResult onlineResult)
        {
            this.ORDERNUMBER = onlineResult.OrderNumber;
            this.PERSONID = onlineResult.PersonId;
            this.CONTROLPOINTID = onlineResult.ControlpointId;
            this.RESULT = onlineResult.Result;
            this.COMPETITION_ID = onlineResult.CompetitionId;
        }
    }

    public class DbResults : _RESULTS
    {
        public DbResults(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies punch data onto the row; the statement closing the method sits on the same line
        /// as the last assignment.
        /// </summary>
        public void SetDataFrom(Results results)
        {
            this.PERSONID = results.PersonId;
            this.ORDERNUMBER = results.Ordernumber;
            this.PUNCHCODE = results.PunchCode;
            this.PUNCHTIME = results.PunchTime;
            this.FIXEDTIME = results.FixedTime;
            this.COMPETITION_ID = results.CompetitionId;        }
    }

    public class DbWakeupSetting : _WAKEUPSETTING
    {
        public DbWakeupSetting(string connectionString)
        {
            this.ConnectionString = connectionString;
        }
    }

    public class DbWakeupMessage : _WAKEUPMESSAGE
    {
        public DbWakeupMessage(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies server id, wakeup type, message text and status onto the row.
        /// </summary>
        public void SetDataFrom(WakeupMessage message)
        {
            this.SERVERID = message.ServerId;
            this.WAKEUPTYPE = message.WakeupType;
            this.WAKEUPMESSAGE = message.WakeupMessageString;
            this.STATUS = message.Status;
        }
    }

    public class DbPersonRReg : _PERSON_RUNNERREGISTER
    {
        public DbPersonRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies person fields; when the person has no club, the club id's string form is set to
        /// empty instead of a club id.
        /// </summary>
        public void SetDataFrom(RunnerRegisterPerson person)
        {
            this.FIRSTNAME = person.Firstname;
            this.SURNAME = person.Surname;
            this.FULLNAME = person.Fullname;
            this.LICENSENO = person.LicenseNo;
            if (person.Club != null)
            {
                this.CLUBID = person.Club.Id;
            }
            else
            {
                s_CLUBID = "";
            }
            this.CARDNO = person.CardNo;
            this.BIRTHYEAR = person.BirthYear;
            this.GENDER = person.Gender;
            this.LICENSE_FEEDATE = person.LicenseFeeDate;
            this.POINTS = person.RankingPoints;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Looks up persons by full name ignoring case. With likeOperator the lowered name gets a
        /// trailing %, a prefix match: "Mat" becomes "mat%". Otherwise it is an exact match on the
        /// lowered text; results are ordered by lowered full name.
        /// </summary>
        public bool CustomLoad(string name, bool likeOperator)
        {
            string loweredName = name.ToLower();
            string sql = "SELECT * FROM PERSON WHERE LOWER(FULLNAME)";
            if (likeOperator)
            {
                sql += " LIKE {0}";
                loweredName = name.ToLower() + "%";
            }
            else
            {
                sql += " = {0}";
            }
            sql += " ORDER BY LOWER(FULLNAME)";
            return this.LoadFromRawSql(sql, loweredName);
        }

        /// <summary>
        /// Selects persons whose points belong to the category named (case-insensitively) and whose
        /// license number is in licenseNumbers. The category name goes through
        /// Utilities.FormatDatabaseString inside quotes, while licenseNumbers is inserted
        /// unchanged, so the caller passes a ready list such as "101, 205".
        /// </summary>
        public bool LoadByCategoryAndLicense(string categoryName, string licenseNumbers)
        {
            string sql = string.Format("SELECT p.ID, p.SURNAME, p.FIRSTNAME, p.FULLNAME, p.LICENSENO, p.CLUBID, p.CARDNO, p.BIRTHYEAR, p.GENDER, p.FEEDATE FROM PERSON p WHERE p.ID IN (SELECT PERSONID FROM POINTS WHERE CATEGORYID IN (SELECT ID FROM CATEGORY WHERE LOWER(CATEGORYNAME) = '{0}' ORDER BY ORDERNUMBER)) AND p.LICENSENO IN ({1})", Utilities.FormatDatabaseString(categoryName.ToLower()), licenseNumbers);
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Builds a set of "personname|clubacronym|clubfullname" keys from persons joined with
        /// their clubs; every value is true, and repeated keys collapse into one entry.
        /// </summary>
        public Dictionary<string, bool> GetPersonNameAndClubKeyDictionary()
        {
            Dictionary<string, bool> personNameAndClubKeyLookup = null;
            // Persons whose CLUBID matches no club row are left out by the join condition.
            if (this.LoadFromRawSql("SELECT person.fullname as personname, club.acronym as clubacronym, club.fullname as clubfullname FROM person, club WHERE club.id = person.clubid"))
            {
                personNameAndClubKeyLookup = new Dictionary<string, bool>();
                do
                {
                    string key = (string)this._dataRow["personname"] + "|";
                    key += (string)this._dataRow["clubacronym"] + "|";
                    key += (string)this._dataRow["clubfullname"];
                    personNameAndClubKeyLookup[key] = true;
                }
                while (this.MoveNext());
            }
            // Returns null, not an empty dictionary, when the query loads no rows.
            return personNameAndClubKeyLookup;
        }

        /// <summary>
        /// Returns the PERSON row count, or 0 when the query loads nothing.
        /// </summary>
        public int GetCount()
        {
            int runnerCount = 0;
            string sql = "SELECT COUNT(*) FROM PERSON";
            if (this.LoadFromRawSql(sql))
            {
                runnerCount = (int)this._dataRow[0];
            }
            return runnerCount;
        }

        /// <summary>
        /// Counts persons with a non-null license_feedate; 0 when the query loads nothing.
        /// </summary>
        public int GetLicenseFeeDatePaidCount()
        {
            int licenseFeeDatePaidCount = 0;
            string sql = "SELECT COUNT(id) FROM person WHERE  license_feedate IS NOT NULL";
            if (this.LoadFromRawSql(sql))
            {
                licenseFeeDatePaidCount = (int)this._dataRow[0];
            }
            return licenseFeeDatePaidCount;
        }
    }

    public class DbClubRReg : _CLUB_RUNNERREGISTER
    {
        public DbClubRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// A ClubId of -1 is treated as having no value and stored as an empty string form of
        /// CLUBID.
        /// </summary>
        public void SetDataFrom(RunnerRegisterClub club)
        {
            this.ACRONYM = club.Acronym;
            this.FULLNAME = club.FullName;
            this.AREA = club.Area;
            this.COUNTRY = club.Country;
            if (club.ClubId != -1)
            {
                this.CLUBID = club.ClubId;
            }
            else
            {
                s_CLUBID = "";
            }
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Acronyms longer than 15 characters return false without querying. With likeOperator the
        /// lowered acronym is wrapped as "%abc%", a substring match, unlike the prefix match used
        /// for person names; otherwise it must equal LOWER(ACRONYM).
        /// </summary>
        public bool CustomLoad(string acronym, bool likeOperator)
        {
            if (acronym.Length > 15)
            {
                return false;
            }
            string loweredAcronym = acronym.ToLower();
            string sql = "SELECT ID, ACRONYM, FULLNAME, AREA, COUNTRY, CLUBID FROM CLUB WHERE LOWER(ACRONYM)";
            if (likeOperator)
            {
                sql += " LIKE {0}";
                loweredAcronym = "%" + acronym.ToLower() + "%";
            }
            else
            {
                sql += " = {0}";
            }
            return this.LoadFromRawSql(sql, loweredAcronym);
        }

        /// <summary>
        /// Loads all clubs sorted by acronym ignoring case.
        /// </summary>
        public bool LoadAllClubsWithOrderByAcronym()
        {
            string sql = "SELECT * FROM CLUB ORDER BY LOWER(ACRONYM) ASC";
            return this.LoadFromRawSql(sql);
        }

        /// <summary>
        /// Returns the CLUB row count, or 0 when the query loads nothing.
        /// </summary>
        public int GetCount()
        {
            int clubCount = 0;
            string sql = "SELECT COUNT(*) FROM CLUB";
            if (this.LoadFromRawSql(sql))
            {
                clubCount = (int)this._dataRow[0];
            }
            return clubCount;
        }
    }

    public class DbDatabaseInfoRReg : _DATABASEINFO_RUNNERREGISTER
    {
        public DbDatabaseInfoRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }
    }

    public class DbPluginInfoRReg : _PLUGININFO_RUNNERREGISTER
    {
        public DbPluginInfoRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }
    }

    public class DbTeam : _TEAM
    {
        public DbTeam(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies team numbers, club, country, checking status, result time and category onto the
        /// row.
        /// </summary>
        public void SetDataFrom(Team team)
        {
            this.COMPNO = team.CompNo;
            this.TEAMNO = team.TeamNo;
            this.CLUBNAME = team.ClubName;
            this.COUNTRY = team.Country;
            this.CHECKINGSTATUS = team.CheckingStatus;
            this.RESULTTIME = team.ResultTime;
            this.CATEGORY_ID = team.CategoryId;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }
    }

    public class DbLeg : _LEG
    {
        public DbLeg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Copies the leg number and owning team id.
        /// </summary>
        public void SetDataFrom(Leg leg)
        {
            this.LEGNO = leg.LegNo;
            this.TEAM_ID = leg.TeamId;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }
    }

    public class DbLegPerson : _LEG_PERSON
    {
        public DbLegPerson(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Links a leg to a person by copying both ids onto the row.
        /// </summary>
        public void SetDataFrom(LegPerson legPerson)
        {
            this.LEG_ID = legPerson.LegId;
            this.PERSON_ID = legPerson.PersonId;
        }

        public bool CustomLoad(string sql)
        {
            return this.LoadFromRawSql(sql);
        }
    }

}

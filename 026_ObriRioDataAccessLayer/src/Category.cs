/*
 * Holds one competition category in memory and builds it from scratch, from a Day, by copying
 * another category, or from a DbCategory row. The DbCategory constructor also queries the
 * category's SubCategory rows and keeps them in a SortedList keyed by subcategory ID. Each of
 * those SubCategory objects in turn loads its own course ids, so building one Category can run
 * several queries against the same connection string. Identity for ==, != and Equals is the id
 * field alone, while GetHashCode follows the displayed name from ToString.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Globalization;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Class for holding category infomations.
    /// </summary>
    [Serializable]
    public class Category
    {
        #region private members
        /// <summary>
        /// Stays -1 until Id is set or the DbCategory constructor copies the row ID. None of the
        /// other three constructors assign it, so every unsaved category carries -1 and all of them
        /// compare equal to one another.
        /// </summary>
        private int id = -1;
        private String name = "";
        private int penalty;
        private TimeSpan startingIntervalTime;
        private double feeAmount;
        private double lateFeeAmount;
        private int prizeAmount;
        private String correspondingLicregName = "";
        private int gender;
        private int ageMin;
        private int ageMax;
        private int orderNumber;

        /// <summary>
        /// Category status.
        /// </summary>
        private int status;

        /// <summary>
        /// Timing method.
        /// </summary>
        private int timingMode = TIMING_TYPE_ZERO_BEFORE_START_TIME_FROM_COMPUTER;

        private int vacantPlaceCount;

        /// <summary>
        /// Subcategories in sorted list. Int is order number of subcategory.
        /// </summary>
        private SortedList<int, SubCategory> subCategories;

        #endregion private members

        #region public constants
        /// <summary>
        /// Timing starts at Control Central computers start time. This is basic timing mode.
        /// </summary>
        public const int TIMING_TYPE_ZERO_BEFORE_START_TIME_FROM_COMPUTER = 1;

        /// <summary>
        /// Runners start time is saved in their card's start memory and then used.
        /// </summary>
        public const int TIMING_TYPE_ZERO_AT_START_TIME_FROM_CARD = 2;

        /// <summary>
        /// Values meant for Gender; nothing in this class checks that Gender holds one of them.
        /// </summary>
        public const int GENDER_UNDEFINED = 0;
        public const int GENDER_MALE = 1;
        public const int GENDER_FEMALE = 2;
        #endregion public constants

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int CompetitionId { get; set; }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Penalty
        {
            get { return penalty; }
            set { penalty = value; }
        }

        public TimeSpan StartingIntervalTime
        {
            get { return startingIntervalTime; }
            set { startingIntervalTime = value; }
        }

        public double FeeAmount
        {
            get { return feeAmount; }
            set { feeAmount = value; }
        }

        public double LateFeeAmount
        {
            get { return lateFeeAmount; }
            set { lateFeeAmount = value; }
        }

        public int PrizeAmount
        {
            get { return prizeAmount; }
            set { prizeAmount = value; }
        }

        public String CorrespondingLicregName
        {
            get { return correspondingLicregName; }
            set { correspondingLicregName = value; }
        }

        public int Gender
        {
            get { return gender; }
            set { gender = value; }
        }

        public int AgeMin
        {
            get { return ageMin; }
            set { ageMin = value; }
        }

        public int AgeMax
        {
            get { return ageMax; }
            set { ageMax = value; }
        }

        public int OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }

        public int RelayLegAmount
        {
            get;
            set;
        }

        public TimeSpan LegFinishEndTime
        {
            get;
            set;
        }

        /// <summary>
        /// Text form of LegFinishEndTime, kept beside it. The full constructor fills it from the
        /// TimeSpan. The DbCategory constructor copies the raw column text, which may be empty
        /// while LegFinishEndTime stays zero.
        /// </summary>
        public String s_LegFinishEndTime
        {
            get;
            set;
        }

        public TimeSpan RelayMassStartTime
        {
            get;
            set;
        }

        /// <summary>
        /// Same pairing as s_LegFinishEndTime, here for RelayMassStartTime.
        /// </summary>
        public String s_RelayMassStartTime
        {
            get;
            set;
        }

        /// <summary>
        /// Get list of subcategories belonging to this category. SubCategory objects can be added or removed directly from this list.
        /// </summary>
        public SortedList<int, SubCategory> SubCategories
        {
            // Returns the live list, so adding or removing through it changes this category. There
            // is no setter; each constructor creates a new empty list.
            get { return subCategories; }
        }

        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Get or set the Timing mode.
        /// </summary>
        public int TimingMode
        {
            get { return timingMode; }
            set { timingMode = value; }
        }

        /// <summary>
        /// Set to true to view categories status near its name. Not saved to database.
        /// </summary>
        private Boolean showStatus;
        /// <summary>
        /// Read only by ToString, which also feeds GetHashCode, so switching it changes both the
        /// displayed text and the hash.
        /// </summary>
        public bool ShowStatus
        {
            get { return showStatus; }
            set { showStatus = value; }
        }

        /// <summary>
        /// Get or set Vacant Place Count.
        /// </summary>
        public int VacantPlaceCount
        {
            get { return vacantPlaceCount; }
            set { vacantPlaceCount = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Starts with a two-minute starting interval and leaves id at -1. CompetitionId is taken
        /// from CompetitionDay, which returns the day number.
        /// </summary>
        public Category(Day day)
        {
            TimeSpan time = new TimeSpan(0, 2, 0);
            this.startingIntervalTime = time;
            this.CompetitionId = day.CompetitionDay;
            subCategories = new SortedList<int, SubCategory>();
        }

        /// <summary>
        /// Copies every value field except id and ShowStatus. The copy gets a fresh empty
        /// subcategory list instead of the source's subcategories, and keeps id at -1 until Id is
        /// set.
        /// </summary>
        public Category(Category cat)
        {
            this.Name = cat.Name;
            this.Penalty = cat.Penalty;
            this.StartingIntervalTime = cat.StartingIntervalTime;
            this.FeeAmount = cat.FeeAmount;
            this.LateFeeAmount = cat.LateFeeAmount;
            this.PrizeAmount = cat.PrizeAmount;
            this.CorrespondingLicregName = cat.CorrespondingLicregName;
            this.Gender = cat.Gender;
            this.AgeMax = cat.AgeMax;
            this.AgeMin = cat.AgeMin;
            this.OrderNumber = cat.OrderNumber;
            this.Status = cat.Status;
            this.TimingMode = cat.TimingMode;
            this.VacantPlaceCount = cat.VacantPlaceCount;
            this.CompetitionId = cat.CompetitionId;
            this.RelayLegAmount = cat.RelayLegAmount;
            this.LegFinishEndTime = cat.LegFinishEndTime;
            this.s_LegFinishEndTime = cat.s_LegFinishEndTime;
            this.RelayMassStartTime = cat.RelayMassStartTime;
            this.s_RelayMassStartTime = cat.s_RelayMassStartTime;
            subCategories = new SortedList<int, SubCategory>();
        }

        public Category(String name, int penalty, TimeSpan startingIntervalTime, double feeAmount, double lateFeeAmount, int prizeAmount, String correspondingLicregName, int gender, int ageMin, int ageMax, int orderNumber, int status, int timingMode, int vacantCount, int competitionId, int relayLegAmount, TimeSpan legFinishEndTime, TimeSpan relayMassStartTime)
        {
            this.Name = name;
            this.Penalty = penalty;
            this.StartingIntervalTime = startingIntervalTime;
            this.FeeAmount = feeAmount;
            // Some fields are assigned directly and others through their properties; the
            // properties only store the value, so both paths give the same result.
            this.lateFeeAmount = lateFeeAmount;
            this.prizeAmount = prizeAmount;
            this.correspondingLicregName = correspondingLicregName;
            this.gender = gender;
            this.ageMin = ageMin;
            this.ageMax = ageMax;
            this.orderNumber = orderNumber;
            this.status = status;
            this.TimingMode = timingMode;
            this.VacantPlaceCount = vacantCount;
            this.CompetitionId = competitionId;
            this.RelayLegAmount = relayLegAmount;
            this.LegFinishEndTime = legFinishEndTime;
            // An empty format gives TimeSpan's invariant constant format, so the Finnish culture
            // does not change the text: a span of 1 h 30 min becomes "01:30:00".
            this.s_LegFinishEndTime = this.LegFinishEndTime.ToString("", new CultureInfo("fi-FI"));
            this.RelayMassStartTime = relayMassStartTime;
            this.s_RelayMassStartTime = this.RelayMassStartTime.ToString("", new CultureInfo("fi-FI"));
            subCategories = new SortedList<int, SubCategory>();
        }

        public Category(DbCategory dbCategory)
        {
            this.Id = dbCategory.ID;
            this.Name = dbCategory.NAME;
            this.Penalty = dbCategory.PENALTY;
            // TimeSpan.Parse throws if the stored interval text is not a valid time span, which
            // ends the whole construction.
            this.StartingIntervalTime = TimeSpan.Parse(dbCategory.STARTINGINTERVAL);
            this.FeeAmount = dbCategory.FEEAMOUNT;
            this.LateFeeAmount = dbCategory.LATEFEEAMOUNT;
            this.PrizeAmount = dbCategory.PRIZEAMOUNT;
            this.CorrespondingLicregName = dbCategory.CORRESPONDING_LICREG_NAME;
            this.Gender = dbCategory.GENDER;
            this.AgeMin = dbCategory.AGEMIN;
            this.AgeMax = dbCategory.AGEMAX;
            this.OrderNumber = dbCategory.ORDERNUMBER;
            this.Status = dbCategory.STATUS;
            this.TimingMode = dbCategory.TIMING_MODE;
            this.VacantPlaceCount = dbCategory.VACANT_PLACE_COUNT;
            this.CompetitionId = dbCategory.COMPETITION_ID;

            // Each relay value is copied only when its text column is non-empty. Otherwise
            // RelayLegAmount stays 0 and the times stay TimeSpan.Zero, while the s_ fields still
            // take the raw, possibly empty, text.
            if (!dbCategory.s_RELAY_LEG_AMOUNT.Equals(""))
                this.RelayLegAmount = dbCategory.RELAY_LEG_AMOUNT;

            if (!dbCategory.s_LEG_FINISH_ENDTIME.Equals(""))
                this.LegFinishEndTime = dbCategory.LEG_FINISH_ENDTIME;

            this.s_LegFinishEndTime = dbCategory.s_LEG_FINISH_ENDTIME;

            if (!dbCategory.s_RELAY_MASS_STARTTIME.Equals(""))
                this.RelayMassStartTime = dbCategory.RELAY_MASS_STARTTIME;

            this.s_RelayMassStartTime = dbCategory.s_RELAY_MASS_STARTTIME;

            subCategories = new SortedList<int, SubCategory>();

            // Loads only subcategories whose CATEGORYID equals this id, so Id must already be set
            // from the row above. The rows are requested in ORDERNUMBER order.
            DbSubCategory dbSubCategory = new DbSubCategory(dbCategory.ConnectionString);
            dbSubCategory.Where.CATEGORYID.Value = this.Id;
            dbSubCategory.Query.AddOrderBy("ORDERNUMBER", MyGeneration.dOOdads.WhereParameter.Dir.ASC);
            // The do/while handles the current row before calling MoveNext, so when Load reports
            // rows the first one is included.
            if (dbSubCategory.Query.Load())
            {
                do
                {
                    SubCategory s = new SubCategory(dbSubCategory);
                    // Keys are subcategory IDs, not ORDERNUMBER, so the SortedList iterates by ID
                    // and the ORDER BY above does not fix the final order. A repeated ID would
                    // make Add throw ArgumentException.
                    subCategories.Add(dbSubCategory.ID, s);
                } while (dbSubCategory.MoveNext());
            }
        }
        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Add new SubCategory object to the Category objects SortedList.
        /// </summary>
        public void AddSubCategory(SubCategory sc)
        {
            // A null argument is ignored. The key is sc.Id, so two subcategories with the same Id
            // make SortedList.Add throw ArgumentException; for example, two new ones both still at
            // the default 0.
            if (sc != null)
            {
                subCategories.Add(sc.Id, sc);
            }
        }

        /// <summary>
        /// Remove SubCategory from SortedList.
        /// </summary>
        public void RemoveControlpointFromList(int id)
        {
            // Removes by key, which is the subcategory Id. A key that is not present is ignored by
            // SortedList.Remove.
            subCategories.Remove(id);
        }
        #endregion public methods

        #region Overidden methods

        public override String ToString()
        {
            // Appends " #" only when ShowStatus is on and Status is positive. "H21" with Status 1
            // gives "H21 #"; with Status 0 it stays "H21".
            if (showStatus)
            {
                if (status > 0)
                {
                    return name + " #";
                }
                else
                {
                    return name;
                }
            }
            else
            {
                return name;
            }
        }

        public override bool Equals(object o)
        {
            // DBNull.Value gives false; every other argument is cast to Category and matched on id
            // alone.
            if (DBNull.Value.Equals(o))
                return false;
            if (this.id == ((Category)o).id)
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the displayed name, not from id, so it changes whenever Name,
            // Status or ShowStatus change.
            return this.ToString().GetHashCode();
        }

        public static bool operator ==(Category cat1, Category cat2)
        {
            // The null checks go through object casts so they do not call this operator again. Two
            // nulls are equal and one null is not; otherwise the ids decide.
            if ((object)cat1 == null && (object)cat2 != null)
            {
                return false;
            }
            if ((object)cat1 != null && (object)cat2 == null)
            {
                return false;
            }
            if ((object)cat1 == null && (object)cat2 == null)
            {
                return true;
            }

            if (Object.Equals(cat1.id, cat2.id))
                return true;
            else
                return false;
        }

        public static bool operator !=(Category cat1, Category cat2)
        {
            // Mirror of ==: the same null handling, then true when the ids differ.
            if ((object)cat1 == null && (object)cat2 != null)
            {
                return true;
            }
            if ((object)cat1 != null && (object)cat2 == null)
            {
                return true;
            }
            if ((object)cat1 == null && (object)cat2 == null)
            {
                return false;
            }

            if (cat1.id != cat2.id)
                return true;
            else
                return false;
        }
        #endregion Overidden methods

    }
}

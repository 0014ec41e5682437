/*
 * Holds one competitor's card reading: identity, category and course, time, penalty, status, the
 * punch list and the flags that track writing it to the database. XmlSerializer writes it to a
 * file named after the card number, and GetResults turns the punch list into database rows. Error
 * codes gathered with AddErrorCode are used up by Info, which clears them, and Rank likewise falls
 * back to "-" once read. Two instances count as equal when their personId matches.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using ObriRio.UtilityClasses;
using ObriRio.EmitReader;
using ObriRio.DataAccessLayer;

namespace ObriRio.FinishClient
{
    /// <summary>
    /// CompetitorInfo
    /// </summary>
    [XmlRoot("competitorInfo")]
   	public class CompetitorInfo 
	{
		#region Public Variables
		
		#region Serialized Fields
		[XmlElement("id")]				
		public int personId;

        [XmlElement("category")]
        public string categoryName;

        [XmlElement("categoryId")]
        public int categoryId;

        [XmlElement("subCategoryId")]
        public int subCategoryId;

		[XmlElement("name")]
		public string name;

		[XmlElement("club")]
		public string club;

		[XmlElement("course")]
		public string course;

		[XmlElement("compno")]
		public int compNo;			

		[XmlElement("card")]
		public int card;

		[XmlElement("time")]
		public int time;

        [XmlElement("penalty")]
        public int penalty;

		[XmlElement("status")]
		public Status status = Status.EOk;

        [XmlElement("status_confirmed")]
        public bool statusConfirmed;

		[XmlElement("explanation")]
		public string explanation = "";

		[XmlElement("card_read_time")]
		public string cardReadTime = "";

        [XmlElement("written_to_database")]
        public bool writtenToDatabase;

        /// <summary>
        /// Stored under the element needs_update; -1 means no new card, otherwise the writer prints
        /// the slip by this number instead of card.
        /// </summary>
        [XmlElement("needs_update")]
        public int newCard = -1;

        /// <summary>
        /// This and the update fields below default to -1 and go unchanged into the new-result
        /// wake-up message.
        /// </summary>
        [XmlElement("start_time")]
        public int startTime = -1;

        [XmlElement("update_starttime_person_id")]
        public int updateStartTimePersonId = -1;

        [XmlElement("update_starttime")]
        public int updateStartTime = -1;

        [XmlElement("update_card_person_id")]
        public int updateCardPersonId = -1;

        [XmlElement("update_card")]
        public int updateCard = -1;

        /// <summary>
        /// Raised by one on each failed database write attempt and saved with the local file.
        /// </summary>
        [XmlElement("write_retry_count")]
        public int writeRetryCount = 0;

        [XmlElement("loan_card")]
        public bool loanCard;

        [XmlElement("started_early")]
        public bool startedEarly;

        [XmlElement("team")]
        public string team = "";

        [XmlElement("leg")]
        public int leg;

        /// <summary>
        /// ArrayList is untyped, so XmlArrayItem tells the serializer that each entry is a Control.
        /// </summary>
        [XmlArray("controls")]
        [XmlArrayItem("control", typeof(Control))]
        public ArrayList controls;

        [XmlElement("card_original_content")]
        public string cardOriginalContent = "";
#endregion Serialized Fields

		#endregion Public Variables

		#region Private Variables
        /// <summary>
        /// Kept only in memory; Info reads this list and clears it.
        /// </summary>
        [XmlIgnore]
        private ArrayList errorCodes;

        [XmlIgnore]
        private string rank = "-";
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// Constructs a new CompetitorInfo with default values.
		/// </summary>
		public CompetitorInfo() 
		{
			this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
		}


        /// <summary>
        /// Copies identity and card details from a Person; category, subcategory and course stay
        /// unset.
        /// </summary>
        public CompetitorInfo(DataAccessLayer.Person p)
        {
            this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
            this.personId = p.Id;
            this.name = p.Name;
            this.club = p.Club;
            this.compNo = p.CompNo;
            this.card = p.CardNo;
            this.loanCard = p.LoanCard;
        }


        /// <summary>
        /// Constructs a new CompetitorInfo with given values.
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="category"></param>
        /// <param name="name"></param>
        /// <param name="club"></param>
        /// <param name="course"></param>
        /// <param name="compNo"></param>
        /// <param name="card"></param>
        /// <param name="categoryId"></param>
        /// <param name="loanCard"></param>
        public CompetitorInfo(
            int personId,
            string category,
            string name,
            string club,
            string course,
            int compNo,
            int card,
            int categoryId,
            int subCatId,
            bool loanCard) 
		{
			this.personId = personId;
            this.categoryName = category;
			this.name = name;
			this.club = club;	
            this.course = course;
            this.compNo = compNo;
            this.card = card;
            this.categoryId = categoryId;
            this.subCategoryId = subCatId;			
			this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
            this.loanCard = loanCard;
		}
		#endregion Constructors

		#region Public Methods

        /// <summary>
        /// Writes the object as XML, in the system default encoding, to the card number plus .xml
        /// under path, adding a trailing backslash when it is missing; an existing file of that
        /// name is replaced.
        /// </summary>
        public void Save(string path)
        {
			if (!path.EndsWith(@"\"))
				path += @"\";
			
            string name;

			name = string.Format(@"{0}{1}.xml", path, this.card);

            XmlSerializer xmlS = new XmlSerializer(typeof(CompetitorInfo));
            XmlTextWriter xmlW = new XmlTextWriter(name, System.Text.Encoding.Default);

            xmlS.Serialize(xmlW, this);

            xmlW.Close();
        }


		/// <summary>
		/// Same file name that Save writes, without the folder; the .bcp name below is what
		/// DatabaseWriter renames that file to.
		/// </summary>
		public string GetXmlName()
		{
			return string.Format("{0}.xml", card);
		}


        public string GetBcpName()
        {
            return string.Format("{0}.bcp", card);
        }


		/// <summary>
		/// Reading returns the stored rank and resets it to "-", so a second read gives "-".
		/// Setting accepts "-" or text Convert.ToInt32 can parse, such as "3"; other text such as
		/// "x" throws inside the setter, is traced and leaves the old rank in place.
		/// </summary>
		[XmlIgnore]
		public string Rank
		{
			get 
			{
				string ret = this.rank;
				if (this.rank != "-")
					this.rank = "-";
				return ret;
			}
			set 
			{ 
				try 
				{
					if (value == "-")
						this.rank = value;
					else
					{
						Convert.ToInt32(value);
						this.rank = value;
					}
				} 
				catch (Exception ex) 
				{
					ErrorHandler.Trace(ex);
				}
			}
		}


		/// <summary>
		/// Formats time through Utilities.GetTime, passing the accuracy enum as its integer value.
		/// </summary>
		public string GetTime(Competition.TimingAccuracy accuracy)
		{
			return Utilities.GetTime(this.time, (int)accuracy, false);
		}


        /// <summary>
        /// Add control
        /// </summary>
		public void AddControl(Control control)
		{
			int index = controls.Count;
			control.order = index;
			controls.Add(control);			
		}


		#region AddErrorCode
		/// <summary>
		/// Adds an error code.
		/// </summary>
		/// <param name="code"></param>
		public void AddErrorCode(string code)
		{
			if (!this.errorCodes.Contains(code))
				errorCodes.Add(code);
		}

        #endregion AddErrorCode


		/// <summary>
		/// With no error codes it returns only the penalty and early-start parts, separated by
		/// single spaces. Otherwise it puts penalty and early start first, each followed by two
		/// spaces, then breakingPunchesText and the codes joined with ", ". Codes 31 and 45 give
		/// "...31, 45". It then clears the codes, so a second call shows no code list.
		/// </summary>
		public string Info(
            string breakingPunchesText,
            string penaltyText,
            string earlyText,
            int categoryPenalty)
		{
            if (this.errorCodes.Count < 1)
            {
                string temp = "";
                if (this.penalty > 0)
                    temp += penaltyText + FormatPenalty(this.penalty, categoryPenalty) + " ";
                if (this.startedEarly)
                    temp += earlyText;
                return temp;
            }

            string text = "";
            if (this.penalty > 0)
                text += penaltyText + FormatPenalty(this.penalty, categoryPenalty) + "  ";
            if (this.startedEarly)
                text += earlyText + "  ";

            text += breakingPunchesText;
            for (int i = 0; i < errorCodes.Count; i++ )
			{
				if (i == 0)				
					text += errorCodes[i].ToString();
				else
					text += ", " + errorCodes[i].ToString();				
			}
			this.errorCodes.Clear();
			return text;
		}


        /// <summary>
        /// Shows the penalty as a time and, when the category penalty unit is positive, the whole
        /// number of units in brackets. Penalty 120 with unit 60 gives the time then (2), and 150
        /// also gives (2) because of integer division. A unit of 0 or less leaves out the count,
        /// which also avoids dividing by zero.
        /// </summary>
        private string FormatPenalty(int penalty, int categoryPenalty)
        {
            if (categoryPenalty > 0)
                return string.Format(
                    "{0} ({1})",
                    Utilities.GetTime(penalty, 1000, false),
                    (penalty / categoryPenalty));
            else
                return string.Format("{0}", Utilities.GetTime(penalty, 1000, false));
        }


		#region ClearInfo
		/// <summary>
		/// Clears current error codes.
		/// </summary>
		public void ClearInfo()
		{
			this.errorCodes.Clear();
		}

		#endregion ClearInfo


		#region GetResults
		/// <summary>
		/// Returns control punches
		/// </summary>
		/// <returns></returns>
	    public DataAccessLayer.Results[] GetResults()
	    {
	        if (this.controls.Count < 1)
	            return null;

	        DataAccessLayer.Results[] results = new DataAccessLayer.Results[this.controls.Count];

	        for (int i = 0; i < this.controls.Count; i++)
	        {
	            Control control = (Control) this.controls[i];
	            results[i] = new DataAccessLayer.Results(this.personId, control.order, Convert.ToInt32(control.punchCode), control.punchtime, control.fixedtime, DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
	        }
	        return results;
	    }

	    #endregion GetResults

        #region Status

		/// <summary>
		/// DatabaseWriter casts these numeric values and stores them as the status; the XmlEnum
		/// names are what the saved file holds.
		/// </summary>
		public enum Status
		{
			[XmlEnum("OK")]
			EOk = 1,
			[XmlEnum("DisqProposal")]
			EDisqProposal = 4,
			[XmlEnum("Disq")]
			EDisq = 2,
			[XmlEnum("DNF")]
			EDnf = 3,
			[XmlEnum("WriteError")]
			EError = 5
		}

		#endregion

        #region ToString

        /// <summary>
        /// ToString.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (this.status == CompetitorInfo.Status.EError)
                return String.Format("Virhe! {0} {1}", this.compNo, this.name);
            else
                if (this.statusConfirmed)
                    return String.Format("({0}) {1} {2}", CardReaderControl.GetStatusChar(this.status), this.compNo, this.name);
                else
                    return String.Format("(?) {0} {1}", this.compNo, this.name);
        }

		#endregion ToString

		#region Equals
		/// <summary>
		/// CompetitorInfo equality
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override bool Equals(object o)
		{
            if (o == null || o.GetType() != typeof(CompetitorInfo))
                return false;

            if (personId == ((CompetitorInfo)o).personId)
				return true;

			return false;
		}
		#endregion Equals


		#region GetHashCode
		/// <summary>
		/// Gets the HashCode.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
		
		#endregion GetHashCode
		#region Operators
         /// <summary>
         /// The object casts compare references without calling this operator again. Two nulls are
         /// equal and one null is not; otherwise personId decides, as in Equals.
         /// </summary>
         public static bool operator ==(CompetitorInfo competitor1, CompetitorInfo competitor2)
         {
             if (((object)competitor1 == null) && ((object)competitor2 != null))
                 return false;
             if (((object)competitor1 != null) && ((object)competitor2 == null))
                 return false;
             if (((object)competitor1 == null) && ((object)competitor2 == null))
                 return true;

             if (object.Equals(competitor1.personId, competitor2.personId))
                return true;
             return false;
         }

         /// <summary>
         /// Gives the exact opposite of == and handles nulls the same way.
         /// </summary>
         public static bool operator !=(CompetitorInfo competitor1, CompetitorInfo competitor2)
         {
             if (((object)competitor1 == null) && ((object)competitor2 != null))
                 return true;
             if (((object)competitor1 != null) && ((object)competitor2 == null))
                 return true;
             if (((object)competitor1 == null) && ((object)competitor2 == null))
                 return false;

             if (competitor1.personId != competitor2.personId)
                 return true;
             return false;
         }
        #endregion Operators
		#endregion Public Methods
	}
}

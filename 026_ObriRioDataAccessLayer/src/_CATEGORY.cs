/*
 * Maps the CATEGORY table onto a typed entity built on the dOOdads Firebird base class. Typed
 * properties and their s_ string twins read and write columns of the loaded data by column name,
 * while the nested name classes translate between column, property and string-property names.
 * Filters and aggregates are built by registering WhereParameter and AggregateParameter objects on
 * the entity's Query, either through cached per-column properties of Where and Aggregate or
 * through TearOff properties that register a new object on every read. Loading calls the
 * PL_CATEGORY and PK_CATEGORY procedures, and saving uses commands for PI_, PU_ and PD_CATEGORY
 * whose parameters are bound to row columns. FlushData drops both clause objects, so the next
 * Where or Aggregate read starts from empty caches.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;

using MyGeneration.dOOdads; // using for persistence layer only

namespace ObriRio.DataAccessLayer
{	
	/// <summary>
	/// Encapsulates the 'CATEGORY' table
	/// </summary>
	public abstract class _CATEGORY : FirebirdSqlEntity
	{
		/// <summary>
		/// Points both the query source and the mapping at CATEGORY and selects Firebird SQL
		/// dialect 3, the dialect in which TIME is a column type of its own, matching the
		/// Time-typed parameters declared below.
		/// </summary>
		public _CATEGORY()
		{
			this.QuerySource = "CATEGORY";
			this.MappingName = "CATEGORY";
			base.Dialect = 3;
		}

		/// <summary>
		/// Factory for the typed Firebird parameters used by filters, aggregates and save commands.
		/// Every property builds a new FbParameter on each read, so no two commands or query
		/// conditions ever hold the same parameter object. Each name is the column name with an @
		/// prefix; the size argument is a character limit for the VarChar ones and 0 for all other
		/// types.
		/// </summary>
		protected class Parameters
		{
			public static FbParameter ID
			{
				// Integer key parameter: LoadByPrimaryKey passes it with the requested ID, the
				// delete command sends nothing else, and the insert command turns it into an
				// input-output parameter.
				get { return new FbParameter("@ID", FbDbType.Integer, 0); }
			}

			public static FbParameter NAME
			{
				// NAME is limited to 20 characters as a VarChar parameter.
				get { return new FbParameter("@NAME", FbDbType.VarChar, 20); }
			}

			public static FbParameter STARTINGINTERVAL
			{
				// STARTINGINTERVAL travels as text of at most 8 characters rather than as a time
				// value, which is why its property below is a string.
				get { return new FbParameter("@STARTINGINTERVAL", FbDbType.VarChar, 8); }
			}

			public static FbParameter FEEAMOUNT
			{
				// Fee amounts use Double, matching the double properties FEEAMOUNT and
				// LATEFEEAMOUNT.
				get { return new FbParameter("@FEEAMOUNT", FbDbType.Double, 0); }
			}

			public static FbParameter PENALTY
			{
				get { return new FbParameter("@PENALTY", FbDbType.Integer, 0); }
			}

			public static FbParameter LATEFEEAMOUNT
			{
				get { return new FbParameter("@LATEFEEAMOUNT", FbDbType.Double, 0); }
			}

			public static FbParameter PRIZEAMOUNT
			{
				// PRIZEAMOUNT is an Integer, so unlike the two fee amounts it carries whole
				// numbers only.
				get { return new FbParameter("@PRIZEAMOUNT", FbDbType.Integer, 0); }
			}

			public static FbParameter CORRESPONDING_LICREG_NAME
			{
				// The longest text parameter, up to 50 characters.
				get { return new FbParameter("@CORRESPONDING_LICREG_NAME", FbDbType.VarChar, 50); }
			}

			public static FbParameter GENDER
			{
				get { return new FbParameter("@GENDER", FbDbType.Integer, 0); }
			}

			public static FbParameter AGEMIN
			{
				get { return new FbParameter("@AGEMIN", FbDbType.Integer, 0); }
			}

			public static FbParameter AGEMAX
			{
				get { return new FbParameter("@AGEMAX", FbDbType.Integer, 0); }
			}

			public static FbParameter STATUS
			{
				get { return new FbParameter("@STATUS", FbDbType.Integer, 0); }
			}

			public static FbParameter ORDERNUMBER
			{
				get { return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0); }
			}

			public static FbParameter ROWVERSION
			{
				// ROWVERSION is a TimeStamp parameter and surfaces as the DateTime property of the
				// same name; it is sent with every insert and update like any other column.
				get { return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0); }
			}

			public static FbParameter TIMING_MODE
			{
				get { return new FbParameter("@TIMING_MODE", FbDbType.Integer, 0); }
			}

			public static FbParameter VACANT_PLACE_COUNT
			{
				get { return new FbParameter("@VACANT_PLACE_COUNT", FbDbType.Integer, 0); }
			}

			public static FbParameter COMPETITION_ID
			{
				get { return new FbParameter("@COMPETITION_ID", FbDbType.Integer, 0); }
			}

			public static FbParameter RELAY_LEG_AMOUNT
			{
				get { return new FbParameter("@RELAY_LEG_AMOUNT", FbDbType.Integer, 0); }
			}

			public static FbParameter LEG_FINISH_ENDTIME
			{
				// Both relay times use Time and surface as TimeSpan properties, so they hold a
				// time of day without a date part.
				get { return new FbParameter("@LEG_FINISH_ENDTIME", FbDbType.Time, 0); }
			}

			public static FbParameter RELAY_MASS_STARTTIME
			{
				get { return new FbParameter("@RELAY_MASS_STARTTIME", FbDbType.Time, 0); }
			}
		}
		#region ColumnNames 
		
		/// <summary>
		/// Database column names. Every typed property, every where and aggregate parameter and
		/// every command SourceColumn looks data up by these strings, so each must match the column
		/// in the loaded data exactly.
		/// </summary>
		public class ColumnNames
		{ 
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string STARTINGINTERVAL = "STARTINGINTERVAL";
            public const string FEEAMOUNT = "FEEAMOUNT";
            public const string PENALTY = "PENALTY";
            public const string LATEFEEAMOUNT = "LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "CORRESPONDING_LICREG_NAME";
            public const string GENDER = "GENDER";
            public const string AGEMIN = "AGEMIN";
            public const string AGEMAX = "AGEMAX";
            public const string STATUS = "STATUS";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";
            public const string TIMING_MODE = "TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "RELAY_MASS_STARTTIME";
		
 			/// <summary>
 			/// Translates a column name into the matching property name through a table built on
 			/// the first call and then reused by all instances. Lookup is exact and case-sensitive:
 			/// "AGEMIN" yields "AGEMIN", while "agemin" or an unknown name finds no key, the
 			/// Hashtable indexer yields null and the cast passes that null back to the caller.
 			/// </summary>
 			static public string ToPropertyName(string columnName)
			{
				// The table is static, so this check builds it once and every later call, from any
				// instance, only reads it.
				if(ht == null)
				{
					ht = new Hashtable();
					
					// Keys are column names and values are property names; all twenty columns are
					// entered.
					ht[ID] = _CATEGORY.PropertyNames.ID;
					ht[NAME] = _CATEGORY.PropertyNames.NAME;
					ht[STARTINGINTERVAL] = _CATEGORY.PropertyNames.STARTINGINTERVAL;
					ht[FEEAMOUNT] = _CATEGORY.PropertyNames.FEEAMOUNT;
					ht[PENALTY] = _CATEGORY.PropertyNames.PENALTY;
					ht[LATEFEEAMOUNT] = _CATEGORY.PropertyNames.LATEFEEAMOUNT;
					ht[PRIZEAMOUNT] = _CATEGORY.PropertyNames.PRIZEAMOUNT;
					ht[CORRESPONDING_LICREG_NAME] = _CATEGORY.PropertyNames.CORRESPONDING_LICREG_NAME;
					ht[GENDER] = _CATEGORY.PropertyNames.GENDER;
					ht[AGEMIN] = _CATEGORY.PropertyNames.AGEMIN;
					ht[AGEMAX] = _CATEGORY.PropertyNames.AGEMAX;
					ht[STATUS] = _CATEGORY.PropertyNames.STATUS;
					ht[ORDERNUMBER] = _CATEGORY.PropertyNames.ORDERNUMBER;
					ht[ROWVERSION] = _CATEGORY.PropertyNames.ROWVERSION;
					ht[TIMING_MODE] = _CATEGORY.PropertyNames.TIMING_MODE;
					ht[VACANT_PLACE_COUNT] = _CATEGORY.PropertyNames.VACANT_PLACE_COUNT;
					ht[COMPETITION_ID] = _CATEGORY.PropertyNames.COMPETITION_ID;
					ht[RELAY_LEG_AMOUNT] = _CATEGORY.PropertyNames.RELAY_LEG_AMOUNT;
					ht[LEG_FINISH_ENDTIME] = _CATEGORY.PropertyNames.LEG_FINISH_ENDTIME;
					ht[RELAY_MASS_STARTTIME] = _CATEGORY.PropertyNames.RELAY_MASS_STARTTIME;
				}

				return (string)ht[columnName];
			}

			/// <summary>
			/// Lazily filled column-to-property table, null until the first ToPropertyName call.
			/// </summary>
			static private Hashtable ht = null;
		}
		#endregion
			
		#region PropertyNames
	
		/// <summary>
		/// Names of the typed properties, with the reverse translation back to column names.
		/// </summary>
		public class PropertyNames
		{ 
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string STARTINGINTERVAL = "STARTINGINTERVAL";
            public const string FEEAMOUNT = "FEEAMOUNT";
            public const string PENALTY = "PENALTY";
            public const string LATEFEEAMOUNT = "LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "CORRESPONDING_LICREG_NAME";
            public const string GENDER = "GENDER";
            public const string AGEMIN = "AGEMIN";
            public const string AGEMAX = "AGEMAX";
            public const string STATUS = "STATUS";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";
            public const string TIMING_MODE = "TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "RELAY_MASS_STARTTIME";

			/// <summary>
			/// Reverse of ToPropertyName, built lazily the same way and returning null for a name
			/// it does not hold. Every entry maps a name to an identical string, yet callers still
			/// go through the table, so renaming a property or a column means changing the
			/// constants and both tables together.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CATEGORY.ColumnNames.ID;
					ht[NAME] = _CATEGORY.ColumnNames.NAME;
					ht[STARTINGINTERVAL] = _CATEGORY.ColumnNames.STARTINGINTERVAL;
					ht[FEEAMOUNT] = _CATEGORY.ColumnNames.FEEAMOUNT;
					ht[PENALTY] = _CATEGORY.ColumnNames.PENALTY;
					ht[LATEFEEAMOUNT] = _CATEGORY.ColumnNames.LATEFEEAMOUNT;
					ht[PRIZEAMOUNT] = _CATEGORY.ColumnNames.PRIZEAMOUNT;
					ht[CORRESPONDING_LICREG_NAME] = _CATEGORY.ColumnNames.CORRESPONDING_LICREG_NAME;
					ht[GENDER] = _CATEGORY.ColumnNames.GENDER;
					ht[AGEMIN] = _CATEGORY.ColumnNames.AGEMIN;
					ht[AGEMAX] = _CATEGORY.ColumnNames.AGEMAX;
					ht[STATUS] = _CATEGORY.ColumnNames.STATUS;
					ht[ORDERNUMBER] = _CATEGORY.ColumnNames.ORDERNUMBER;
					ht[ROWVERSION] = _CATEGORY.ColumnNames.ROWVERSION;
					ht[TIMING_MODE] = _CATEGORY.ColumnNames.TIMING_MODE;
					ht[VACANT_PLACE_COUNT] = _CATEGORY.ColumnNames.VACANT_PLACE_COUNT;
					ht[COMPETITION_ID] = _CATEGORY.ColumnNames.COMPETITION_ID;
					ht[RELAY_LEG_AMOUNT] = _CATEGORY.ColumnNames.RELAY_LEG_AMOUNT;
					ht[LEG_FINISH_ENDTIME] = _CATEGORY.ColumnNames.LEG_FINISH_ENDTIME;
					ht[RELAY_MASS_STARTTIME] = _CATEGORY.ColumnNames.RELAY_MASS_STARTTIME;
				}

				return (string)ht[propertyName];
			}

			/// <summary>
			/// Separate static table for this direction; it shares nothing with the one in
			/// ColumnNames.
			/// </summary>
			static private Hashtable ht = null;
		}
		#endregion
		
		#region StringPropertyNames
	
		/// <summary>
		/// Names of the s_ string properties, each being the property name with an s_ prefix, for
		/// code that refers to the string forms by name.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ID = "s_ID";
            public const string NAME = "s_NAME";
            public const string STARTINGINTERVAL = "s_STARTINGINTERVAL";
            public const string FEEAMOUNT = "s_FEEAMOUNT";
            public const string PENALTY = "s_PENALTY";
            public const string LATEFEEAMOUNT = "s_LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "s_PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "s_CORRESPONDING_LICREG_NAME";
            public const string GENDER = "s_GENDER";
            public const string AGEMIN = "s_AGEMIN";
            public const string AGEMAX = "s_AGEMAX";
            public const string STATUS = "s_STATUS";
            public const string ORDERNUMBER = "s_ORDERNUMBER";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string TIMING_MODE = "s_TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "s_VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "s_COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "s_RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "s_LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "s_RELAY_MASS_STARTTIME";
		}
		#endregion

		#region Properties
			
		/// <summary>
		/// Typed accessors: each reads or writes through the base class by its ColumnNames
		/// constant, and the base does the conversion to int, string, double, DateTime or TimeSpan.
		/// They are virtual, and the s_ setters below assign through them, so an override here also
		/// sees values set in string form.
		/// </summary>
		public virtual int ID
		{
			get { return base.Getint(ColumnNames.ID); }
			set 
			{ 
				base.Setint(ColumnNames.ID, value);
			}
		}
			
		public virtual string NAME
		{
			get { return base.Getstring(ColumnNames.NAME); }
			set 
			{ 
				base.Setstring(ColumnNames.NAME, value);
			}
		}
			
		public virtual string STARTINGINTERVAL
		{
			get { return base.Getstring(ColumnNames.STARTINGINTERVAL); }
			set 
			{ 
				base.Setstring(ColumnNames.STARTINGINTERVAL, value);
			}
		}
			
		/// <summary>
		/// A double, matching the Double parameter used for filtering and saving.
		/// </summary>
		public virtual double FEEAMOUNT
		{
			get { return base.Getdouble(ColumnNames.FEEAMOUNT); }
			set 
			{ 
				base.Setdouble(ColumnNames.FEEAMOUNT, value);
			}
		}
			
		public virtual int PENALTY
		{
			get { return base.Getint(ColumnNames.PENALTY); }
			set 
			{ 
				base.Setint(ColumnNames.PENALTY, value);
			}
		}
			
		public virtual double LATEFEEAMOUNT
		{
			get { return base.Getdouble(ColumnNames.LATEFEEAMOUNT); }
			set 
			{ 
				base.Setdouble(ColumnNames.LATEFEEAMOUNT, value);
			}
		}
			
		public virtual int PRIZEAMOUNT
		{
			get { return base.Getint(ColumnNames.PRIZEAMOUNT); }
			set 
			{ 
				base.Setint(ColumnNames.PRIZEAMOUNT, value);
			}
		}
			
		public virtual string CORRESPONDING_LICREG_NAME
		{
			get { return base.Getstring(ColumnNames.CORRESPONDING_LICREG_NAME); }
			set 
			{ 
				base.Setstring(ColumnNames.CORRESPONDING_LICREG_NAME, value);
			}
		}
			
		public virtual int GENDER
		{
			get { return base.Getint(ColumnNames.GENDER); }
			set 
			{ 
				base.Setint(ColumnNames.GENDER, value);
			}
		}
			
		public virtual int AGEMIN
		{
			get { return base.Getint(ColumnNames.AGEMIN); }
			set 
			{ 
				base.Setint(ColumnNames.AGEMIN, value);
			}
		}
			
		public virtual int AGEMAX
		{
			get { return base.Getint(ColumnNames.AGEMAX); }
			set 
			{ 
				base.Setint(ColumnNames.AGEMAX, value);
			}
		}
			
		public virtual int STATUS
		{
			get { return base.Getint(ColumnNames.STATUS); }
			set 
			{ 
				base.Setint(ColumnNames.STATUS, value);
			}
		}
			
		public virtual int ORDERNUMBER
		{
			get { return base.Getint(ColumnNames.ORDERNUMBER); }
			set 
			{ 
				base.Setint(ColumnNames.ORDERNUMBER, value);
			}
		}
			
		/// <summary>
		/// DateTime view of the TimeStamp column of the same name.
		/// </summary>
		public virtual DateTime ROWVERSION
		{
			get { return base.GetDateTime(ColumnNames.ROWVERSION); }
			set 
			{ 
				base.SetDateTime(ColumnNames.ROWVERSION, value);
			}
		}
			
		public virtual int TIMING_MODE
		{
			get { return base.Getint(ColumnNames.TIMING_MODE); }
			set 
			{ 
				base.Setint(ColumnNames.TIMING_MODE, value);
			}
		}
			
		public virtual int VACANT_PLACE_COUNT
		{
			get { return base.Getint(ColumnNames.VACANT_PLACE_COUNT); }
			set 
			{ 
				base.Setint(ColumnNames.VACANT_PLACE_COUNT, value);
			}
		}
			
		public virtual int COMPETITION_ID
		{
			get { return base.Getint(ColumnNames.COMPETITION_ID); }
			set 
			{ 
				base.Setint(ColumnNames.COMPETITION_ID, value);
			}
		}
			
		public virtual int RELAY_LEG_AMOUNT
		{
			get { return base.Getint(ColumnNames.RELAY_LEG_AMOUNT); }
			set 
			{ 
				base.Setint(ColumnNames.RELAY_LEG_AMOUNT, value);
			}
		}
			
		/// <summary>
		/// TimeSpan view of a Time column; the save commands send it back through a Time parameter.
		/// </summary>
		public virtual TimeSpan LEG_FINISH_ENDTIME
		{
			get { return base.GetTimeSpan(ColumnNames.LEG_FINISH_ENDTIME); }
			set 
			{ 
				base.SetTimeSpan(ColumnNames.LEG_FINISH_ENDTIME, value);
			}
		}
			
		public virtual TimeSpan RELAY_MASS_STARTTIME
		{
			get { return base.GetTimeSpan(ColumnNames.RELAY_MASS_STARTTIME); }
			set 
			{ 
				base.SetTimeSpan(ColumnNames.RELAY_MASS_STARTTIME, value);
			}
		}
		
		/// <summary>
		/// String form of ID. The getter maps a null column to an empty string instead of a number;
		/// the setter maps an empty string to a null column, and otherwise converts the text
		/// through the base and stores the result through the ID property. Example: s_ID = "42"
		/// stores 42 in ID, while s_ID = "" nulls the column, and reading s_ID afterwards gives ""
		/// again.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}
			set
			{
				// The test is an exact match with string.Empty, so null and whitespace-only text
				// skip it and go to the conversion branch instead.
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
		}
		
		/// <summary>
		/// Even for a text column an empty string is not stored as such: it nulls the column, so
		/// NAME cannot be set to an empty string through this property.
		/// </summary>
		public virtual string s_NAME
		{
			get
			{
				return IsColumnNull(ColumnNames.NAME) ? string.Empty : base.GetstringAsString(ColumnNames.NAME);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.NAME);
				else
					this.NAME = base.SetstringAsString(ColumnNames.NAME, value);
			}
		}
		
		public virtual string s_STARTINGINTERVAL
		{
			get
			{
				return IsColumnNull(ColumnNames.STARTINGINTERVAL) ? string.Empty : base.GetstringAsString(ColumnNames.STARTINGINTERVAL);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.STARTINGINTERVAL);
				else
					this.STARTINGINTERVAL = base.SetstringAsString(ColumnNames.STARTINGINTERVAL, value);
			}
		}
		
		/// <summary>
		/// Uses the double conversions of the base, so s_FEEAMOUNT = "" nulls the fee, while any
		/// other text is converted to a double before it reaches FEEAMOUNT.
		/// </summary>
		public virtual string s_FEEAMOUNT
		{
			get
			{
				return IsColumnNull(ColumnNames.FEEAMOUNT) ? string.Empty : base.GetdoubleAsString(ColumnNames.FEEAMOUNT);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.FEEAMOUNT);
				else
					this.FEEAMOUNT = base.SetdoubleAsString(ColumnNames.FEEAMOUNT, value);
			}
		}
		
		public virtual string s_PENALTY
		{
			get
			{
				return IsColumnNull(ColumnNames.PENALTY) ? string.Empty : base.GetintAsString(ColumnNames.PENALTY);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.PENALTY);
				else
					this.PENALTY = base.SetintAsString(ColumnNames.PENALTY, value);
			}
		}
		
		public virtual string s_LATEFEEAMOUNT
		{
			get
			{
				return IsColumnNull(ColumnNames.LATEFEEAMOUNT) ? string.Empty : base.GetdoubleAsString(ColumnNames.LATEFEEAMOUNT);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.LATEFEEAMOUNT);
				else
					this.LATEFEEAMOUNT = base.SetdoubleAsString(ColumnNames.LATEFEEAMOUNT, value);
			}
		}
		
		public virtual string s_PRIZEAMOUNT
		{
			get
			{
				return IsColumnNull(ColumnNames.PRIZEAMOUNT) ? string.Empty : base.GetintAsString(ColumnNames.PRIZEAMOUNT);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.PRIZEAMOUNT);
				else
					this.PRIZEAMOUNT = base.SetintAsString(ColumnNames.PRIZEAMOUNT, value);
			}
		}
		
		public virtual string s_CORRESPONDING_LICREG_NAME
		{
			get
			{
				return IsColumnNull(ColumnNames.CORRESPONDING_LICREG_NAME) ? string.Empty : base.GetstringAsString(ColumnNames.CORRESPONDING_LICREG_NAME);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.CORRESPONDING_LICREG_NAME);
				else
					this.CORRESPONDING_LICREG_NAME = base.SetstringAsString(ColumnNames.CORRESPONDING_LICREG_NAME, value);
			}
		}
		
		public virtual string s_GENDER
		{
			get
			{
				return IsColumnNull(ColumnNames.GENDER) ? string.Empty : base.GetintAsString(ColumnNames.GENDER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.GENDER);
				else
					this.GENDER = base.SetintAsString(ColumnNames.GENDER, value);
			}
		}
		
		/// <summary>
		/// Tells an unset limit apart from zero: a null AGEMIN column reads back as "", while a
		/// stored 0 reads back through the base's int-to-string conversion.
		/// </summary>
		public virtual string s_AGEMIN
		{
			get
			{
				return IsColumnNull(ColumnNames.AGEMIN) ? string.Empty : base.GetintAsString(ColumnNames.AGEMIN);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.AGEMIN);
				else
					this.AGEMIN = base.SetintAsString(ColumnNames.AGEMIN, value);
			}
		}
		
		public virtual string s_AGEMAX
		{
			get
			{
				return IsColumnNull(ColumnNames.AGEMAX) ? string.Empty : base.GetintAsString(ColumnNames.AGEMAX);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.AGEMAX);
				else
					this.AGEMAX = base.SetintAsString(ColumnNames.AGEMAX, value);
			}
		}
		
		public virtual string s_STATUS
		{
			get
			{
				return IsColumnNull(ColumnNames.STATUS) ? string.Empty : base.GetintAsString(ColumnNames.STATUS);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.STATUS);
				else
					this.STATUS = base.SetintAsString(ColumnNames.STATUS, value);
			}
		}
		
		public virtual string s_ORDERNUMBER
		{
			get
			{
				return IsColumnNull(ColumnNames.ORDERNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.ORDERNUMBER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ORDERNUMBER);
				else
					this.ORDERNUMBER = base.SetintAsString(ColumnNames.ORDERNUMBER, value);
			}
		}
		
		/// <summary>
		/// Round-trips the timestamp as text through the base's DateTime conversions; assigning ""
		/// nulls the column that the save commands then send.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return IsColumnNull(ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(ColumnNames.ROWVERSION, value);
			}
		}
		
		public virtual string s_TIMING_MODE
		{
			get
			{
				return IsColumnNull(ColumnNames.TIMING_MODE) ? string.Empty : base.GetintAsString(ColumnNames.TIMING_MODE);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.TIMING_MODE);
				else
					this.TIMING_MODE = base.SetintAsString(ColumnNames.TIMING_MODE, value);
			}
		}
		
		public virtual string s_VACANT_PLACE_COUNT
		{
			get
			{
				return IsColumnNull(ColumnNames.VACANT_PLACE_COUNT) ? string.Empty : base.GetintAsString(ColumnNames.VACANT_PLACE_COUNT);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.VACANT_PLACE_COUNT);
				else
					this.VACANT_PLACE_COUNT = base.SetintAsString(ColumnNames.VACANT_PLACE_COUNT, value);
			}
		}
		
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return IsColumnNull(ColumnNames.COMPETITION_ID) ? string.Empty : base.GetintAsString(ColumnNames.COMPETITION_ID);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.COMPETITION_ID);
				else
					this.COMPETITION_ID = base.SetintAsString(ColumnNames.COMPETITION_ID, value);
			}
		}
		
		public virtual string s_RELAY_LEG_AMOUNT
		{
			get
			{
				return IsColumnNull(ColumnNames.RELAY_LEG_AMOUNT) ? string.Empty : base.GetintAsString(ColumnNames.RELAY_LEG_AMOUNT);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.RELAY_LEG_AMOUNT);
				else
					this.RELAY_LEG_AMOUNT = base.SetintAsString(ColumnNames.RELAY_LEG_AMOUNT, value);
			}
		}
		
		/// <summary>
		/// TimeSpan counterpart of the string pattern; both relay time properties use the base's
		/// TimeSpan text conversions.
		/// </summary>
		public virtual string s_LEG_FINISH_ENDTIME
		{
			get
			{
				return IsColumnNull(ColumnNames.LEG_FINISH_ENDTIME) ? string.Empty : base.GetTimeSpanAsString(ColumnNames.LEG_FINISH_ENDTIME);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.LEG_FINISH_ENDTIME);
				else
					this.LEG_FINISH_ENDTIME = base.SetTimeSpanAsString(ColumnNames.LEG_FINISH_ENDTIME, value);
			}
		}
		
		public virtual string s_RELAY_MASS_STARTTIME
		{
			get
			{
				return IsColumnNull(ColumnNames.RELAY_MASS_STARTTIME) ? string.Empty : base.GetTimeSpanAsString(ColumnNames.RELAY_MASS_STARTTIME);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.RELAY_MASS_STARTTIME);
				else
					this.RELAY_MASS_STARTTIME = base.SetTimeSpanAsString(ColumnNames.RELAY_MASS_STARTTIME, value);
			}
		}
		
		#endregion
		
		#region WhereParameter TearOff's
		/// <summary>
		/// Builds filter conditions for one entity. Each per-column property registers its
		/// WhereParameter on the entity's Query once and then returns that same object, while
		/// TearOff gives uncached access for adding further conditions on a column.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created on first use and then reused, so every TearOff read on this clause goes
			/// through one TearOffWhereParameter.
			/// </summary>
			public TearOffWhereParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffWhereParameter(this);
					}

					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
			/// <summary>
			/// Uncached condition factory: each property read builds a new WhereParameter and
			/// registers it on the query right away. Reading TearOff.AGEMIN twice therefore adds
			/// two AGEMIN conditions, for example one for a lower bound and one for an upper bound,
			/// which the cached AGEMIN property cannot express.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(WhereClause clause)
				{
					this._clause = clause;
				}
				
		
				public WhereParameter ID
				{
					get
					{
						// Pairs the column name with a fresh typed FbParameter from Parameters, so
						// each condition carries its own parameter object.
						WhereParameter parm = new WhereParameter(ColumnNames.ID, Parameters.ID);
						// Registration happens inside the getter, so even reading this property
						// only to inspect it adds a condition to the query.
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter NAME
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.NAME, Parameters.NAME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter STARTINGINTERVAL
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.STARTINGINTERVAL, Parameters.STARTINGINTERVAL);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter FEEAMOUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.FEEAMOUNT, Parameters.FEEAMOUNT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter PENALTY
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.PENALTY, Parameters.PENALTY);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter LATEFEEAMOUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.LATEFEEAMOUNT, Parameters.LATEFEEAMOUNT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter PRIZEAMOUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.PRIZEAMOUNT, Parameters.PRIZEAMOUNT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter CORRESPONDING_LICREG_NAME
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.CORRESPONDING_LICREG_NAME, Parameters.CORRESPONDING_LICREG_NAME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter GENDER
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.GENDER, Parameters.GENDER);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter AGEMIN
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.AGEMIN, Parameters.AGEMIN);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter AGEMAX
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.AGEMAX, Parameters.AGEMAX);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter STATUS
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.STATUS, Parameters.STATUS);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter ORDERNUMBER
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.ORDERNUMBER, Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.ROWVERSION, Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter TIMING_MODE
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.TIMING_MODE, Parameters.TIMING_MODE);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter VACANT_PLACE_COUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.VACANT_PLACE_COUNT, Parameters.VACANT_PLACE_COUNT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.COMPETITION_ID, Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter RELAY_LEG_AMOUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.RELAY_LEG_AMOUNT, Parameters.RELAY_LEG_AMOUNT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter LEG_FINISH_ENDTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.LEG_FINISH_ENDTIME, Parameters.LEG_FINISH_ENDTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public WhereParameter RELAY_MASS_STARTTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter(ColumnNames.RELAY_MASS_STARTTIME, Parameters.RELAY_MASS_STARTTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				/// <summary>
				/// Back-reference to the owning clause; being nested, this class can reach the
				/// clause's private _entity and through it the entity's Query.
				/// </summary>
				private _CATEGORY.WhereClause _clause;
			}
			#endregion

		    #region WhereParameter Properties
		    
			/// <summary>
			/// Cached condition on ID: the first read registers one parameter via TearOff and later
			/// reads return that object, so setting its value twice changes one condition instead
			/// of adding a second.
			/// </summary>
			public WhereParameter ID
			{
				get
				{
					if(_ID_W == null)
					{
						// TearOff.ID both creates and registers the parameter, so caching its
						// result here is what keeps repeated reads from adding conditions.
						_ID_W = TearOff.ID;
					}
					
					return _ID_W;
				}
			}		
			
			public WhereParameter NAME
			{
				get
				{
					if(_NAME_W == null)
					{
						_NAME_W = TearOff.NAME;
					}
					
					return _NAME_W;
				}
			}		
			
			public WhereParameter STARTINGINTERVAL
			{
				get
				{
					if(_STARTINGINTERVAL_W == null)
					{
						_STARTINGINTERVAL_W = TearOff.STARTINGINTERVAL;
					}
					
					return _STARTINGINTERVAL_W;
				}
			}		
			
			public WhereParameter FEEAMOUNT
			{
				get
				{
					if(_FEEAMOUNT_W == null)
					{
						_FEEAMOUNT_W = TearOff.FEEAMOUNT;
					}
					
					return _FEEAMOUNT_W;
				}
			}		
			
			public WhereParameter PENALTY
			{
				get
				{
					if(_PENALTY_W == null)
					{
						_PENALTY_W = TearOff.PENALTY;
					}
					
					return _PENALTY_W;
				}
			}		
			
			public WhereParameter LATEFEEAMOUNT
			{
				get
				{
					if(_LATEFEEAMOUNT_W == null)
					{
						_LATEFEEAMOUNT_W = TearOff.LATEFEEAMOUNT;
					}
					
					return _LATEFEEAMOUNT_W;
				}
			}		
			
			public WhereParameter PRIZEAMOUNT
			{
				get
				{
					if(_PRIZEAMOUNT_W == null)
					{
						_PRIZEAMOUNT_W = TearOff.PRIZEAMOUNT;
					}
					
					return _PRIZEAMOUNT_W;
				}
			}		
			
			public WhereParameter CORRESPONDING_LICREG_NAME
			{
				get
				{
					if(_CORRESPONDING_LICREG_NAME_W == null)
					{
						_CORRESPONDING_LICREG_NAME_W = TearOff.CORRESPONDING_LICREG_NAME;
					}
					
					return _CORRESPONDING_LICREG_NAME_W;
				}
			}		
			
			public WhereParameter GENDER
			{
				get
				{
					if(_GENDER_W == null)
					{
						_GENDER_W = TearOff.GENDER;
					}
					
					return _GENDER_W;
				}
			}		
			
			public WhereParameter AGEMIN
			{
				get
				{
					if(_AGEMIN_W == null)
					{
						_AGEMIN_W = TearOff.AGEMIN;
					}
					
					return _AGEMIN_W;
				}
			}		
			
			public WhereParameter AGEMAX
			{
				get
				{
					if(_AGEMAX_W == null)
					{
						_AGEMAX_W = TearOff.AGEMAX;
					}
					
					return _AGEMAX_W;
				}
			}		
			
			public WhereParameter STATUS
			{
				get
				{
					if(_STATUS_W == null)
					{
						_STATUS_W = TearOff.STATUS;
					}
					
					return _STATUS_W;
				}
			}		
			
			public WhereParameter ORDERNUMBER
			{
				get
				{
					if(_ORDERNUMBER_W == null)
					{
						_ORDERNUMBER_W = TearOff.ORDERNUMBER;
					}
					
					return _ORDERNUMBER_W;
				}
			}		
			
			public WhereParameter ROWVERSION
			{
				get
				{
					if(_ROWVERSION_W == null)
					{
						_ROWVERSION_W = TearOff.ROWVERSION;
					}
					
					return _ROWVERSION_W;
				}
			}		
			
			public WhereParameter TIMING_MODE
			{
				get
				{
					if(_TIMING_MODE_W == null)
					{
						_TIMING_MODE_W = TearOff.TIMING_MODE;
					}
					
					return _TIMING_MODE_W;
				}
			}		
			
			public WhereParameter VACANT_PLACE_COUNT
			{
				get
				{
					if(_VACANT_PLACE_COUNT_W == null)
					{
						_VACANT_PLACE_COUNT_W = TearOff.VACANT_PLACE_COUNT;
					}
					
					return _VACANT_PLACE_COUNT_W;
				}
			}		
			
			public WhereParameter COMPETITION_ID
			{
				get
				{
					if(_COMPETITION_ID_W == null)
					{
						_COMPETITION_ID_W = TearOff.COMPETITION_ID;
					}
					
					return _COMPETITION_ID_W;
				}
			}		
			
			public WhereParameter RELAY_LEG_AMOUNT
			{
				get
				{
					if(_RELAY_LEG_AMOUNT_W == null)
					{
						_RELAY_LEG_AMOUNT_W = TearOff.RELAY_LEG_AMOUNT;
					}
					
					return _RELAY_LEG_AMOUNT_W;
				}
			}		
			
			public WhereParameter LEG_FINISH_ENDTIME
			{
				get
				{
					if(_LEG_FINISH_ENDTIME_W == null)
					{
						_LEG_FINISH_ENDTIME_W = TearOff.LEG_FINISH_ENDTIME;
					}
					
					return _LEG_FINISH_ENDTIME_W;
				}
			}		
			
			public WhereParameter RELAY_MASS_STARTTIME
			{
				get
				{
					if(_RELAY_MASS_STARTTIME_W == null)
					{
						_RELAY_MASS_STARTTIME_W = TearOff.RELAY_MASS_STARTTIME;
					}
					
					return _RELAY_MASS_STARTTIME_W;
				}
			}		
			
			#endregion

			/// <summary>
			/// Clears every cached condition and then flushes the where parameters held by the
			/// entity's Query. After the reset, the next read of any column property creates and
			/// registers a fresh parameter instead of returning one from before.
			/// </summary>
			public void WhereClauseReset()
			{
				
				_ID_W = null;
				_NAME_W = null;
				_STARTINGINTERVAL_W = null;
				_FEEAMOUNT_W = null;
				_PENALTY_W = null;
				_LATEFEEAMOUNT_W = null;
				_PRIZEAMOUNT_W = null;
				_CORRESPONDING_LICREG_NAME_W = null;
				_GENDER_W = null;
				_AGEMIN_W = null;
				_AGEMAX_W = null;
				_STATUS_W = null;
				_ORDERNUMBER_W = null;
				_ROWVERSION_W = null;
				_TIMING_MODE_W = null;
				_VACANT_PLACE_COUNT_W = null;
				_COMPETITION_ID_W = null;
				_RELAY_LEG_AMOUNT_W = null;
				_LEG_FINISH_ENDTIME_W = null;
				_RELAY_MASS_STARTTIME_W = null;
				// The TearOff object is left in place because it holds nothing but its
				// back-reference to this clause, so it stays usable after the reset.
				this._entity.Query.FlushWhereParameters();
			}
			
			/// <summary>
			/// One cache slot per column, null until the matching property is first read and again
			/// after WhereClauseReset.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _NAME_W = null;
			private WhereParameter _STARTINGINTERVAL_W = null;
			private WhereParameter _FEEAMOUNT_W = null;
			private WhereParameter _PENALTY_W = null;
			private WhereParameter _LATEFEEAMOUNT_W = null;
			private WhereParameter _PRIZEAMOUNT_W = null;
			private WhereParameter _CORRESPONDING_LICREG_NAME_W = null;
			private WhereParameter _GENDER_W = null;
			private WhereParameter _AGEMIN_W = null;
			private WhereParameter _AGEMAX_W = null;
			private WhereParameter _STATUS_W = null;
			private WhereParameter _ORDERNUMBER_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private WhereParameter _TIMING_MODE_W = null;
			private WhereParameter _VACANT_PLACE_COUNT_W = null;
			private WhereParameter _COMPETITION_ID_W = null;
			private WhereParameter _RELAY_LEG_AMOUNT_W = null;
			private WhereParameter _LEG_FINISH_ENDTIME_W = null;
			private WhereParameter _RELAY_MASS_STARTTIME_W = null;
			
			/// <summary>
			/// Typed as BusinessEntity, so the clause uses only the base Query and does not depend
			/// on _CATEGORY members.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
			
		}

		/// <summary>
		/// Created on first read; FlushData sets the field back to null, so the first read after a
		/// flush builds a new clause with empty caches.
		/// </summary>
		public WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new WhereClause(this);
				}
		
				return _whereClause;
			}
		}

		private WhereClause _whereClause = null;
		#endregion
		
		#region Aggregate TearOff's
		/// <summary>
		/// Counterpart of WhereClause for aggregates: the same cached properties, TearOff factory
		/// and reset, but registering AggregateParameter objects through the Query's aggregate
		/// list.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Lazily created single TearOffAggregateParameter for this clause.
			/// </summary>
			public TearOffAggregateParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffAggregateParameter(this);
					}

					return _tearOff;
				}
			}
				
			#region AggregateParameter TearOff's
			/// <summary>
			/// Each read creates and registers a new AggregateParameter, so reading
			/// TearOff.FEEAMOUNT twice adds two FEEAMOUNT entries to the query.
			/// </summary>
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(AggregateClause clause)
				{
					this._clause = clause;
				}
				
		
				public AggregateParameter ID
				{
					get
					{
						// Column name plus a fresh typed parameter from Parameters, as in the
						// where tear-off.
						AggregateParameter parm = new AggregateParameter(ColumnNames.ID, Parameters.ID);
						// Registered on read, like the where tear-off, so a read whose result is
						// never used still adds an aggregate entry.
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter NAME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.NAME, Parameters.NAME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter STARTINGINTERVAL
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.STARTINGINTERVAL, Parameters.STARTINGINTERVAL);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter FEEAMOUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.FEEAMOUNT, Parameters.FEEAMOUNT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter PENALTY
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.PENALTY, Parameters.PENALTY);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter LATEFEEAMOUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.LATEFEEAMOUNT, Parameters.LATEFEEAMOUNT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter PRIZEAMOUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.PRIZEAMOUNT, Parameters.PRIZEAMOUNT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter CORRESPONDING_LICREG_NAME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.CORRESPONDING_LICREG_NAME, Parameters.CORRESPONDING_LICREG_NAME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter GENDER
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.GENDER, Parameters.GENDER);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter AGEMIN
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.AGEMIN, Parameters.AGEMIN);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter AGEMAX
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.AGEMAX, Parameters.AGEMAX);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter STATUS
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.STATUS, Parameters.STATUS);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter ORDERNUMBER
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.ORDERNUMBER, Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.ROWVERSION, Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter TIMING_MODE
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.TIMING_MODE, Parameters.TIMING_MODE);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter VACANT_PLACE_COUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.VACANT_PLACE_COUNT, Parameters.VACANT_PLACE_COUNT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.COMPETITION_ID, Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter RELAY_LEG_AMOUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.RELAY_LEG_AMOUNT, Parameters.RELAY_LEG_AMOUNT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter LEG_FINISH_ENDTIME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.LEG_FINISH_ENDTIME, Parameters.LEG_FINISH_ENDTIME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public AggregateParameter RELAY_MASS_STARTTIME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(ColumnNames.RELAY_MASS_STARTTIME, Parameters.RELAY_MASS_STARTTIME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				/// <summary>
				/// Back-reference giving access to the clause's _entity.
				/// </summary>
				private _CATEGORY.AggregateClause _clause;
			}
			#endregion
		
			#region AggregateParameter Properties
			
			/// <summary>
			/// Cached aggregate entry for ID, registered on first read and reused afterwards until
			/// AggregateClauseReset.
			/// </summary>
			public AggregateParameter ID
			{
				get
				{
					if(_ID_W == null)
					{
						// Registration happens inside TearOff, so this assignment is the only
						// point where an entry is added for the cached ID property.
						_ID_W = TearOff.ID;
					}
					
					return _ID_W;
				}
			}		
			
			public AggregateParameter NAME
			{
				get
				{
					if(_NAME_W == null)
					{
						_NAME_W = TearOff.NAME;
					}
					
					return _NAME_W;
				}
			}		
			
			public AggregateParameter STARTINGINTERVAL
			{
				get
				{
					if(_STARTINGINTERVAL_W == null)
					{
						_STARTINGINTERVAL_W = TearOff.STARTINGINTERVAL;
					}
					
					return _STARTINGINTERVAL_W;
				}
			}		
			
			public AggregateParameter FEEAMOUNT
			{
				get
				{
					if(_FEEAMOUNT_W == null)
					{
						_FEEAMOUNT_W = TearOff.FEEAMOUNT;
					}
					
					return _FEEAMOUNT_W;
				}
			}		
			
			public AggregateParameter PENALTY
			{
				get
				{
					if(_PENALTY_W == null)
					{
						_PENALTY_W = TearOff.PENALTY;
					}
					
					return _PENALTY_W;
				}
			}		
			
			public AggregateParameter LATEFEEAMOUNT
			{
				get
				{
					if(_LATEFEEAMOUNT_W == null)
					{
						_LATEFEEAMOUNT_W = TearOff.LATEFEEAMOUNT;
					}
					
					return _LATEFEEAMOUNT_W;
				}
			}		
			
			public AggregateParameter PRIZEAMOUNT
			{
				get
				{
					if(_PRIZEAMOUNT_W == null)
					{
						_PRIZEAMOUNT_W = TearOff.PRIZEAMOUNT;
					}
					
					return _PRIZEAMOUNT_W;
				}
			}		
			
			public AggregateParameter CORRESPONDING_LICREG_NAME
			{
				get
				{
					if(_CORRESPONDING_LICREG_NAME_W == null)
					{
						_CORRESPONDING_LICREG_NAME_W = TearOff.CORRESPONDING_LICREG_NAME;
					}
					
					return _CORRESPONDING_LICREG_NAME_W;
				}
			}		
			
			public AggregateParameter GENDER
			{
				get
				{
					if(_GENDER_W == null)
					{
						_GENDER_W = TearOff.GENDER;
					}
					
					return _GENDER_W;
				}
			}		
			
			public AggregateParameter AGEMIN
			{
				get
				{
					if(_AGEMIN_W == null)
					{
						_AGEMIN_W = TearOff.AGEMIN;
					}
					
					return _AGEMIN_W;
				}
			}		
			
			public AggregateParameter AGEMAX
			{
				get
				{
					if(_AGEMAX_W == null)
					{
						_AGEMAX_W = TearOff.AGEMAX;
					}
					
					return _AGEMAX_W;
				}
			}		
			
			public AggregateParameter STATUS
			{
				get
				{
					if(_STATUS_W == null)
					{
						_STATUS_W = TearOff.STATUS;
					}
					
					return _STATUS_W;
				}
			}		
			
			public AggregateParameter ORDERNUMBER
			{
				get
				{
					if(_ORDERNUMBER_W == null)
					{
						_ORDERNUMBER_W = TearOff.ORDERNUMBER;
					}
					
					return _ORDERNUMBER_W;
				}
			}		
			
			public AggregateParameter ROWVERSION
			{
				get
				{
					if(_ROWVERSION_W == null)
					{
						_ROWVERSION_W = TearOff.ROWVERSION;
					}
					
					return _ROWVERSION_W;
				}
			}		
			
			public AggregateParameter TIMING_MODE
			{
				get
				{
					if(_TIMING_MODE_W == null)
					{
						_TIMING_MODE_W = TearOff.TIMING_MODE;
					}
					
					return _TIMING_MODE_W;
				}
			}		
			
			public AggregateParameter VACANT_PLACE_COUNT
			{
				get
				{
					if(_VACANT_PLACE_COUNT_W == null)
					{
						_VACANT_PLACE_COUNT_W = TearOff.VACANT_PLACE_COUNT;
					}
					
					return _VACANT_PLACE_COUNT_W;
				}
			}		
			
			public AggregateParameter COMPETITION_ID
			{
				get
				{
					if(_COMPETITION_ID_W == null)
					{
						_COMPETITION_ID_W = TearOff.COMPETITION_ID;
					}
					
					return _COMPETITION_ID_W;
				}
			}		
			
			public AggregateParameter RELAY_LEG_AMOUNT
			{
				get
				{
					if(_RELAY_LEG_AMOUNT_W == null)
					{
						_RELAY_LEG_AMOUNT_W = TearOff.RELAY_LEG_AMOUNT;
					}
					
					return _RELAY_LEG_AMOUNT_W;
				}
			}		
			
			public AggregateParameter LEG_FINISH_ENDTIME
			{
				get
				{
					if(_LEG_FINISH_ENDTIME_W == null)
					{
						_LEG_FINISH_ENDTIME_W = TearOff.LEG_FINISH_ENDTIME;
					}
					
					return _LEG_FINISH_ENDTIME_W;
				}
			}		
			
			public AggregateParameter RELAY_MASS_STARTTIME
			{
				get
				{
					if(_RELAY_MASS_STARTTIME_W == null)
					{
						_RELAY_MASS_STARTTIME_W = TearOff.RELAY_MASS_STARTTIME;
					}
					
					return _RELAY_MASS_STARTTIME_W;
				}
			}		
			
			#endregion
		
			/// <summary>
			/// Empties every cached aggregate slot and then flushes the Query's aggregate
			/// parameters, so the next read of a column property registers a fresh entry. The
			/// TearOff object survives the reset because it holds nothing but its back-reference.
			/// </summary>
			public void AggregateClauseReset()
			{
				
				_ID_W = null;
				_NAME_W = null;
				_STARTINGINTERVAL_W = null;
				_FEEAMOUNT_W = null;
				_PENALTY_W = null;
				_LATEFEEAMOUNT_W = null;
				_PRIZEAMOUNT_W = null;
				_CORRESPONDING_LICREG_NAME_W = null;
				_GENDER_W = null;
				_AGEMIN_W = null;
				_AGEMAX_W = null;
				_STATUS_W = null;
				_ORDERNUMBER_W = null;
				_ROWVERSION_W = null;
				_TIMING_MODE_W = null;
				_VACANT_PLACE_COUNT_W = null;
				_COMPETITION_ID_W = null;
				_RELAY_LEG_AMOUNT_W = null;
				_LEG_FINISH_ENDTIME_W = null;
				_RELAY_MASS_STARTTIME_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			/// <summary>
			/// The slots reuse the _W suffix of the where clause but hold AggregateParameter
			/// objects.
			/// </summary>
			private AggregateParameter _ID_W = null;
			private AggregateParameter _NAME_W = null;
			private AggregateParameter _STARTINGINTERVAL_W = null;
			private AggregateParameter _FEEAMOUNT_W = null;
			private AggregateParameter _PENALTY_W = null;
			private AggregateParameter _LATEFEEAMOUNT_W = null;
			private AggregateParameter _PRIZEAMOUNT_W = null;
			private AggregateParameter _CORRESPONDING_LICREG_NAME_W = null;
			private AggregateParameter _GENDER_W = null;
			private AggregateParameter _AGEMIN_W = null;
			private AggregateParameter _AGEMAX_W = null;
			private AggregateParameter _STATUS_W = null;
			private AggregateParameter _ORDERNUMBER_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private AggregateParameter _TIMING_MODE_W = null;
			private AggregateParameter _VACANT_PLACE_COUNT_W = null;
			private AggregateParameter _COMPETITION_ID_W = null;
			private AggregateParameter _RELAY_LEG_AMOUNT_W = null;
			private AggregateParameter _LEG_FINISH_ENDTIME_W = null;
			private AggregateParameter _RELAY_MASS_STARTTIME_W = null;
			
			/// <summary>
			/// Entity whose Query receives the aggregate entries.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
			
		}

		/// <summary>
		/// Lazily created like Where and likewise dropped by FlushData.
		/// </summary>
		public AggregateClause Aggregate
		{
			get	
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new AggregateClause(this);
				}
				
				return _aggregateClause;
			}
		}
		
		private AggregateClause _aggregateClause = null;
		#endregion

		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		/// <summary>
		/// Drops both clause objects before the base flush, so the next Where or Aggregate read
		/// creates a new clause with empty caches instead of handing back parameters cached for the
		/// data being discarded.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		/// <summary>
		/// Loads every row the PL_CATEGORY procedure returns; the null dictionary means the call
		/// carries no parameters, and the base's result is returned unchanged.
		/// </summary>
		public bool LoadAll()
		{
			ListDictionary parms = null; 
			return base.LoadFromSql("PL_CATEGORY", parms);			
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parms = new ListDictionary(); 
			parms.Add(_CATEGORY.Parameters.ID, ID);

			return base.LoadFromSql("PK_CATEGORY", parms);
		}
		#region Object Model Members

		/// <summary>
		/// Insert command for PI_CATEGORY. The question marks are bound by position, so they line
		/// up with the twenty parameters that CreateParameters adds in its fixed order.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
   			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_CATEGORY (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			// Only on insert is ID input-output: a value the procedure returns for it can flow
			// back into the row's ID column through the parameter's SourceColumn.
			cmd.Parameters[_CATEGORY.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;
			return (IDbCommand)cmd;
   		}
		
		/// <summary>
		/// Update command for PU_CATEGORY with the same twenty positional parameters; here ID stays
		/// input-only, so it is sent but not read back.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
   			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_CATEGORY (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			return (IDbCommand)cmd;
   		}
		
		/// <summary>
		/// Delete command for PD_CATEGORY: only the row's ID is sent.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{ 
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_CATEGORY (?)";
			FbParameter p;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.ID); 
			// Same SourceColumn and current-version binding as in CreateParameters, so the value
			// is taken from the row being deleted.
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			return (IDbCommand)cmd;
		}
		
		/// <summary>
		/// Adds one parameter per column, ID first and RELAY_MASS_STARTTIME last, each bound by
		/// SourceColumn to its column and by SourceVersion to the row's current values, so edits
		/// made since loading are what gets sent. Because the procedure placeholders are
		/// positional, adding, removing or reordering a column here must be matched in both
		/// procedure calls and in their count of question marks.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// Each Parameters read yields a new object, so the insert and update commands get
			// separate parameter sets even when both are built.
			p = cmd.Parameters.Add(_CATEGORY.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.NAME);
			p.SourceColumn = ColumnNames.NAME;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.STARTINGINTERVAL);
			p.SourceColumn = ColumnNames.STARTINGINTERVAL;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.FEEAMOUNT);
			p.SourceColumn = ColumnNames.FEEAMOUNT;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.PENALTY);
			p.SourceColumn = ColumnNames.PENALTY;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.LATEFEEAMOUNT);
			p.SourceColumn = ColumnNames.LATEFEEAMOUNT;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.PRIZEAMOUNT);
			p.SourceColumn = ColumnNames.PRIZEAMOUNT;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.CORRESPONDING_LICREG_NAME);
			p.SourceColumn = ColumnNames.CORRESPONDING_LICREG_NAME;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.GENDER);
			p.SourceColumn = ColumnNames.GENDER;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.AGEMIN);
			p.SourceColumn = ColumnNames.AGEMIN;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.AGEMAX);
			p.SourceColumn = ColumnNames.AGEMAX;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.STATUS);
			p.SourceColumn = ColumnNames.STATUS;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.ORDERNUMBER);
			p.SourceColumn = ColumnNames.ORDERNUMBER;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.TIMING_MODE);
			p.SourceColumn = ColumnNames.TIMING_MODE;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.VACANT_PLACE_COUNT);
			p.SourceColumn = ColumnNames.VACANT_PLACE_COUNT;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.COMPETITION_ID);
			p.SourceColumn = ColumnNames.COMPETITION_ID;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.RELAY_LEG_AMOUNT);
			p.SourceColumn = ColumnNames.RELAY_LEG_AMOUNT;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.LEG_FINISH_ENDTIME);
			p.SourceColumn = ColumnNames.LEG_FINISH_ENDTIME;
			p.SourceVersion = DataRowVersion.Current;
			p = cmd.Parameters.Add(_CATEGORY.Parameters.RELAY_MASS_STARTTIME);
			p.SourceColumn = ColumnNames.RELAY_MASS_STARTTIME;
			p.SourceVersion = DataRowVersion.Current;
			// The command is returned as an IDbCommand, though both callers keep using the
			// FbCommand they passed in and ignore this result.
			return cmd;
		}
		
		#endregion
	}
}

/*
 * Maps the RESULTS table onto a dOOdads Firebird entity whose typed and string-valued properties
 * read and write the current row by column name. Loads, inserts, updates and deletes all run
 * through stored procedures named for the table. Reads go through LoadAll or LoadByPrimaryKey.
 * Writes go through the insert, update and delete commands, whose parameters are bound to row
 * columns by SourceColumn. The Where and Aggregate properties lazily build clause objects that add
 * WhereParameter and AggregateParameter objects to the entity's Query, and FlushData discards both
 * so the next query starts from fresh clauses. The Parameters, ColumnNames, PropertyNames and
 * StringPropertyNames classes hold the names and parameter types the other members rely on, so a
 * column change has to be made in all of them together.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so it cannot be instantiated directly. It holds the per-column plumbing and the
	/// two lazily built clause objects that FlushData resets.
	/// </summary>
	public abstract class _RESULTS : FirebirdSqlEntity
	{		
		/// <summary>
		/// QuerySource and MappingName both name RESULTS, so generated queries and procedure loads
		/// target the same table. Dialect 3 is the Firebird SQL dialect value handed to the base
		/// entity.
		/// </summary>
		public _RESULTS()
		{
			this.QuerySource = "RESULTS";
			this.MappingName = "RESULTS";
			this.Dialect = 3;
		}	

		/// <summary>
		/// No column defaults are set here; the override only forwards to the base entity.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		public override void FlushData()
		{
			// The clause objects cache their WhereParameter and AggregateParameter instances.
			// Dropping them before the base flush means the next Where or Aggregate access builds
			// a new clause with an empty cache, instead of handing back parameters tied to the
			// discarded query.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}	
		
		public bool LoadAll()
 		{
		    // PL_RESULTS takes no input, so a null parameter list is passed. The result is
		    // whatever bool LoadFromSql returns for the procedure's rows.
		    System.Collections.Specialized.ListDictionary parameters = null;
 		    return base.LoadFromSql("PL_RESULTS", parameters);
 		}
		
		public virtual bool LoadByPrimaryKey(int ID)
		{
			 // The key goes in under a fresh @ID FbParameter so it binds to the @ID input of
			 // PK_RESULTS; for example, LoadByPrimaryKey(42) sends @ID = 42.
			 System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			 parameters.Add(_RESULTS.Parameters.ID, ID);
						 
			 return base.LoadFromSql("PK_RESULTS", parameters);	
		}
		
		#region Parameters

		/// <summary>
		/// Each property builds a new FbParameter on every access rather than sharing one instance,
		/// so no two commands or clause parameters hold the same parameter object. The names must
		/// match the stored procedures' inputs, and the types match the int and DateTime properties
		/// below.
		/// </summary>
		protected class Parameters 
		{
			public static FbParameter ID
			{
				get
				{
					return new FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PERSONID
			{
				get
				{
					return new FbParameter("@PERSONID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ORDERNUMBER
			{
				get
				{
					return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PUNCHCODE
			{
				get
				{
					return new FbParameter("@PUNCHCODE", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PUNCHTIME
			{
				get
				{
					return new FbParameter("@PUNCHTIME", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter FIXEDTIME
			{
				get
				{
					return new FbParameter("@FIXEDTIME", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
					// ROWVERSION is the only non-integer parameter, typed TimeStamp to carry the
					// DateTime property value.
					return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}
			
			public static FbParameter COMPETITION_ID
			{
				get
				{
					return new FbParameter("@COMPETITION_ID", FbDbType.Integer, 0);
				}
			}
			
		}
		#endregion	
	
		#region ColumnNames
		
		/// <summary>
		/// Database column names, used as the keys for the SourceColumn bindings, the string
		/// properties and the where and aggregate parameters.
		/// </summary>
		public class ColumnNames
		{ 
            public const string ID = "ID";
            public const string PERSONID = "PERSONID";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string PUNCHCODE = "PUNCHCODE";
            public const string PUNCHTIME = "PUNCHTIME";
            public const string FIXEDTIME = "FIXEDTIME";
            public const string ROWVERSION = "ROWVERSION";
            public const string COMPETITION_ID = "COMPETITION_ID";
		
			/// <summary>
			/// The lookup table is built on the first call and kept in the static field for later
			/// calls. A name not in the table returns null, because a Hashtable indexer yields null
			/// for a missing key. Column and property names are identical here, so "PUNCHTIME" maps
			/// to "PUNCHTIME", while "punchtime" gives null because the default keys are
			/// case-sensitive.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = "ID";
					ht[PERSONID] = "PERSONID";
					ht[ORDERNUMBER] = "ORDERNUMBER";
					ht[PUNCHCODE] = "PUNCHCODE";
					ht[PUNCHTIME] = "PUNCHTIME";
					ht[FIXEDTIME] = "FIXEDTIME";
					ht[ROWVERSION] = "ROWVERSION";
					ht[COMPETITION_ID] = "COMPETITION_ID";
				}
				return (string)ht[columnName];
			}
			
			static private Hashtable ht = null;
		}
		#endregion
		
		#region PropertyNames
		
		/// <summary>
		/// Property names of the typed accessors. ToColumnName maps them back through the
		/// ColumnNames constants, so this mapping follows any change made to a ColumnNames value.
		/// </summary>
		public class PropertyNames
		{ 
            public const string ID = "ID";
            public const string PERSONID = "PERSONID";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string PUNCHCODE = "PUNCHCODE";
            public const string PUNCHTIME = "PUNCHTIME";
            public const string FIXEDTIME = "FIXEDTIME";
            public const string ROWVERSION = "ROWVERSION";
            public const string COMPETITION_ID = "COMPETITION_ID";
		
			/// <summary>
			/// Uses the same lazy static table pattern as ToPropertyName, in the reverse direction.
			/// Any name not listed returns null, including the s_ string-property names.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _RESULTS.ColumnNames.ID;
					ht[PERSONID] = _RESULTS.ColumnNames.PERSONID;
					ht[ORDERNUMBER] = _RESULTS.ColumnNames.ORDERNUMBER;
					ht[PUNCHCODE] = _RESULTS.ColumnNames.PUNCHCODE;
					ht[PUNCHTIME] = _RESULTS.ColumnNames.PUNCHTIME;
					ht[FIXEDTIME] = _RESULTS.ColumnNames.FIXEDTIME;
					ht[ROWVERSION] = _RESULTS.ColumnNames.ROWVERSION;
					ht[COMPETITION_ID] = _RESULTS.ColumnNames.COMPETITION_ID;

				}
				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null;
		}
		#endregion
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the string-valued properties, each being the typed property name with an s_
		/// prefix.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ID = "s_ID";
            public const string PERSONID = "s_PERSONID";
            public const string ORDERNUMBER = "s_ORDERNUMBER";
            public const string PUNCHCODE = "s_PUNCHCODE";
            public const string PUNCHTIME = "s_PUNCHTIME";
            public const string FIXEDTIME = "s_FIXEDTIME";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string COMPETITION_ID = "s_COMPETITION_ID";

		}
		#endregion		
		
		#region Properties
			
		/// <summary>
		/// Typed accessors read and write the current row by column name through the base entity.
		/// The literal names passed here must stay equal to the ColumnNames values.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return base.Getint("ID");
			}
			
			set
			{
				base.Setint("ID", value);
			}
		}
		 
		public virtual int PERSONID
		{
			get
			{
				return base.Getint("PERSONID");
			}
			
			set
			{
				base.Setint("PERSONID", value);
			}
		}
		 
		public virtual int ORDERNUMBER
		{
			get
			{
				return base.Getint("ORDERNUMBER");
			}
			
			set
			{
				base.Setint("ORDERNUMBER", value);
			}
		}
		 
		public virtual int PUNCHCODE
		{
			get
			{
				return base.Getint("PUNCHCODE");
			}
			
			set
			{
				base.Setint("PUNCHCODE", value);
			}
		}
		 
		public virtual int PUNCHTIME
		{
			get
			{
				return base.Getint("PUNCHTIME");
			}
			
			set
			{
				base.Setint("PUNCHTIME", value);
			}
		}
		 
		public virtual int FIXEDTIME
		{
			get
			{
				return base.Getint("FIXEDTIME");
			}
			
			set
			{
				base.Setint("FIXEDTIME", value);
			}
		}
		 
		/// <summary>
		/// The only DateTime column; it travels as a TimeStamp parameter in inserts and updates.
		/// </summary>
		public virtual DateTime ROWVERSION
		{
			get
			{
				return base.GetDateTime("ROWVERSION");
			}
			
			set
			{
				base.SetDateTime("ROWVERSION", value);
			}
		}
		 
		public virtual int COMPETITION_ID
		{
			get
			{
				return base.Getint("COMPETITION_ID");
			}
			
			set
			{
				base.Setint("COMPETITION_ID", value);
			}
		}
		
		//. string Properties
						
		public virtual string s_ID
		{
			// String accessors turn a null column into string.Empty on read. On write,
			// string.Empty means "store null", and any other text is parsed by SetintAsString and
			// assigned through the typed property. Only the empty string takes the null branch; a
			// null value goes on to SetintAsString.
			get
			{
				return this.IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
				
		public virtual string s_PERSONID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PERSONID) ? string.Empty : base.GetintAsString(ColumnNames.PERSONID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PERSONID);
				else
					this.PERSONID = base.SetintAsString("PERSONID", value);
			}
		}
				
		public virtual string s_ORDERNUMBER
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ORDERNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.ORDERNUMBER);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ORDERNUMBER);
				else
					this.ORDERNUMBER = base.SetintAsString("ORDERNUMBER", value);
			}
		}
				
		public virtual string s_PUNCHCODE
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PUNCHCODE) ? string.Empty : base.GetintAsString(ColumnNames.PUNCHCODE);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PUNCHCODE);
				else
					this.PUNCHCODE = base.SetintAsString("PUNCHCODE", value);
			}
		}
				
		public virtual string s_PUNCHTIME
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PUNCHTIME) ? string.Empty : base.GetintAsString(ColumnNames.PUNCHTIME);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PUNCHTIME);
				else
					this.PUNCHTIME = base.SetintAsString("PUNCHTIME", value);
			}
		}
				
		public virtual string s_FIXEDTIME
		{
			get
			{
				return this.IsColumnNull(ColumnNames.FIXEDTIME) ? string.Empty : base.GetintAsString(ColumnNames.FIXEDTIME);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.FIXEDTIME);
				else
					this.FIXEDTIME = base.SetintAsString("FIXEDTIME", value);
			}
		}
				
		public virtual string s_ROWVERSION
		{
			get
			{
				// Formatting and parsing here go through the DateTime helpers rather than the int
				// ones, the only such pair among the string properties.
				return this.IsColumnNull(ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
				
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.COMPETITION_ID) ? string.Empty : base.GetintAsString(ColumnNames.COMPETITION_ID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.COMPETITION_ID);
				else
					this.COMPETITION_ID = base.SetintAsString("COMPETITION_ID", value);
			}
		}
			
		#endregion
		
		#region Where Clause
		/// <summary>
		/// Builds filter conditions on the owning entity's Query. Each typed property hands out one
		/// cached WhereParameter per column, while TearOff creates a new one on every access.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// The tear-off object is created once per clause and then reused.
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
			/// Every property access creates a WhereParameter and adds it to the query at once, so
			/// reading the same property twice adds two conditions. That is how two conditions on
			/// one column are built, such as a lower and an upper bound on PUNCHTIME.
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
						// The condition pairs the column name with a fresh @ID parameter from
						// Parameters. It joins the query as soon as the getter runs, even if the
						// caller never sets a value on it.
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.ID, _RESULTS.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter PERSONID
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.PERSONID, _RESULTS.Parameters.PERSONID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter ORDERNUMBER
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.ORDERNUMBER, _RESULTS.Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter PUNCHCODE
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.PUNCHCODE, _RESULTS.Parameters.PUNCHCODE);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter PUNCHTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.PUNCHTIME, _RESULTS.Parameters.PUNCHTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter FIXEDTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.FIXEDTIME, _RESULTS.Parameters.FIXEDTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.ROWVERSION, _RESULTS.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter(_RESULTS.ColumnNames.COMPETITION_ID, _RESULTS.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion		
		
			/// <summary>
			/// The first access takes a parameter from TearOff, which registers it with the query,
			/// and caches it. Later accesses return the same instance, so using Where.ID twice
			/// still yields a single condition on ID.
			/// </summary>
			public WhereParameter ID
			{
				get
				{
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public WhereParameter PERSONID
			{
				get
				{
					if(_PERSONID_W == null)
					{
						_PERSONID_W = TearOff.PERSONID;
					}
					return _PERSONID_W;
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

			public WhereParameter PUNCHCODE
			{
				get
				{
					if(_PUNCHCODE_W == null)
					{
						_PUNCHCODE_W = TearOff.PUNCHCODE;
					}
					return _PUNCHCODE_W;
				}
			}

			public WhereParameter PUNCHTIME
			{
				get
				{
					if(_PUNCHTIME_W == null)
					{
						_PUNCHTIME_W = TearOff.PUNCHTIME;
					}
					return _PUNCHTIME_W;
				}
			}

			public WhereParameter FIXEDTIME
			{
				get
				{
					if(_FIXEDTIME_W == null)
					{
						_FIXEDTIME_W = TearOff.FIXEDTIME;
					}
					return _FIXEDTIME_W;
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

			/// <summary>
			/// Clearing the cached fields and flushing the query's where parameters go together.
			/// Flushing alone would leave cached parameters the query no longer holds, and clearing
			/// alone would leave the old conditions in the query.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_PERSONID_W = null;
				_ORDERNUMBER_W = null;
				_PUNCHCODE_W = null;
				_PUNCHTIME_W = null;
				_FIXEDTIME_W = null;
				_ROWVERSION_W = null;
				_COMPETITION_ID_W = null;
				this._entity.Query.FlushWhereParameters();
			}		
			
			private WhereParameter _ID_W = null;
			
			private WhereParameter _PERSONID_W = null;
			
			private WhereParameter _ORDERNUMBER_W = null;
			
			private WhereParameter _PUNCHCODE_W = null;
			
			private WhereParameter _PUNCHTIME_W = null;
			
			private WhereParameter _FIXEDTIME_W = null;
			
			private WhereParameter _ROWVERSION_W = null;
			
			private WhereParameter _COMPETITION_ID_W = null;
			
			/// <summary>
			/// The entity whose Query receives every parameter that this clause and its tear-off
			/// create.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;			
		}

		/// <summary>
		/// Created on first access and kept until FlushData clears it.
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

		#region Aggregate Clause
		/// <summary>
		/// Mirrors WhereClause, but with AggregateParameter objects registered through
		/// AddAggregateParameter. The typed properties cache one parameter per column, and TearOff
		/// adds a new one on each access.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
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
						// The aggregate parameter is added to the query as soon as the getter
						// runs, whatever the caller does with it afterward.
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.ID, _RESULTS.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter PERSONID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.PERSONID, _RESULTS.Parameters.PERSONID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter ORDERNUMBER
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.ORDERNUMBER, _RESULTS.Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter PUNCHCODE
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.PUNCHCODE, _RESULTS.Parameters.PUNCHCODE);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter PUNCHTIME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.PUNCHTIME, _RESULTS.Parameters.PUNCHTIME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter FIXEDTIME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.FIXEDTIME, _RESULTS.Parameters.FIXEDTIME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.ROWVERSION, _RESULTS.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_RESULTS.ColumnNames.COMPETITION_ID, _RESULTS.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				private AggregateClause _clause;
			}
			#endregion		
		
			/// <summary>
			/// Cached like the where-clause properties, so repeated access to Aggregate.ID returns
			/// one parameter and adds it to the query only once.
			/// </summary>
			public AggregateParameter ID
			{
				get
				{
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public AggregateParameter PERSONID
			{
				get
				{
					if(_PERSONID_W == null)
					{
						_PERSONID_W = TearOff.PERSONID;
					}
					return _PERSONID_W;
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

			public AggregateParameter PUNCHCODE
			{
				get
				{
					if(_PUNCHCODE_W == null)
					{
						_PUNCHCODE_W = TearOff.PUNCHCODE;
					}
					return _PUNCHCODE_W;
				}
			}

			public AggregateParameter PUNCHTIME
			{
				get
				{
					if(_PUNCHTIME_W == null)
					{
						_PUNCHTIME_W = TearOff.PUNCHTIME;
					}
					return _PUNCHTIME_W;
				}
			}

			public AggregateParameter FIXEDTIME
			{
				get
				{
					if(_FIXEDTIME_W == null)
					{
						_FIXEDTIME_W = TearOff.FIXEDTIME;
					}
					return _FIXEDTIME_W;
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

			/// <summary>
			/// Clears the cached aggregate parameters together with the query's aggregate list, so
			/// later accesses create and register new ones.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_PERSONID_W = null;
				_ORDERNUMBER_W = null;
				_PUNCHCODE_W = null;
				_PUNCHTIME_W = null;
				_FIXEDTIME_W = null;
				_ROWVERSION_W = null;
				_COMPETITION_ID_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			private AggregateParameter _ID_W = null;
			
			private AggregateParameter _PERSONID_W = null;
			
			private AggregateParameter _ORDERNUMBER_W = null;
			
			private AggregateParameter _PUNCHCODE_W = null;
			
			private AggregateParameter _PUNCHTIME_W = null;
			
			private AggregateParameter _FIXEDTIME_W = null;
			
			private AggregateParameter _ROWVERSION_W = null;
			
			private AggregateParameter _COMPETITION_ID_W = null;
			
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;			
		}

		/// <summary>
		/// Built on first access and dropped by FlushData.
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

		/// <summary>
		/// PI_RESULTS takes eight positional inputs, filled in the order CreateParameters adds
		/// them: ID, PERSONID, ORDERNUMBER, PUNCHCODE, PUNCHTIME, FIXEDTIME, ROWVERSION,
		/// COMPETITION_ID. Reordering either side misaligns the values.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PI_RESULTS (?,?,?,?,?,?,?,?)";
            this.CreateParameters(cmd);
    			
            // ID is made InputOutput so a value the procedure returns for ID can flow back into
            // the inserted row's ID column through its SourceColumn binding.
            cmd.Parameters[Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;
	
			return cmd;
		}
	
		/// <summary>
		/// PU_RESULTS takes the same eight inputs in the same order as the insert. Here ID is left
		/// input-only, so nothing flows back into the row.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_RESULTS (?,?,?,?,?,?,?,?)";
            this.CreateParameters(cmd);

			return cmd;
		}
	
		/// <summary>
		/// PD_RESULTS has a single positional input, bound to the ID column's Current row version.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_RESULTS (?)"; 
            FbParameter p;

			p = (FbParameter)cmd.Parameters.Add(Parameters.ID); 
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
		
		/// <summary>
		/// Adds one parameter per column, each taking the Current version of its SourceColumn from
		/// the row being saved. The order of the adds is the order of the ? placeholders in both
		/// the insert and update procedures, and the same command passed in is returned.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			
			FbParameter p;
			p = (FbParameter)cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.PERSONID);
			p.SourceColumn = ColumnNames.PERSONID;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.ORDERNUMBER);
			p.SourceColumn = ColumnNames.ORDERNUMBER;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.PUNCHCODE);
			p.SourceColumn = ColumnNames.PUNCHCODE;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.PUNCHTIME);
			p.SourceColumn = ColumnNames.PUNCHTIME;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.FIXEDTIME);
			p.SourceColumn = ColumnNames.FIXEDTIME;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;
						
			p = (FbParameter)cmd.Parameters.Add(Parameters.COMPETITION_ID);
			p.SourceColumn = ColumnNames.COMPETITION_ID;
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
	}
}

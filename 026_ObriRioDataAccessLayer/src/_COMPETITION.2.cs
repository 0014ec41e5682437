/*
 * Maps the COMPETITION table of a Firebird database onto a row-set entity built on the dOOdads
 * FirebirdSqlEntity base. Loading runs named stored procedures, and the typed and string accessors
 * read and write the current row by column name through the base class. The nested WhereClause and
 * AggregateClause objects add parameters to the entity's Query as their properties are read.
 * FlushData drops both clause objects, so the next access starts fresh. Saves run stored-procedure
 * commands whose positional placeholders are filled, in a fixed column order, from FbParameter
 * objects that the Parameters class builds anew on every read.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{	

	/// <summary>
	/// Encapsulates the 'COMPETITION' table
	/// </summary>

	public abstract class _COMPETITION : FirebirdSqlEntity
	{		
		/// <summary>
		/// Sets the table name as both the query source and the mapping name, and sets Firebird SQL
		/// dialect 3, so these values are in place before any load or save on the instance.
		/// </summary>
		public _COMPETITION()
		{
			this.QuerySource = "COMPETITION";
			this.MappingName = "COMPETITION";
			this.Dialect = (int) 3;
		}
		
			/// <summary>
			/// Adds a new row only through the base class and sets no column here, so a new row's
			/// ID starts as whatever the base gives it until the insert command writes one back.
			/// </summary>
			public override void AddNew()
			{
				base.AddNew();

			}
			

			/// <summary>
			/// Drops the cached Where and Aggregate clause objects before the base flush. The next
			/// read of Where or Aggregate then builds a new clause with empty caches instead of
			/// handing out parameters cached before the flush.
			/// </summary>
			public override void FlushData()
			{
				this._whereClause = null;
				this._aggregateClause = null;
				base.FlushData();
			}

			/// <summary>
			/// Runs the PL_COMPETITION procedure with a null parameter list, so nothing is bound.
			/// The boolean comes straight from base.LoadFromSql.
			/// </summary>
			public bool LoadAll()
			{
				ListDictionary parameters = null;

				return base.LoadFromSql("PL_COMPETITION", parameters);
			}

			public virtual bool LoadByPrimaryKey(int ID)
			{
				ListDictionary parameters = new ListDictionary();
				parameters.Add(_COMPETITION.Parameters.ID, ID);

				return base.LoadFromSql("PK_COMPETITION", parameters);
			}
		#region Columns Struct
		/// <summary>
		/// The typed column accessors read and write the current row by column name through the
		/// base getters and setters. Each name string must match a column of the loaded table, as
		/// listed in ColumnNames.
		/// </summary>
		public virtual int ID
		{
			get { return base.Getint("ID"); }
			set { base.Setint("ID", value); }
		}
		
		public virtual string NAME
		{
			get { return base.Getstring("NAME"); }
			set { base.Setstring("NAME", value); }
		}
		
		public virtual string PLACE
		{
			get { return base.Getstring("PLACE"); }
			set { base.Setstring("PLACE", value); }
		}
		
		public virtual string ORGANIZER
		{
			get { return base.Getstring("ORGANIZER"); }
			set { base.Setstring("ORGANIZER", value); }
		}
		
		/// <summary>
		/// COMPETITION_DATE and ROWVERSION are both exposed as DateTime, but their parameters use
		/// the Date and TimeStamp types respectively (see Parameters).
		/// </summary>
		public virtual DateTime COMPETITION_DATE
		{
			get { return base.GetDateTime("COMPETITION_DATE"); }
			set { base.SetDateTime("COMPETITION_DATE", value); }
		}
		
		public virtual int REVISION
		{
			get { return base.Getint("REVISION"); }
			set { base.Setint("REVISION", value); }
		}
		
		public virtual DateTime ROWVERSION
		{
			get { return base.GetDateTime("ROWVERSION"); }
			set { base.SetDateTime("ROWVERSION", value); }
		}
		
		/// <summary>
		/// STARTTIME is held as text, not as a time type, and its parameter allows at most 8
		/// characters.
		/// </summary>
		public virtual string STARTTIME
		{
			get { return base.Getstring("STARTTIME"); }
			set { base.Setstring("STARTTIME", value); }
		}
		
		public virtual string SETTINGS
		{
			get { return base.Getstring("SETTINGS"); }
			set { base.Setstring("SETTINGS", value); }
		}
		
		public virtual int LIVE_ID
		{
			get { return base.Getint("LIVE_ID"); }
			set { base.Setint("LIVE_ID", value); }
		}
		
		public virtual int DAYNUMBER
		{
			get { return base.Getint("DAYNUMBER"); }
			set { base.Setint("DAYNUMBER", value); }
		}
		
		public virtual int COMPETITION_TYPE
		{
			get { return base.Getint("COMPETITION_TYPE"); }
			set { base.Setint("COMPETITION_TYPE", value); }
		}
		
		#endregion
		
		#region String Properties
		
		/// <summary>
		/// The string accessors pair with the typed ones: a null column reads as an empty string,
		/// and assigning an empty string sets the column to null instead of converting it.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			// Any other text is converted by SetintAsString and stored through the typed ID
			// setter; for example, "12" stores 12.
			set
			{
				// Only the empty string takes the null branch. A null reference is not equal to
				// string.Empty, so it goes to the conversion call instead.
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
		
		public virtual string s_NAME
		{
			get
			{
				return IsColumnNull("NAME") ? string.Empty : base.GetstringAsString("NAME");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("NAME");
				else
					this.NAME = base.SetstringAsString("NAME", value);
			}
		}
		
		public virtual string s_PLACE
		{
			get
			{
				return IsColumnNull("PLACE") ? string.Empty : base.GetstringAsString("PLACE");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PLACE");
				else
					this.PLACE = base.SetstringAsString("PLACE", value);
			}
		}
		
		public virtual string s_ORGANIZER
		{
			get
			{
				return IsColumnNull("ORGANIZER") ? string.Empty : base.GetstringAsString("ORGANIZER");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ORGANIZER");
				else
					this.ORGANIZER = base.SetstringAsString("ORGANIZER", value);
			}
		}
		
		/// <summary>
		/// Date text is converted both ways by the base DateTime helpers, so the format read and
		/// written is whatever those helpers use.
		/// </summary>
		public virtual string s_COMPETITION_DATE
		{
			get
			{
				return IsColumnNull("COMPETITION_DATE") ? string.Empty : base.GetDateTimeAsString("COMPETITION_DATE");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("COMPETITION_DATE");
				else
					this.COMPETITION_DATE = base.SetDateTimeAsString("COMPETITION_DATE", value);
			}
		}
		
		public virtual string s_REVISION
		{
			get
			{
				return IsColumnNull("REVISION") ? string.Empty : base.GetintAsString("REVISION");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("REVISION");
				else
					this.REVISION = base.SetintAsString("REVISION", value);
			}
		}
		
		/// <summary>
		/// ROWVERSION follows the same rule: an empty string clears the column, and other text goes
		/// through the DateTime conversion.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
		
		public virtual string s_STARTTIME
		{
			get
			{
				return IsColumnNull("STARTTIME") ? string.Empty : base.GetstringAsString("STARTTIME");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("STARTTIME");
				else
					this.STARTTIME = base.SetstringAsString("STARTTIME", value);
			}
		}
		
		public virtual string s_SETTINGS
		{
			get
			{
				return IsColumnNull("SETTINGS") ? string.Empty : base.GetstringAsString("SETTINGS");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("SETTINGS");
				else
					this.SETTINGS = base.SetstringAsString("SETTINGS", value);
			}
		}
		
		public virtual string s_LIVE_ID
		{
			get
			{
				return IsColumnNull("LIVE_ID") ? string.Empty : base.GetintAsString("LIVE_ID");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("LIVE_ID");
				else
					this.LIVE_ID = base.SetintAsString("LIVE_ID", value);
			}
		}
		
		public virtual string s_DAYNUMBER
		{
			get
			{
				return IsColumnNull("DAYNUMBER") ? string.Empty : base.GetintAsString("DAYNUMBER");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("DAYNUMBER");
				else
					this.DAYNUMBER = base.SetintAsString("DAYNUMBER", value);
			}
		}
		
		/// <summary>
		/// COMPETITION_TYPE uses the same null and empty-string mapping as s_ID, with integer
		/// conversion.
		/// </summary>
		public virtual string s_COMPETITION_TYPE
		{
			get
			{
				return IsColumnNull("COMPETITION_TYPE") ? string.Empty : base.GetintAsString("COMPETITION_TYPE");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("COMPETITION_TYPE");
				else
					this.COMPETITION_TYPE = base.SetintAsString("COMPETITION_TYPE", value);
			}
		}
		

		#endregion
		
		#region Where Clause
		/// <summary>
		/// Collects filter conditions for the owning entity's Query. Each column property hands out
		/// one WhereParameter and keeps it cached until WhereClauseReset.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created on the first read and reused after that, so every later read of TearOff
			/// returns the same object.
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
			/// Unlike the cached properties of WhereClause, every read of a property here builds a
			/// new WhereParameter and adds it to the Query. Reading NAME twice therefore adds two
			/// NAME conditions, which lets one column be filtered more than once.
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
						// The second argument is a fresh @ID FbParameter from Parameters, so no
						// two WhereParameters share one FbParameter instance.
						WhereParameter parameter = new WhereParameter("ID", _COMPETITION.Parameters.ID);
						// The parameter is registered on the Query when the property is read,
						// before the caller sets any value or operator on the returned object.
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter NAME
				{
					get
					{
						WhereParameter parameter = new WhereParameter("NAME", _COMPETITION.Parameters.NAME);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter PLACE
				{
					get
					{
						WhereParameter parameter = new WhereParameter("PLACE", _COMPETITION.Parameters.PLACE);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter ORGANIZER
				{
					get
					{
						WhereParameter parameter = new WhereParameter("ORGANIZER", _COMPETITION.Parameters.ORGANIZER);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter COMPETITION_DATE
				{
					get
					{
						WhereParameter parameter = new WhereParameter("COMPETITION_DATE", _COMPETITION.Parameters.COMPETITION_DATE);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter REVISION
				{
					get
					{
						WhereParameter parameter = new WhereParameter("REVISION", _COMPETITION.Parameters.REVISION);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parameter = new WhereParameter("ROWVERSION", _COMPETITION.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter STARTTIME
				{
					get
					{
						WhereParameter parameter = new WhereParameter("STARTTIME", _COMPETITION.Parameters.STARTTIME);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter SETTINGS
				{
					get
					{
						WhereParameter parameter = new WhereParameter("SETTINGS", _COMPETITION.Parameters.SETTINGS);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter LIVE_ID
				{
					get
					{
						WhereParameter parameter = new WhereParameter("LIVE_ID", _COMPETITION.Parameters.LIVE_ID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter DAYNUMBER
				{
					get
					{
						WhereParameter parameter = new WhereParameter("DAYNUMBER", _COMPETITION.Parameters.DAYNUMBER);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

		
				public WhereParameter COMPETITION_TYPE
				{
					get
					{
						WhereParameter parameter = new WhereParameter("COMPETITION_TYPE", _COMPETITION.Parameters.COMPETITION_TYPE);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				/// <summary>
				/// Back reference used only to reach the owning entity's Query through its _entity
				/// field.
				/// </summary>
				private WhereClause _clause;
			}
			#endregion
		
			/// <summary>
			/// The first read takes a parameter from TearOff, which also registers it on the Query.
			/// Later reads return that same object and add nothing, so Where.ID can be set up over
			/// several statements. For example, reading Where.ID three times leaves one ID
			/// condition.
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
		
			public WhereParameter PLACE
			{
				get
				{
					if(_PLACE_W == null)
					{
						_PLACE_W = TearOff.PLACE;
					}

					return _PLACE_W;
				}
			}
		
			public WhereParameter ORGANIZER
			{
				get
				{
					if(_ORGANIZER_W == null)
					{
						_ORGANIZER_W = TearOff.ORGANIZER;
					}

					return _ORGANIZER_W;
				}
			}
		
			public WhereParameter COMPETITION_DATE
			{
				get
				{
					if(_COMPETITION_DATE_W == null)
					{
						_COMPETITION_DATE_W = TearOff.COMPETITION_DATE;
					}

					return _COMPETITION_DATE_W;
				}
			}
		
			public WhereParameter REVISION
			{
				get
				{
					if(_REVISION_W == null)
					{
						_REVISION_W = TearOff.REVISION;
					}

					return _REVISION_W;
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
		
			public WhereParameter STARTTIME
			{
				get
				{
					if(_STARTTIME_W == null)
					{
						_STARTTIME_W = TearOff.STARTTIME;
					}

					return _STARTTIME_W;
				}
			}
		
			public WhereParameter SETTINGS
			{
				get
				{
					if(_SETTINGS_W == null)
					{
						_SETTINGS_W = TearOff.SETTINGS;
					}

					return _SETTINGS_W;
				}
			}
		
			public WhereParameter LIVE_ID
			{
				get
				{
					if(_LIVE_ID_W == null)
					{
						_LIVE_ID_W = TearOff.LIVE_ID;
					}

					return _LIVE_ID_W;
				}
			}
		
			public WhereParameter DAYNUMBER
			{
				get
				{
					if(_DAYNUMBER_W == null)
					{
						_DAYNUMBER_W = TearOff.DAYNUMBER;
					}

					return _DAYNUMBER_W;
				}
			}
		
			public WhereParameter COMPETITION_TYPE
			{
				get
				{
					if(_COMPETITION_TYPE_W == null)
					{
						_COMPETITION_TYPE_W = TearOff.COMPETITION_TYPE;
					}

					return _COMPETITION_TYPE_W;
				}
			}
		
			/// <summary>
			/// Clears every cached parameter and then the Query's where list, keeping the two in
			/// step. Clearing only the caches would leave old conditions on the Query. Flushing
			/// only the Query would leave the properties returning parameters that are no longer
			/// registered.
			/// </summary>
			public void WhereClauseReset()
			{
			
				this._ID_W = null;
		
				this._NAME_W = null;
		
				this._PLACE_W = null;
		
				this._ORGANIZER_W = null;
		
				this._COMPETITION_DATE_W = null;
		
				this._REVISION_W = null;
		
				this._ROWVERSION_W = null;
		
				this._STARTTIME_W = null;
		
				this._SETTINGS_W = null;
		
				this._LIVE_ID_W = null;
		
				this._DAYNUMBER_W = null;
		
				this._COMPETITION_TYPE_W = null;
		

				this._entity.Query.FlushWhereParameters();
			}	
			
			/// <summary>
			/// One cache slot per column, null until that column's property is first read and reset
			/// to null by WhereClauseReset.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _NAME_W = null;
			private WhereParameter _PLACE_W = null;
			private WhereParameter _ORGANIZER_W = null;
			private WhereParameter _COMPETITION_DATE_W = null;
			private WhereParameter _REVISION_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private WhereParameter _STARTTIME_W = null;
			private WhereParameter _SETTINGS_W = null;
			private WhereParameter _LIVE_ID_W = null;
			private WhereParameter _DAYNUMBER_W = null;
			private WhereParameter _COMPETITION_TYPE_W = null;

			/// <summary>
			/// The entity passed in by the owning class's Where property; its Query receives every
			/// parameter this clause creates.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
		#endregion
		
		#region Aggregate Clause
		/// <summary>
		/// Mirrors WhereClause for aggregate expressions. The cached column properties add an
		/// AggregateParameter once, while the tear-off adds a new one on each read.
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
			/// <summary>
			/// Each read adds a new AggregateParameter to the Query; for example, reading ID twice
			/// yields two aggregates over ID.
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
						AggregateParameter parameter = new AggregateParameter("ID", _COMPETITION.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter NAME
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("NAME", _COMPETITION.Parameters.NAME);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter PLACE
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("PLACE", _COMPETITION.Parameters.PLACE);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter ORGANIZER
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("ORGANIZER", _COMPETITION.Parameters.ORGANIZER);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter COMPETITION_DATE
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("COMPETITION_DATE", _COMPETITION.Parameters.COMPETITION_DATE);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter REVISION
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("REVISION", _COMPETITION.Parameters.REVISION);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("ROWVERSION", _COMPETITION.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter STARTTIME
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("STARTTIME", _COMPETITION.Parameters.STARTTIME);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter SETTINGS
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("SETTINGS", _COMPETITION.Parameters.SETTINGS);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter LIVE_ID
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("LIVE_ID", _COMPETITION.Parameters.LIVE_ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter DAYNUMBER
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("DAYNUMBER", _COMPETITION.Parameters.DAYNUMBER);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

		
				public AggregateParameter COMPETITION_TYPE
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("COMPETITION_TYPE", _COMPETITION.Parameters.COMPETITION_TYPE);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				private AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Cached in the same way as WhereClause.ID. These fields also end in _W, but they hold
			/// aggregate parameters.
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
		
			public AggregateParameter PLACE
			{
				get
				{
					if(_PLACE_W == null)
					{
						_PLACE_W = TearOff.PLACE;
					}

					return _PLACE_W;
				}
			}
		
			public AggregateParameter ORGANIZER
			{
				get
				{
					if(_ORGANIZER_W == null)
					{
						_ORGANIZER_W = TearOff.ORGANIZER;
					}

					return _ORGANIZER_W;
				}
			}
		
			public AggregateParameter COMPETITION_DATE
			{
				get
				{
					if(_COMPETITION_DATE_W == null)
					{
						_COMPETITION_DATE_W = TearOff.COMPETITION_DATE;
					}

					return _COMPETITION_DATE_W;
				}
			}
		
			public AggregateParameter REVISION
			{
				get
				{
					if(_REVISION_W == null)
					{
						_REVISION_W = TearOff.REVISION;
					}

					return _REVISION_W;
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
		
			public AggregateParameter STARTTIME
			{
				get
				{
					if(_STARTTIME_W == null)
					{
						_STARTTIME_W = TearOff.STARTTIME;
					}

					return _STARTTIME_W;
				}
			}
		
			public AggregateParameter SETTINGS
			{
				get
				{
					if(_SETTINGS_W == null)
					{
						_SETTINGS_W = TearOff.SETTINGS;
					}

					return _SETTINGS_W;
				}
			}
		
			public AggregateParameter LIVE_ID
			{
				get
				{
					if(_LIVE_ID_W == null)
					{
						_LIVE_ID_W = TearOff.LIVE_ID;
					}

					return _LIVE_ID_W;
				}
			}
		
			public AggregateParameter DAYNUMBER
			{
				get
				{
					if(_DAYNUMBER_W == null)
					{
						_DAYNUMBER_W = TearOff.DAYNUMBER;
					}

					return _DAYNUMBER_W;
				}
			}
		
			public AggregateParameter COMPETITION_TYPE
			{
				get
				{
					if(_COMPETITION_TYPE_W == null)
					{
						_COMPETITION_TYPE_W = TearOff.COMPETITION_TYPE;
					}

					return _COMPETITION_TYPE_W;
				}
			}
		
			/// <summary>
			/// Clears the caches and then the Query's aggregate list, keeping the two in step in
			/// the same way as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
			
				this._ID_W = null;
		
				this._NAME_W = null;
		
				this._PLACE_W = null;
		
				this._ORGANIZER_W = null;
		
				this._COMPETITION_DATE_W = null;
		
				this._REVISION_W = null;
		
				this._ROWVERSION_W = null;
		
				this._STARTTIME_W = null;
		
				this._SETTINGS_W = null;
		
				this._LIVE_ID_W = null;
		
				this._DAYNUMBER_W = null;
		
				this._COMPETITION_TYPE_W = null;
		

				this._entity.Query.FlushAggregateParameters();
			}	
			
			/// <summary>
			/// One cache slot per column, null until first read and reset by AggregateClauseReset.
			/// </summary>
			private AggregateParameter _ID_W = null;
			private AggregateParameter _NAME_W = null;
			private AggregateParameter _PLACE_W = null;
			private AggregateParameter _ORGANIZER_W = null;
			private AggregateParameter _COMPETITION_DATE_W = null;
			private AggregateParameter _REVISION_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private AggregateParameter _STARTTIME_W = null;
			private AggregateParameter _SETTINGS_W = null;
			private AggregateParameter _LIVE_ID_W = null;
			private AggregateParameter _DAYNUMBER_W = null;
			private AggregateParameter _COMPETITION_TYPE_W = null;

			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}
		#endregion
		
		/// <summary>
		/// Built lazily with this entity as its owner and kept until FlushData sets the field back
		/// to null.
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

		/// <summary>
		/// Follows the same lazy-build and reset rule as Where, backed by its own field.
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

		private WhereClause _whereClause = null;
		private AggregateClause _aggregateClause = null;
		#region IDbCommand Objects
		/// <summary>
		/// The twelve positional placeholders match the twelve parameters that CreateParameters
		/// adds, in the same order. Adding or reordering a column means changing both.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_COMPETITION (?,?,?,?,?,?,?,?,?,?,?,?)";
			this.CreateParameters(cmd);

			// Finds the parameter by its name "@ID" and makes it InputOutput. A value the
			// procedure hands back in it can then flow to the row's ID column through its
			// SourceColumn mapping.
			FbParameter fbParam = (FbParameter) cmd.Parameters[_COMPETITION.Parameters.ID.ParameterName];
			fbParam.Direction = ParameterDirection.InputOutput;

			return cmd;
		}
		
		/// <summary>
		/// Uses the same twelve-parameter layout as the insert command, but ID is left as an input
		/// only, so nothing is written back to the row from this command.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_COMPETITION (?,?,?,?,?,?,?,?,?,?,?,?)";
			this.CreateParameters(cmd);
			return cmd;
		}
		
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_COMPETITION (?)";
			
			FbParameter param;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.ID);
			param.SourceColumn = "ID";
			param.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
		/// <summary>
		/// Adds one parameter per column, in the order the insert and update placeholders expect.
		/// Each is tied by SourceColumn to its DataRow column and reads the Current version, so
		/// edited values are sent rather than the originally loaded ones. It returns the same
		/// command it was given.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter param;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.ID);
			param.SourceColumn = "ID";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.NAME);
			param.SourceColumn = "NAME";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.PLACE);
			param.SourceColumn = "PLACE";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.ORGANIZER);
			param.SourceColumn = "ORGANIZER";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.COMPETITION_DATE);
			param.SourceColumn = "COMPETITION_DATE";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.REVISION);
			param.SourceColumn = "REVISION";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.ROWVERSION);
			param.SourceColumn = "ROWVERSION";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.STARTTIME);
			param.SourceColumn = "STARTTIME";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.SETTINGS);
			param.SourceColumn = "SETTINGS";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.LIVE_ID);
			param.SourceColumn = "LIVE_ID";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.DAYNUMBER);
			param.SourceColumn = "DAYNUMBER";
			param.SourceVersion = DataRowVersion.Current;
	
			param = cmd.Parameters.Add(_COMPETITION.Parameters.COMPETITION_TYPE);
			param.SourceColumn = "COMPETITION_TYPE";
			param.SourceVersion = DataRowVersion.Current;
	

			return cmd;
		}
		
   		#endregion
		
		#region Parameters
		
		/// <summary>
		/// Each property returns a new FbParameter on every read, so one column can be added to
		/// several commands or clauses without sharing an instance. Size 0 is passed for the
		/// Integer, Date and TimeStamp types.
		/// </summary>
		protected class Parameters 
		{
			
			public static FbParameter ID
			{
				get { return new FbParameter("@ID", FbDbType.Integer, 0); }
			}
			
			public static FbParameter NAME
			{
				// NAME, PLACE and ORGANIZER share a declared VarChar size of 50 characters.
				get { return new FbParameter("@NAME", FbDbType.VarChar, 50); }
			}
			
			public static FbParameter PLACE
			{
				get { return new FbParameter("@PLACE", FbDbType.VarChar, 50); }
			}
			
			public static FbParameter ORGANIZER
			{
				get { return new FbParameter("@ORGANIZER", FbDbType.VarChar, 50); }
			}
			
			public static FbParameter COMPETITION_DATE
			{
				get { return new FbParameter("@COMPETITION_DATE", FbDbType.Date, 0); }
			}
			
			public static FbParameter REVISION
			{
				get { return new FbParameter("@REVISION", FbDbType.Integer, 0); }
			}
			
			public static FbParameter ROWVERSION
			{
				// ROWVERSION is sent as a TimeStamp, so it carries a time of day as well as a
				// date, while COMPETITION_DATE uses the Date type.
				get { return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0); }
			}
			
			public static FbParameter STARTTIME
			{
				get { return new FbParameter("@STARTTIME", FbDbType.VarChar, 8); }
			}
			
			public static FbParameter SETTINGS
			{
				// SETTINGS has the largest declared size of any column in this table: 2000
				// characters.
				get { return new FbParameter("@SETTINGS", FbDbType.VarChar, 2000); }
			}
			
			public static FbParameter LIVE_ID
			{
				get { return new FbParameter("@LIVE_ID", FbDbType.Integer, 0); }
			}
			
			public static FbParameter DAYNUMBER
			{
				get { return new FbParameter("@DAYNUMBER", FbDbType.Integer, 0); }
			}
			
			public static FbParameter COMPETITION_TYPE
			{
				get { return new FbParameter("@COMPETITION_TYPE", FbDbType.Integer, 0); }
			}
			

			
		}		
		#endregion
		
		#region ColumnNames
		
		/// <summary>
		/// Holds the column-name constants and a lookup to property names. In this table every
		/// column maps to a property with the same text.
		/// </summary>
		public class ColumnNames
		{ 
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string PLACE = "PLACE";
            public const string ORGANIZER = "ORGANIZER";
            public const string COMPETITION_DATE = "COMPETITION_DATE";
            public const string REVISION = "REVISION";
            public const string ROWVERSION = "ROWVERSION";
            public const string STARTTIME = "STARTTIME";
            public const string SETTINGS = "SETTINGS";
            public const string LIVE_ID = "LIVE_ID";
            public const string DAYNUMBER = "DAYNUMBER";
            public const string COMPETITION_TYPE = "COMPETITION_TYPE";

			/// <summary>
			/// Builds the static table on the first call and reuses it after that. An unknown name
			/// finds no entry, and casting that null gives null. For example, "PLACE" returns
			/// "PLACE", but "place" returns null because Hashtable string keys compare
			/// case-sensitively.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _COMPETITION.PropertyNames.ID;
					ht[NAME] = _COMPETITION.PropertyNames.NAME;
					ht[PLACE] = _COMPETITION.PropertyNames.PLACE;
					ht[ORGANIZER] = _COMPETITION.PropertyNames.ORGANIZER;
					ht[COMPETITION_DATE] = _COMPETITION.PropertyNames.COMPETITION_DATE;
					ht[REVISION] = _COMPETITION.PropertyNames.REVISION;
					ht[ROWVERSION] = _COMPETITION.PropertyNames.ROWVERSION;
					ht[STARTTIME] = _COMPETITION.PropertyNames.STARTTIME;
					ht[SETTINGS] = _COMPETITION.PropertyNames.SETTINGS;
					ht[LIVE_ID] = _COMPETITION.PropertyNames.LIVE_ID;
					ht[DAYNUMBER] = _COMPETITION.PropertyNames.DAYNUMBER;
					ht[COMPETITION_TYPE] = _COMPETITION.PropertyNames.COMPETITION_TYPE;

				}
				return (string)ht[columnName];
			}

			/// <summary>
			/// Shared by all callers and filled once, by the first ToPropertyName call.
			/// </summary>
			private static Hashtable ht;
		}
		#endregion
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ string properties, for code that refers to them by name.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ID = "s_ID";
            public const string NAME = "s_NAME";
            public const string PLACE = "s_PLACE";
            public const string ORGANIZER = "s_ORGANIZER";
            public const string COMPETITION_DATE = "s_COMPETITION_DATE";
            public const string REVISION = "s_REVISION";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string STARTTIME = "s_STARTTIME";
            public const string SETTINGS = "s_SETTINGS";
            public const string LIVE_ID = "s_LIVE_ID";
            public const string DAYNUMBER = "s_DAYNUMBER";
            public const string COMPETITION_TYPE = "s_COMPETITION_TYPE";

		}
		#endregion		

		#region PropertyNames
		
		/// <summary>
		/// Holds the property-name constants and the reverse lookup to column names.
		/// </summary>
		public class PropertyNames
		{ 
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string PLACE = "PLACE";
            public const string ORGANIZER = "ORGANIZER";
            public const string COMPETITION_DATE = "COMPETITION_DATE";
            public const string REVISION = "REVISION";
            public const string ROWVERSION = "ROWVERSION";
            public const string STARTTIME = "STARTTIME";
            public const string SETTINGS = "SETTINGS";
            public const string LIVE_ID = "LIVE_ID";
            public const string DAYNUMBER = "DAYNUMBER";
            public const string COMPETITION_TYPE = "COMPETITION_TYPE";

			/// <summary>
			/// Uses the same lazy static table as ToPropertyName, mapping the other way; unknown or
			/// differently cased names return null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _COMPETITION.ColumnNames.ID;
					ht[NAME] = _COMPETITION.ColumnNames.NAME;
					ht[PLACE] = _COMPETITION.ColumnNames.PLACE;
					ht[ORGANIZER] = _COMPETITION.ColumnNames.ORGANIZER;
					ht[COMPETITION_DATE] = _COMPETITION.ColumnNames.COMPETITION_DATE;
					ht[REVISION] = _COMPETITION.ColumnNames.REVISION;
					ht[ROWVERSION] = _COMPETITION.ColumnNames.ROWVERSION;
					ht[STARTTIME] = _COMPETITION.ColumnNames.STARTTIME;
					ht[SETTINGS] = _COMPETITION.ColumnNames.SETTINGS;
					ht[LIVE_ID] = _COMPETITION.ColumnNames.LIVE_ID;
					ht[DAYNUMBER] = _COMPETITION.ColumnNames.DAYNUMBER;
					ht[COMPETITION_TYPE] = _COMPETITION.ColumnNames.COMPETITION_TYPE;

				}
				return (string)ht[propertyName];
			}

			/// <summary>
			/// Separate from ColumnNames.ht and filled once, by the first ToColumnName call.
			/// </summary>
			private static Hashtable ht;			
		}
		#endregion		
		
	}
}

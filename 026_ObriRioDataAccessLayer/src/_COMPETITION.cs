/*
 * Maps rows of the COMPETITION table onto typed properties of a dOOdads FirebirdSqlEntity and
 * supplies the Firebird commands the base class uses to save them. Loading passes a routine name
 * and an optional parameter list to the base LoadFromSql. Saving goes through GetInsertCommand,
 * GetUpdateCommand and GetDeleteCommand, whose parameters are bound to row columns by name. Where
 * and Aggregate build clause objects on first use, and those objects register conditions on the
 * entity's Query; FlushData drops them. The Parameters class is the shared source of parameter
 * names, types and sizes, and ColumnNames and PropertyNames translate between column names and
 * property names.
 */
using System;
using System.Data;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Holds all column access and command building for the entity. Being abstract, it is used
	/// through a derived class, which can override the virtual loaders and properties.
	/// </summary>
	public abstract class _COMPETITION : FirebirdSqlEntity
	{
		/// <summary>
		/// Sets the table name used both as the query source and as the mapping name. It also
		/// selects Firebird SQL dialect 3, in which DATE holds only a calendar date and TIMESTAMP
		/// holds date and time, matching the Date and TimeStamp parameter types declared below.
		/// </summary>
		public _COMPETITION()
		{
			this.QuerySource = "COMPETITION";
			this.MappingName = "COMPETITION";
			base.Dialect = 3;
		}

		#region Standard Persistence Interface Methods
		/// <summary>
		/// Adds a new row through the base class. No column defaults are assigned here, so every
		/// value the insert command sends comes from what the caller sets before saving.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();

		}
		
		
		/// <summary>
		/// Clears or releases all data in the collection from memory. 
		/// </summary>
		/// <remarks>
		/// Clears or releases all data in the collection from memory. Any changes made to unsaved 
		/// rows in the collection will be lost. 
		/// </remarks>
		public override void FlushData()
		{
			// Dropping the cached clause objects before the base flush means the next Where or
			// Aggregate access builds new ones. No parameter cached from an earlier query is then
			// handed back after the data is released.
			_whereClause = null;
			_aggregateClause = null;
			base.FlushData();
		}
		#endregion
		
		#region LoadAll Methods
		
		/// <summary>
		/// Loads all of the records in the database, and sets the currentRow to the first row. 
		/// </summary>
		public bool LoadAll()
		{
			// A null list means the routine named PL_COMPETITION is called with no inputs. The
			// result of the base load is returned unchanged.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_COMPETITION", parameters);
		}
		#endregion
				
		#region Primary Key Methods
		public virtual bool LoadByPrimaryKey(int ID)
		{
			// Builds a one-entry list keyed by a new @ID parameter from the Parameters class, so
			// the key's name and type match those used by the save commands. For example, ID 7
			// sends @ID = 7 to PK_COMPETITION.
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_COMPETITION.Parameters.ID, ID);

			return base.LoadFromSql("PK_COMPETITION", parameters);
		}
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Typed accessors read and write the named column of the current row through the base
		/// class. When a column may hold null, the s_ counterpart below checks IsColumnNull first
		/// and returns an empty string instead.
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
		
		public virtual string NAME
		{
			get
			{
				return base.Getstring("NAME");
			}
			
			set
			{
				base.Setstring("NAME", value);
			}
		}
		
		public virtual string PLACE
		{
			get
			{
				return base.Getstring("PLACE");
			}
			
			set
			{
				base.Setstring("PLACE", value);
			}
		}
		
		public virtual string ORGANIZER
		{
			get
			{
				return base.Getstring("ORGANIZER");
			}
			
			set
			{
				base.Setstring("ORGANIZER", value);
			}
		}
		
		/// <summary>
		/// Saved through a parameter typed as Date, whereas ROWVERSION uses TimeStamp, so the two
		/// DateTime properties reach the database as different Firebird types.
		/// </summary>
		public virtual DateTime COMPETITION_DATE
		{
			get
			{
				return base.GetDateTime("COMPETITION_DATE");
			}
			
			set
			{
				base.SetDateTime("COMPETITION_DATE", value);
			}
		}
		
		public virtual int REVISION
		{
			get
			{
				return base.Getint("REVISION");
			}
			
			set
			{
				base.Setint("REVISION", value);
			}
		}
		
		/// <summary>
		/// ROWVERSION is sent like any other column in both the insert and the update parameter
		/// lists. Whatever value the row holds at save time is what the procedures receive.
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

		/// <summary>
		/// The start time is held as text rather than as a DateTime, and its parameter is declared
		/// as VarChar with size 8.
		/// </summary>
		public virtual String STARTTIME
		{
			get
			{
				return base.Getstring("STARTTIME");
			}

			set
			{
				base.Setstring("STARTTIME", value);
			}
		}
		
		/// <summary>
		/// Free text whose parameter is declared as VarChar with size 2000, the largest size in the
		/// Parameters class.
		/// </summary>
		public virtual string SETTINGS
		{
			get
			{
				return base.Getstring("SETTINGS");
			}
			
			set
			{
				base.Setstring("SETTINGS", value);
			}
		}
		
		/// <summary>
		/// Integer column sent with every insert and update. The where, aggregate and save code
		/// treat it the same way as DAYNUMBER and COMPETITION_TYPE.
		/// </summary>
		public virtual int LIVE_ID
		{
			get
			{
				return base.Getint("LIVE_ID");
			}
			
			set
			{
				base.Setint("LIVE_ID", value);
			}
		}
		
		public virtual int DAYNUMBER
		{
			get
			{
				return base.Getint("DAYNUMBER");
			}
			
			set
			{
				base.Setint("DAYNUMBER", value);
			}
		}
		
		public virtual int COMPETITION_TYPE
		{
			get
			{
				return base.Getint("COMPETITION_TYPE");
			}
			
			set
			{
				base.Setint("COMPETITION_TYPE", value);
			}
		}
		#endregion
		
		#region String Properties

		/// <summary>
		/// String form of ID. Reading gives an empty string for a null column and otherwise the
		/// base text conversion. Writing the exact empty string sets the column null. Any other
		/// text, a null reference included, goes to SetintAsString, and the parsed result is stored
		/// through the typed ID setter. Example: "12" stores 12, "" stores null, and " " is not
		/// treated as empty.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
		
		/// <summary>
		/// For text columns, the empty-string rule means an empty name cannot be stored through
		/// this property. Assigning "" writes null, and reading null back gives "" again, so the
		/// string view round-trips while the column itself never receives empty text from here.
		/// </summary>
		public virtual string s_NAME
		{
			get
			{
				return this.IsColumnNull("NAME") ? string.Empty : base.GetstringAsString("NAME");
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
				return this.IsColumnNull("PLACE") ? string.Empty : base.GetstringAsString("PLACE");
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
				return this.IsColumnNull("ORGANIZER") ? string.Empty : base.GetstringAsString("ORGANIZER");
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
		/// Date text is produced and parsed by the base DateTime helpers, so the accepted and
		/// returned format is theirs rather than one fixed in this class.
		/// </summary>
		public virtual string s_COMPETITION_DATE
		{
			get
			{
				return this.IsColumnNull("COMPETITION_DATE") ? string.Empty : base.GetDateTimeAsString("COMPETITION_DATE");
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
				return this.IsColumnNull("REVISION") ? string.Empty : base.GetintAsString("REVISION");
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
		/// Same pattern as s_COMPETITION_DATE. Clearing it with an empty string leaves ROWVERSION
		/// null in the row, and the update command then reads that null as the row's current value.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
		
		/// <summary>
		/// Both sides of the conversion are text, so beyond the STARTTIME property the only effect
		/// is the mapping between an empty string and null.
		/// </summary>
		public virtual string s_STARTTIME
		{
			get
			{
				return this.IsColumnNull("STARTTIME") ? string.Empty : base.GetstringAsString("STARTTIME");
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
				return this.IsColumnNull("SETTINGS") ? string.Empty : base.GetstringAsString("SETTINGS");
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
				return this.IsColumnNull("LIVE_ID") ? string.Empty : base.GetintAsString("LIVE_ID");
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
				return this.IsColumnNull("DAYNUMBER") ? string.Empty : base.GetintAsString("DAYNUMBER");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("DAYNUMBER");
				else
					this.DAYNUMBER = base.SetintAsString("DAYNUMBER", value);
			}
		}
		
		public virtual string s_COMPETITION_TYPE
		{
			get
			{
				return this.IsColumnNull("COMPETITION_TYPE") ? string.Empty : base.GetintAsString("COMPETITION_TYPE");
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
        /// Creates the clause on first access and reuses it until FlushData clears the field.
        /// Conditions set through the cached column properties therefore stay attached across
        /// calls.
        /// </summary>
        public _COMPETITION.WhereClause Where
		{
			get 
			{
				if(_whereClause == null)
				{
					_whereClause = new _COMPETITION.WhereClause(this);
				}
				
				return _whereClause;
			}
		}
		
		/// <summary>
		/// Null until Where is first read, and reset by FlushData.
		/// </summary>
		private _COMPETITION.WhereClause _whereClause = null;
		
		/// <summary>
		/// Offers two ways to add conditions to the entity's Query. A column property such as
		/// DAYNUMBER creates and registers one parameter on first access and returns that same
		/// object afterwards. TearOff creates and registers a new parameter on every access, which
		/// is how two conditions on one column are formed: reading Where.TearOff.DAYNUMBER twice
		/// adds two parameters, while reading Where.DAYNUMBER twice adds one.
		/// </summary>
		public class WhereClause
		{
			/// <summary>
			/// Kept as a BusinessEntity, so the clause needs only the base entity's Query to
			/// register parameters.
			/// </summary>
			public WhereClause(BusinessEntity entity)
			{
				_entity = entity;
			}
			
			/// <summary>
			/// The tear-off object is created once and shared. It keeps no per-column state, so
			/// sharing it does not limit how many parameters it can create.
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
			/// Reaches the owning clause's private _entity field, which C# allows because this
			/// class is nested inside WhereClause.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(WhereClause clause)
				{
					_clause = clause;
				}
				
				public MyGeneration.dOOdads.WhereParameter ID
				{
					get
					{
						// Reading this property has a side effect. The new parameter, named after
						// the column and carrying a fresh @ID parameter, is added to the entity's
						// Query before it is returned, and every later read adds another.
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("ID", _COMPETITION.Parameters.ID);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter NAME
				{
					get
					{
						// Every column below follows the same pattern. The string passed first
						// must match the column name, and the Parameters entry gives the Firebird
						// type and size the condition is sent with.
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("NAME", _COMPETITION.Parameters.NAME);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter PLACE
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("PLACE", _COMPETITION.Parameters.PLACE);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter ORGANIZER
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("ORGANIZER", _COMPETITION.Parameters.ORGANIZER);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter COMPETITION_DATE
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("COMPETITION_DATE", _COMPETITION.Parameters.COMPETITION_DATE);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter REVISION
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("REVISION", _COMPETITION.Parameters.REVISION);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter ROWVERSION
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("ROWVERSION", _COMPETITION.Parameters.ROWVERSION);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter STARTTIME
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("STARTTIME", _COMPETITION.Parameters.STARTTIME);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter SETTINGS
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("SETTINGS", _COMPETITION.Parameters.SETTINGS);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter LIVE_ID
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("LIVE_ID", _COMPETITION.Parameters.LIVE_ID);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter DAYNUMBER
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("DAYNUMBER", _COMPETITION.Parameters.DAYNUMBER);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter COMPETITION_TYPE
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter param = new MyGeneration.dOOdads.WhereParameter("COMPETITION_TYPE", _COMPETITION.Parameters.COMPETITION_TYPE);
						_clause._entity.Query.AddWhereParameter(param);
						return param;
					}
				}
				/// <summary>
				/// Set once by the constructor and used only to reach the entity's Query.
				/// </summary>
				private _COMPETITION.WhereClause _clause;
			}
			#endregion
		
			/// <summary>
			/// The first read registers a parameter through TearOff and caches it in _ID_W. Later
			/// reads return the cached object without registering again, so settings made on it
			/// apply to the single condition already registered.
			/// </summary>
			public MyGeneration.dOOdads.WhereParameter ID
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

			public MyGeneration.dOOdads.WhereParameter NAME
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

			public MyGeneration.dOOdads.WhereParameter PLACE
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

			public MyGeneration.dOOdads.WhereParameter ORGANIZER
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

			public MyGeneration.dOOdads.WhereParameter COMPETITION_DATE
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

			public MyGeneration.dOOdads.WhereParameter REVISION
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

			public MyGeneration.dOOdads.WhereParameter ROWVERSION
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

			public MyGeneration.dOOdads.WhereParameter STARTTIME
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

			public MyGeneration.dOOdads.WhereParameter SETTINGS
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

			public MyGeneration.dOOdads.WhereParameter LIVE_ID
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

			public MyGeneration.dOOdads.WhereParameter DAYNUMBER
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

			public MyGeneration.dOOdads.WhereParameter COMPETITION_TYPE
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
			/// Both halves are needed. Clearing only the cached fields would leave the old
			/// conditions in the Query. Flushing only the Query would leave cached parameters that
			/// are no longer registered, so the next Where.NAME read would return one without
			/// adding it to the query again.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_NAME_W = null;
				_PLACE_W = null;
				_ORGANIZER_W = null;
				_COMPETITION_DATE_W = null;
				_REVISION_W = null;
				_ROWVERSION_W = null;
				_STARTTIME_W = null;
				_SETTINGS_W = null;
				_LIVE_ID_W = null;
				_DAYNUMBER_W = null;
				_COMPETITION_TYPE_W = null;
				_entity.Query.FlushWhereParameters();
			}
				
			/// <summary>
			/// One cache slot per column, null until the matching property is first read and again
			/// after WhereClauseReset.
			/// </summary>
			private MyGeneration.dOOdads.WhereParameter _ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _NAME_W = null;
			private MyGeneration.dOOdads.WhereParameter _PLACE_W = null;
			private MyGeneration.dOOdads.WhereParameter _ORGANIZER_W = null;
			private MyGeneration.dOOdads.WhereParameter _COMPETITION_DATE_W = null;
			private MyGeneration.dOOdads.WhereParameter _REVISION_W = null;
			private MyGeneration.dOOdads.WhereParameter _ROWVERSION_W = null;
			private MyGeneration.dOOdads.WhereParameter _STARTTIME_W = null;
			private MyGeneration.dOOdads.WhereParameter _SETTINGS_W = null;
			private MyGeneration.dOOdads.WhereParameter _LIVE_ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _DAYNUMBER_W = null;
			private MyGeneration.dOOdads.WhereParameter _COMPETITION_TYPE_W = null;
			/// <summary>
			/// The entity whose Query receives every parameter created through this clause.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
		#endregion

		#region Aggregate Clause
        /// <summary>
        /// Mirrors Where: the clause is created on first access, cached in _aggregateClause and
        /// discarded by FlushData.
        /// </summary>
        public _COMPETITION.AggregateClause Aggregate
		{
			get 
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _COMPETITION.AggregateClause(this);
				}
				
				return _aggregateClause;
			}
		}
		
		private _COMPETITION.AggregateClause _aggregateClause = null;
		
		/// <summary>
		/// Works like WhereClause but adds AggregateParameter objects through
		/// AddAggregateParameter. Column properties cache one aggregate per column, and TearOff
		/// adds a new one on each read, so two aggregates over the same column need the tear-off
		/// form.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				_entity = entity;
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
					_clause = clause;
				}
				
				public MyGeneration.dOOdads.AggregateParameter ID
				{
					get
					{
						// Reading this property adds a new aggregate on the ID column to the
						// entity's Query before returning it, and the same holds for every column
						// below.
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("ID", _COMPETITION.Parameters.ID);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter NAME
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("NAME", _COMPETITION.Parameters.NAME);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter PLACE
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("PLACE", _COMPETITION.Parameters.PLACE);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter ORGANIZER
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("ORGANIZER", _COMPETITION.Parameters.ORGANIZER);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter COMPETITION_DATE
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("COMPETITION_DATE", _COMPETITION.Parameters.COMPETITION_DATE);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter REVISION
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("REVISION", _COMPETITION.Parameters.REVISION);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter ROWVERSION
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("ROWVERSION", _COMPETITION.Parameters.ROWVERSION);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter STARTTIME
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("STARTTIME", _COMPETITION.Parameters.STARTTIME);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter SETTINGS
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("SETTINGS", _COMPETITION.Parameters.SETTINGS);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter LIVE_ID
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("LIVE_ID", _COMPETITION.Parameters.LIVE_ID);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter DAYNUMBER
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("DAYNUMBER", _COMPETITION.Parameters.DAYNUMBER);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter COMPETITION_TYPE
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter aggregate = new MyGeneration.dOOdads.AggregateParameter("COMPETITION_TYPE", _COMPETITION.Parameters.COMPETITION_TYPE);
						_clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				private _COMPETITION.AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Caches the first aggregate registered for ID in _ID_W, just as the where clause
			/// does, until AggregateClauseReset clears it.
			/// </summary>
			public MyGeneration.dOOdads.AggregateParameter ID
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

			public MyGeneration.dOOdads.AggregateParameter NAME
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

			public MyGeneration.dOOdads.AggregateParameter PLACE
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

			public MyGeneration.dOOdads.AggregateParameter ORGANIZER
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

			public MyGeneration.dOOdads.AggregateParameter COMPETITION_DATE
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

			public MyGeneration.dOOdads.AggregateParameter REVISION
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

			public MyGeneration.dOOdads.AggregateParameter ROWVERSION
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

			public MyGeneration.dOOdads.AggregateParameter STARTTIME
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

			public MyGeneration.dOOdads.AggregateParameter SETTINGS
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

			public MyGeneration.dOOdads.AggregateParameter LIVE_ID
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

			public MyGeneration.dOOdads.AggregateParameter DAYNUMBER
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

			public MyGeneration.dOOdads.AggregateParameter COMPETITION_TYPE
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
			/// Clears each cache slot and then the Query's aggregate list. As with
			/// WhereClauseReset, leaving out either step would make the cached objects and the
			/// registered aggregates disagree.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_NAME_W = null;
				_PLACE_W = null;
				_ORGANIZER_W = null;
				_COMPETITION_DATE_W = null;
				_REVISION_W = null;
				_ROWVERSION_W = null;
				_STARTTIME_W = null;
				_SETTINGS_W = null;
				_LIVE_ID_W = null;
				_DAYNUMBER_W = null;
				_COMPETITION_TYPE_W = null;
				_entity.Query.FlushAggregateParameters();
			}
				
			private MyGeneration.dOOdads.AggregateParameter _ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _NAME_W = null;
			private MyGeneration.dOOdads.AggregateParameter _PLACE_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ORGANIZER_W = null;
			private MyGeneration.dOOdads.AggregateParameter _COMPETITION_DATE_W = null;
			private MyGeneration.dOOdads.AggregateParameter _REVISION_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ROWVERSION_W = null;
			private MyGeneration.dOOdads.AggregateParameter _STARTTIME_W = null;
			private MyGeneration.dOOdads.AggregateParameter _SETTINGS_W = null;
			private MyGeneration.dOOdads.AggregateParameter _LIVE_ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _DAYNUMBER_W = null;
			private MyGeneration.dOOdads.AggregateParameter _COMPETITION_TYPE_W = null;
			/// <summary>
			/// Reached by the nested tear-off class to register aggregates.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}
		#endregion
		
		#region IDbCommand Objects
		/// <summary>
		/// Called by the base class when inserting a row. The twelve positional placeholders are
		/// filled in the order in which CreateParameters adds parameters, ID first and
		/// COMPETITION_TYPE last, so that order must stay in step with the procedure's inputs.
		/// </summary>
		protected override IDbCommand GetInsertCommand() 
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_COMPETITION (?,?,?,?,?,?,?,?,?,?,?,?)";
			// After the shared parameters are added, the @ID parameter is switched to InputOutput.
			// A key value returned by PI_COMPETITION can then be written back into the row's ID
			// column through its SourceColumn. The update and delete commands leave ID as input
			// only.
			CreateParameters(cmd);
			((FbParameter)cmd.Parameters[_COMPETITION.Parameters.ID.ParameterName]).Direction = ParameterDirection.InputOutput;
			return cmd; 
		}

		/// <summary>
		/// Uses the same twelve parameters in the same order as the insert. Each reads the row's
		/// current value, so the procedure receives the edited values rather than the ones first
		/// loaded.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_COMPETITION (?,?,?,?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			return cmd;
		}
		
		/// <summary>
		/// Sends only the key, bound to the ID column of the row being deleted.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_COMPETITION (?)";

			FbParameter p;
			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}	
		
		/// <summary>
		/// Adds one parameter per column, each taken fresh from the Parameters class and bound to
		/// its DataRow column by SourceColumn, so it is filled from the row at save time. The add
		/// order is the positional order of the ? placeholders in both the insert and update
		/// commands, and moving a block here changes which value reaches which procedure input. The
		/// same command is returned, and the callers above ignore the return value.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd) 
		{
			FbParameter p;
			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.NAME);
			p.SourceColumn = "NAME";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.PLACE);
			p.SourceColumn = "PLACE";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.ORGANIZER);
			p.SourceColumn = "ORGANIZER";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.COMPETITION_DATE);
			p.SourceColumn = "COMPETITION_DATE";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.REVISION);
			p.SourceColumn = "REVISION";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.ROWVERSION);
			p.SourceColumn = "ROWVERSION";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.STARTTIME);
			p.SourceColumn = "STARTTIME";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.SETTINGS);
			p.SourceColumn = "SETTINGS";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.LIVE_ID);
			p.SourceColumn = "LIVE_ID";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.DAYNUMBER);
			p.SourceColumn = "DAYNUMBER";
			p.SourceVersion = DataRowVersion.Current;

			p = (FbParameter)cmd.Parameters.Add(_COMPETITION.Parameters.COMPETITION_TYPE);
			p.SourceColumn = "COMPETITION_TYPE";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		#endregion	
	
		#region Parameters
		/// <summary>
		/// Each getter builds a new FbParameter on every read, so commands, key loads and where or
		/// aggregate parameters never share an instance. Size 0 is passed for the integer, date and
		/// timestamp types, and the VarChar sizes are 50, 8 and 2000.
		/// </summary>
		protected class Parameters 
		{		
			public static FbParameter ID
			{
				get
				{
					// The @-prefixed name is also the key for finding a parameter in a command
					// again, as GetInsertCommand does with ID.ParameterName.
					return new FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter NAME
			{
				get
				{
					return new FbParameter("@NAME", FbDbType.VarChar, 50);
				}
			}
			
			public static FbParameter PLACE
			{
				get
				{
					return new FbParameter("@PLACE", FbDbType.VarChar, 50);
				}
			}
			
			public static FbParameter ORGANIZER
			{
				get
				{
					return new FbParameter("@ORGANIZER", FbDbType.VarChar, 50);
				}
			}
			
			public static FbParameter COMPETITION_DATE
			{
				get
				{
					return new FbParameter("@COMPETITION_DATE", FbDbType.Date, 0);
				}
			}
			
			public static FbParameter REVISION
			{
				get
				{
					return new FbParameter("@REVISION", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
					return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}

			public static FbParameter STARTTIME
			{
				get
				{
					return new FbParameter("@STARTTIME", FbDbType.VarChar, 8);
				}
			}

			public static FbParameter SETTINGS
			{
				get
				{
					return new FbParameter("@SETTINGS", FbDbType.VarChar, 2000);
				}
			}
			
			public static FbParameter LIVE_ID
			{
				get
				{
					return new FbParameter("@LIVE_ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter DAYNUMBER
			{
				get
				{
					return new FbParameter("@DAYNUMBER", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter COMPETITION_TYPE
			{
				get
				{
					return new FbParameter("@COMPETITION_TYPE", FbDbType.Integer, 0);
				}
			}
		}		
		#endregion
		
		#region Column Names
		/// <summary>
		/// Each column name equals its property name, so both lookup tables map every name to
		/// itself. ToPropertyName builds its table on the first call and reuses it afterwards. A
		/// name that is not one of the twelve columns returns null, since a Hashtable lookup of a
		/// missing key gives null.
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
			/// Filled on the first call of ToPropertyName and kept for the life of the process.
			/// </summary>
			static private Hashtable ht = null;			 
		}
		#endregion
		
		#region PropertyNames
		/// <summary>
		/// The reverse lookup. ToColumnName fills its own table on the first call and returns null
		/// for any name that is not one of these properties, the s_ names included.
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
			/// Separate from the ColumnNames table, though its entries hold the same strings.
			/// </summary>
			static private Hashtable ht = null;			 
		}
		#endregion	
	
		#region StringPropertyNames
		/// <summary>
		/// Names of the s_ string properties, each being the property name with an s_ prefix.
		/// Unlike the other two classes, this one has no lookup method.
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
	}
}

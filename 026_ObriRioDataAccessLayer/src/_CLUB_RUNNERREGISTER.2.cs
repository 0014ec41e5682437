/*
 * Maps a Firebird table or view named CLUB onto a dOOdads entity: rows are loaded through the
 * stored procedures PL_CLUB (all rows) and PK_CLUB (by ID), and the current row's six columns are
 * read and written through typed properties and string-valued s_ twins. Where and Aggregate give
 * lazily created clause builders; each builder property, on first read, creates a parameter for
 * one column and registers it on the entity's Query. The inherited save path takes its commands
 * from GetInsertCommand, GetUpdateCommand and GetDeleteCommand, which call PI_CLUB, PU_CLUB and
 * PD_CLUB with parameters bound to the row's columns. The cached Where and Aggregate builders are
 * shared state that FlushData discards.
 */
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	public abstract class _CLUB_RUNNERREGISTER : MyGeneration.dOOdads.FirebirdSqlEntity
	{
		public _CLUB_RUNNERREGISTER()
		{
			// QuerySource and MappingName both name CLUB, and Dialect 3 selects the Firebird SQL
			// dialect used for this entity's statements.
			this.QuerySource = "CLUB";
	        this.MappingName = "CLUB";
			this.Dialect = 3;
		}
        //---------------------------------------------------------------
        public override void AddNew()
        {
            // Only delegates to the base; it stays virtual, so derived classes can add defaults
            // for new rows here.
            base.AddNew();
        }
		//---------------------------------------------------------------
		public override void FlushData()
		{
			// Dropping the cached builders makes the next read of Where or Aggregate create fresh
			// ones, so WhereParameter or AggregateParameter objects from before the flush are not
			// handed out again.
			_whereClause = null;
			_aggregateClause = null;		
			base.FlushData();
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Loads all of the records in the database, and sets the currentRow to the first row
		/// </summary>
		/// <returns>Returns true if the load succeeded</returns>
        public bool LoadAll()
        {
			
			// PL_CLUB takes no input, so a null parameter list is passed instead of an empty
			// dictionary.
			ListDictionary parameters = null;
		
            return base.LoadFromSql("PL_CLUB", parameters);
        }
    
		//---------------------------------------------------------------
		/// <summary>
		/// Loads a single row of via the primary key
		/// </summary>
		/// <param name="ID"></param>
		/// <returns>True if record found, false of no record were found</returns>
        public virtual bool LoadByPrimaryKey(int ID)
        {
			
			ListDictionary parameters = new ListDictionary();
			// Parameters.ID returns a fresh integer parameter named "@ID", and the key value is
			// stored against it for PK_CLUB.
			parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ID, ID);
            return base.LoadFromSql("PK_CLUB", parameters);
        }
		#region Properties
	
		//---------------------------------------------------------------
		public virtual int ID
		{
			// Reads the ID column of the current row, so a row must be loaded or added before any
			// property is used; the typed properties use literal names that match the ColumnNames
			// constants.
			get { return base.Getint("ID");}
			set { base.Setint("ID", value);}
		}
		
		//---------------------------------------------------------------
		public virtual string ACRONYM
		{
			get { return base.Getstring("ACRONYM");}
			set { base.Setstring("ACRONYM", value);}
		}
		
		//---------------------------------------------------------------
		public virtual string FULLNAME
		{
			get { return base.Getstring("FULLNAME");}
			set { base.Setstring("FULLNAME", value);}
		}
		
		//---------------------------------------------------------------
		public virtual string AREA
		{
			get { return base.Getstring("AREA");}
			set { base.Setstring("AREA", value);}
		}
		
		//---------------------------------------------------------------
		public virtual string COUNTRY
		{
			get { return base.Getstring("COUNTRY");}
			set { base.Setstring("COUNTRY", value);}
		}
		
		//---------------------------------------------------------------
		public virtual int CLUBID
		{
			get { return base.Getint("CLUBID");}
			set { base.Setint("CLUBID", value);}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.ID. Does not work when columns are aliased
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				// A database null reads back as an empty string; any other value comes back as the
				// integer's text, for example 42 reads as "42".
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.ID)) ? string.Empty : base.GetintAsString(_CLUB_RUNNERREGISTER.ColumnNames.ID);
			}
			
			set
			{
				// Only an exact empty string writes a database null; any other text, such as "42",
				// is converted by SetintAsString and assigned through ID, so the column ends up
				// holding 42.
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.ID);
				else
					this.ID = base.SetintAsString(_CLUB_RUNNERREGISTER.ColumnNames.ID, value);
			}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.ACRONYM. Does not work when columns are aliased
		/// </summary>
		public virtual string s_ACRONYM
		{
			get
			{
				// Same null-to-empty rule as s_ID: a null ACRONYM reads as "", otherwise the
				// stored text is returned.
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM)) ? string.Empty : base.GetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM);
			}
			
			set
			{
				// Writing "" stores a database null rather than an empty string, so a real empty
				// acronym cannot be saved through this property.
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM);
				else
					this.ACRONYM = base.SetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM, value);
			}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.FULLNAME. Does not work when columns are aliased
		/// </summary>
		public virtual string s_FULLNAME
		{
			get
			{
				// FULLNAME follows the same pattern: null reads as "", and writing "" stores null.
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME)) ? string.Empty : base.GetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME);
				else
					this.FULLNAME = base.SetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME, value);
			}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.AREA. Does not work when columns are aliased
		/// </summary>
		public virtual string s_AREA
		{
			get
			{
				// AREA follows the same pattern: null reads as "", and writing "" stores null.
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.AREA)) ? string.Empty : base.GetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.AREA);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.AREA);
				else
					this.AREA = base.SetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.AREA, value);
			}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.COUNTRY. Does not work when columns are aliased
		/// </summary>
		public virtual string s_COUNTRY
		{
			get
			{
				// COUNTRY follows the same pattern: null reads as "", and writing "" stores null.
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY)) ? string.Empty : base.GetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY);
				else
					this.COUNTRY = base.SetstringAsString(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY, value);
			}
		}
		
		//---------------------------------------------------------------
		/// <summary>
		/// Maps to table.CLUBID. Does not work when columns are aliased
		/// </summary>
		public virtual string s_CLUBID
		{
			get
			{
				// CLUBID is an integer column, so a value reads as its integer text and a null
				// reads as "".
				return (this.IsColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID)) ? string.Empty : base.GetintAsString(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID);
			}
			
			set
			{
				// Text other than "" goes through SetintAsString before it is assigned to CLUBID,
				// so "7" stores the integer 7.
				if(string.Empty == value)
					this.SetColumnNull(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID);
				else
					this.CLUBID = base.SetintAsString(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID, value);
			}
		}
		
		
		#endregion


		#region Where Clause
		/// <summary>
		/// Holds the entity whose Query receives the filter parameters. The per-column properties
		/// cache one parameter each, so repeated reads of Where.ID refer to a single condition.
		/// TearOff creates and registers a new parameter on every read, which allows two conditions
		/// on the same column, such as a lower and an upper bound.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			public TearOffWhereParameter TearOff
			{
				get
				{
					// The tear-off holder is created on first use only and kept for the life of
					// this clause.
					if(_tearOff == null)
					{
						_tearOff = new TearOffWhereParameter(this);
					}

					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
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
						// A getter with a side effect: every read creates a new WhereParameter and
						// appends it to the entity's query, so reading TearOff.ID twice adds two
						// conditions on ID.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.ID, _CLUB_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
						
				public WhereParameter ACRONYM
				{
					get
					{
						// Like TearOff.ID, each read appends another ACRONYM condition to the
						// query.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM, _CLUB_RUNNERREGISTER.Parameters.ACRONYM);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
						
				public WhereParameter FULLNAME
				{
					get
					{
						// Each read appends another FULLNAME condition.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME, _CLUB_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
						
				public WhereParameter AREA
				{
					get
					{
						// Each read appends another AREA condition.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.AREA, _CLUB_RUNNERREGISTER.Parameters.AREA);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
						
				public WhereParameter COUNTRY
				{
					get
					{
						// Each read appends another COUNTRY condition.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY, _CLUB_RUNNERREGISTER.Parameters.COUNTRY);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
						
				public WhereParameter CLUBID
				{
					get
					{
						// Each read appends another CLUBID condition.
						WhereParameter parameter = new WhereParameter(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID, _CLUB_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
				private WhereClause _clause;
			}
			#endregion
		
			#region WhereParameter Properties
			
			public WhereParameter ID
			{
				get
				{
					// The tear-off is used only on first access; later reads return the cached
					// parameter and add nothing to the query.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public WhereParameter ACRONYM
			{
				get
				{
					if(_ACRONYM_W == null)
					{
						_ACRONYM_W = TearOff.ACRONYM;
					}
					return _ACRONYM_W;
				}
			}

			public WhereParameter FULLNAME
			{
				get
				{
					if(_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}
					return _FULLNAME_W;
				}
			}

			public WhereParameter AREA
			{
				get
				{
					if(_AREA_W == null)
					{
						_AREA_W = TearOff.AREA;
					}
					return _AREA_W;
				}
			}

			public WhereParameter COUNTRY
			{
				get
				{
					if(_COUNTRY_W == null)
					{
						_COUNTRY_W = TearOff.COUNTRY;
					}
					return _COUNTRY_W;
				}
			}

			public WhereParameter CLUBID
			{
				get
				{
					if(_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}
					return _CLUBID_W;
				}
			}

			/// <summary>
			/// These caches remain null until the matching property is first read, and
			/// WhereClauseReset sets them back to null.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _ACRONYM_W = null;
			private WhereParameter _FULLNAME_W = null;
			private WhereParameter _AREA_W = null;
			private WhereParameter _COUNTRY_W = null;
			private WhereParameter _CLUBID_W = null;

			#endregion
		
			/// <summary>
			/// Clears both the cached parameters and the query's where parameters; clearing only
			/// one side would leave the cache holding parameters the query no longer has, or the
			/// reverse.
			/// </summary>
			public void WhereClauseReset()
			{
			
				_ID_W = null;
		
				_ACRONYM_W = null;
		
				_FULLNAME_W = null;
		
				_AREA_W = null;
		
				_COUNTRY_W = null;
		
				_CLUBID_W = null;
		
				this._entity.Query.FlushWhereParameters();
				
			}
			
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
			
		}

		/// <summary>
		/// Built on first access and rebuilt after FlushData sets _whereClause to null.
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
		/// Mirrors WhereClause for aggregate parameters: cached per-column properties add each
		/// column once, while TearOff adds a new AggregateParameter to the entity's Query on every
		/// read.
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
						// Every read creates and registers another aggregate parameter on ID.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.ID, _CLUB_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
						
				public AggregateParameter ACRONYM
				{
					get
					{
						// Every read creates and registers another aggregate parameter on ACRONYM.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.ACRONYM, _CLUB_RUNNERREGISTER.Parameters.ACRONYM);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
						
				public AggregateParameter FULLNAME
				{
					get
					{
						// Every read creates and registers another aggregate parameter on
						// FULLNAME.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.FULLNAME, _CLUB_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
						
				public AggregateParameter AREA
				{
					get
					{
						// Every read creates and registers another aggregate parameter on AREA.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.AREA, _CLUB_RUNNERREGISTER.Parameters.AREA);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
						
				public AggregateParameter COUNTRY
				{
					get
					{
						// Every read creates and registers another aggregate parameter on COUNTRY.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.COUNTRY, _CLUB_RUNNERREGISTER.Parameters.COUNTRY);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
						
				public AggregateParameter CLUBID
				{
					get
					{
						// Every read creates and registers another aggregate parameter on CLUBID.
						AggregateParameter parameter = new AggregateParameter(_CLUB_RUNNERREGISTER.ColumnNames.CLUBID, _CLUB_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
				private AggregateClause _clause;
			}
			#endregion
		
			#region AggregateParameter Properties
			
			public AggregateParameter ID
			{
				get
				{
					// These fields reuse the _W naming of the where clause but hold
					// AggregateParameter objects; the first read registers a parameter, and later
					// reads return it.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public AggregateParameter ACRONYM
			{
				get
				{
					if(_ACRONYM_W == null)
					{
						_ACRONYM_W = TearOff.ACRONYM;
					}
					return _ACRONYM_W;
				}
			}

			public AggregateParameter FULLNAME
			{
				get
				{
					if(_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}
					return _FULLNAME_W;
				}
			}

			public AggregateParameter AREA
			{
				get
				{
					if(_AREA_W == null)
					{
						_AREA_W = TearOff.AREA;
					}
					return _AREA_W;
				}
			}

			public AggregateParameter COUNTRY
			{
				get
				{
					if(_COUNTRY_W == null)
					{
						_COUNTRY_W = TearOff.COUNTRY;
					}
					return _COUNTRY_W;
				}
			}

			public AggregateParameter CLUBID
			{
				get
				{
					if(_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}
					return _CLUBID_W;
				}
			}

			private AggregateParameter _ID_W = null;
			private AggregateParameter _ACRONYM_W = null;
			private AggregateParameter _FULLNAME_W = null;
			private AggregateParameter _AREA_W = null;
			private AggregateParameter _COUNTRY_W = null;
			private AggregateParameter _CLUBID_W = null;

			#endregion
		
			/// <summary>
			/// Clears the cached aggregate parameters together with the query's aggregate list,
			/// keeping both sides in step, as WhereClauseReset does for filters.
			/// </summary>
			public void AggregateClauseReset()
			{
			
				_ID_W = null;
		
				_ACRONYM_W = null;
		
				_FULLNAME_W = null;
		
				_AREA_W = null;
		
				_COUNTRY_W = null;
		
				_CLUBID_W = null;
		
				this._entity.Query.FlushAggregateParameters();
				
			}
			
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
			
		}

		/// <summary>
		/// Built on first access and discarded by FlushData.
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

	
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The six placeholders are filled by CreateParameters in the order ID, ACRONYM,
			// FULLNAME, AREA, COUNTRY, CLUBID, so that order must match the procedure's arguments.
			cmd.CommandText = "EXECUTE PROCEDURE PI_CLUB (?,?,?,?,?,?)";
			CreateParameters(cmd);
    
			// The lookup by ParameterName works because Parameters.ID always uses the name "@ID".
			// Making ID InputOutput lets a value the procedure returns for ID be written back to
			// the row's ID column through SourceColumn.
			FbParameter param = (FbParameter)cmd.Parameters[_CLUB_RUNNERREGISTER.Parameters.ID.ParameterName];
			param.Direction = ParameterDirection.InputOutput;
    
			return cmd;
		}
	
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Update sends the same six values in the same order, all as input only, so nothing is
			// written back to the row.
			cmd.CommandText = "EXECUTE PROCEDURE PU_CLUB (?,?,?,?,?,?)";
			CreateParameters(cmd);
    
			return cmd;
		}
	
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Delete passes only the key, taken from the row's ID column.
			cmd.CommandText = "EXECUTE PROCEDURE PD_CLUB (?)";
			FbParameter param;
    
				param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ID);
				param.SourceColumn = ColumnNames.ID;
				param.SourceVersion = DataRowVersion.Current;
    
			return cmd;
		}
		
		/// <summary>
		/// Adds one parameter per column in a fixed order, each bound through SourceColumn to the
		/// row's current values, and returns the same command it was given.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			// ID
			FbParameter param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ID);
			param.SourceColumn = ColumnNames.ID;
			param.SourceVersion = DataRowVersion.Current;
			// ACRONYM
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ACRONYM);
			param.SourceColumn = ColumnNames.ACRONYM;
			param.SourceVersion = DataRowVersion.Current;
			// FULLNAME
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.FULLNAME);
			param.SourceColumn = ColumnNames.FULLNAME;
			param.SourceVersion = DataRowVersion.Current;
			// AREA
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.AREA);
			param.SourceColumn = ColumnNames.AREA;
			param.SourceVersion = DataRowVersion.Current;
			// COUNTRY
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.COUNTRY);
			param.SourceColumn = ColumnNames.COUNTRY;
			param.SourceVersion = DataRowVersion.Current;
			// CLUBID
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.CLUBID);
			param.SourceColumn = ColumnNames.CLUBID;
			param.SourceVersion = DataRowVersion.Current;
    
			return cmd;
		}
	
		#region Parameters
		/// <summary>
		/// Each property builds a new FbParameter on every read, so no parameter object is shared
		/// between commands or calls.
		/// </summary>
		protected class Parameters 
		{
			
			public static FbParameter ID
			{
				get
				{
					// Integer parameters are given size 0, since their width comes from the type.
					return new FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ACRONYM
			{
				get
				{
					// ACRONYM is declared as VarChar of 15 characters.
					return new FbParameter("@ACRONYM", FbDbType.VarChar, 15);
				}
			}
			
			public static FbParameter FULLNAME
			{
				get
				{
					// FULLNAME allows 50 characters.
					return new FbParameter("@FULLNAME", FbDbType.VarChar, 50);
				}
			}
			
			public static FbParameter AREA
			{
				get
				{
					// AREA allows 20 characters.
					return new FbParameter("@AREA", FbDbType.VarChar, 20);
				}
			}
			
			public static FbParameter COUNTRY
			{
				get
				{
					// COUNTRY allows 3 characters.
					return new FbParameter("@COUNTRY", FbDbType.VarChar, 3);
				}
			}
			
			public static FbParameter CLUBID
			{
				get
				{
					// CLUBID is an integer, like ID.
					return new FbParameter("@CLUBID", FbDbType.Integer, 0);
				}
			}
			
		}
		#endregion

		#region ColumnNames
		/// <summary>
		/// These constants are the column names used by the s_ accessors, the clause parameters and
		/// the command parameters' SourceColumn.
		/// </summary>
		public class ColumnNames
		{ 
			public const string ID = "ID";
			public const string ACRONYM = "ACRONYM";
			public const string FULLNAME = "FULLNAME";
			public const string AREA = "AREA";
			public const string COUNTRY = "COUNTRY";
			public const string CLUBID = "CLUBID";

			static public string ToPropertyName(string columnName)
			{
				// The lookup table is filled on the first call only; column and property names are
				// identical here, so each of the six names maps to itself.
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CLUB_RUNNERREGISTER.PropertyNames.ID;
					ht[ACRONYM] = _CLUB_RUNNERREGISTER.PropertyNames.ACRONYM;
					ht[FULLNAME] = _CLUB_RUNNERREGISTER.PropertyNames.FULLNAME;
					ht[AREA] = _CLUB_RUNNERREGISTER.PropertyNames.AREA;
					ht[COUNTRY] = _CLUB_RUNNERREGISTER.PropertyNames.COUNTRY;
					ht[CLUBID] = _CLUB_RUNNERREGISTER.PropertyNames.CLUBID;
				}
				// A name outside the six returns null, because a Hashtable lookup of a missing key
				// gives null.
				return (string)ht[columnName];
			}

			static private Hashtable ht = null;
		 }
		#endregion
		
		#region PropertyNames
		public class PropertyNames
		{ 
			public const string ID = "ID";
			public const string ACRONYM = "ACRONYM";
			public const string FULLNAME = "FULLNAME";
			public const string AREA = "AREA";
			public const string COUNTRY = "COUNTRY";
			public const string CLUBID = "CLUBID";

			/// <summary>
			/// Builds the reverse table lazily and returns null for an unknown property name; for
			/// these six names the result equals the input.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CLUB_RUNNERREGISTER.ColumnNames.ID;
					ht[ACRONYM] = _CLUB_RUNNERREGISTER.ColumnNames.ACRONYM;
					ht[FULLNAME] = _CLUB_RUNNERREGISTER.ColumnNames.FULLNAME;
					ht[AREA] = _CLUB_RUNNERREGISTER.ColumnNames.AREA;
					ht[COUNTRY] = _CLUB_RUNNERREGISTER.ColumnNames.COUNTRY;
					ht[CLUBID] = _CLUB_RUNNERREGISTER.ColumnNames.CLUBID;
				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
		 }
		#endregion		
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the string-valued s_ properties, each the column name with an s_ prefix.
		/// </summary>
		public class StringPropertyNames
		{ 
			public const string ID = "s_ID";
			public const string ACRONYM = "s_ACRONYM";
			public const string FULLNAME = "s_FULLNAME";
			public const string AREA = "s_AREA";
			public const string COUNTRY = "s_COUNTRY";
			public const string CLUBID = "s_CLUBID";
		}
		#endregion
	}
}

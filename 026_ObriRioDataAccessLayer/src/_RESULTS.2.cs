/*
 * Maps the RESULTS table of a Firebird database onto a dOOdads entity whose typed properties read
 * and write columns of the current row by column name. Loading goes through the stored procedures
 * PL_RESULTS and PK_RESULTS. Inserts, updates and deletes go through EXECUTE PROCEDURE commands
 * whose parameters are bound to row columns, so the base class can fill them row by row. The Where
 * and Aggregate clauses are built on first access and cached; reading one of their column
 * properties creates a parameter and registers it on the entity's Query, and FlushData discards
 * both cached clauses. The nested name classes and the Parameters factory supply the column names
 * and parameter shapes that all of these paths share, and the using aliases make SqlParameter and
 * SqlCommand mean the Firebird provider types.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;
using SqlParameter = FirebirdSql.Data.FirebirdClient.FbParameter;
using SqlCommand = FirebirdSql.Data.FirebirdClient.FbCommand;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Encapsulates the 'RESULTS' table
	/// </summary>

	public abstract class _RESULTS : FirebirdSqlEntity
	{		
		public _RESULTS()
		{
			// QuerySource and MappingName both get the table name, and the base class is asked to
			// use Firebird SQL dialect 3.
			this.QuerySource = "RESULTS";
			this.MappingName = "RESULTS";
			base.Dialect = 3;
		}
		
		/// <summary>
		/// Only delegates to the base class; no column defaults are set here for the new row.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
		}

		public override void FlushData()
		{
            // Dropping the cached clauses means the next read of Where or Aggregate builds a fresh
            // clause object instead of reusing one tied to the earlier parameter set; the base
            // flush runs afterwards.
            _whereClause = null;
			_aggregateClause = null;			
			base.FlushData();
		}

		#region LoadAll Methods
		public bool LoadAll()
		{
            // Runs the PL_RESULTS procedure with no parameters; the returned bool is whatever the
            // base LoadFromSql reports.
            return base.LoadFromSql("PL_RESULTS", null);
		}

		#endregion
		#region Load By Primary Key
		/// <summary>
		/// Loads a single row of via the primary key
		/// </summary>
		/// <param name="ID">Specifies the value of the primary key of the record to load.</param>
		/// <returns>Returns true if the row was found and loaded.</returns>
		public virtual bool LoadByPrimaryKey(Int32 ID)
		{
			// The key is a new @ID parameter from the Parameters factory and the value is the
			// requested ID, which PK_RESULTS receives as its only argument.
			ListDictionary parms = new ListDictionary();
			parms.Add(Parameters.ID, ID);
            return base.LoadFromSql("PK_RESULTS", parms);
		}

		#endregion
			
		#region Properties

		/// <summary>
		/// Each typed property reads or writes the named column of the current row through the base
		/// accessors; the column string must match the one in ColumnNames or the lookup targets a
		/// different column.
		/// </summary>
		public virtual Int32 ID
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
			
		public virtual Int32 PERSONID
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
			
		public virtual Int32 ORDERNUMBER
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
			
		public virtual Int32 PUNCHCODE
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
			
		public virtual Int32 PUNCHTIME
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
			
		public virtual Int32 FIXEDTIME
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
		/// ROWVERSION is the one DateTime column, which matches the TimeStamp type of its parameter
		/// in Parameters.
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
			
		public virtual Int32 COMPETITION_ID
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
			
		#region String Properties

		/// <summary>
		/// The string form maps a null column to an empty string on read, and an empty string to a
		/// null column on write; any other text is converted by SetintAsString and stored through
		/// the typed property. For example, setting s_PUNCHTIME to an empty string nulls PUNCHTIME,
		/// and reading s_PUNCHTIME afterwards gives an empty string again.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull("ID") ? string.Empty : GetintAsString("ID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = SetintAsString("ID", value);
			}
		}
			
		public virtual string s_PERSONID
		{
			get
			{
				return this.IsColumnNull("PERSONID") ? string.Empty : GetintAsString("PERSONID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PERSONID");
				else
					this.PERSONID = SetintAsString("PERSONID", value);
			}
		}
			
		public virtual string s_ORDERNUMBER
		{
			get
			{
				return this.IsColumnNull("ORDERNUMBER") ? string.Empty : GetintAsString("ORDERNUMBER");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ORDERNUMBER");
				else
					this.ORDERNUMBER = SetintAsString("ORDERNUMBER", value);
			}
		}
			
		public virtual string s_PUNCHCODE
		{
			get
			{
				return this.IsColumnNull("PUNCHCODE") ? string.Empty : GetintAsString("PUNCHCODE");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PUNCHCODE");
				else
					this.PUNCHCODE = SetintAsString("PUNCHCODE", value);
			}
		}
			
		public virtual string s_PUNCHTIME
		{
			get
			{
				return this.IsColumnNull("PUNCHTIME") ? string.Empty : GetintAsString("PUNCHTIME");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PUNCHTIME");
				else
					this.PUNCHTIME = SetintAsString("PUNCHTIME", value);
			}
		}
			
		public virtual string s_FIXEDTIME
		{
			get
			{
				return this.IsColumnNull("FIXEDTIME") ? string.Empty : GetintAsString("FIXEDTIME");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("FIXEDTIME");
				else
					this.FIXEDTIME = SetintAsString("FIXEDTIME", value);
			}
		}
			
		/// <summary>
		/// Same null and empty-string rule as the integer columns, but the text is converted
		/// through the DateTime helpers.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull("ROWVERSION") ? string.Empty : GetDateTimeAsString("ROWVERSION");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = SetDateTimeAsString("ROWVERSION", value);
			}
		}
			
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return this.IsColumnNull("COMPETITION_ID") ? string.Empty : GetintAsString("COMPETITION_ID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("COMPETITION_ID");
				else
					this.COMPETITION_ID = SetintAsString("COMPETITION_ID", value);
			}
		}
			
		#endregion
		
		#endregion

		#region Where Clause
		/// <summary>
		/// Holds the entity whose Query collects where parameters, plus one cached parameter per
		/// column so repeated reads of the same property refer to one filter.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
		
			/// <summary>
			/// Created once per clause on first use and reused after that.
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
			/// Unlike the cached properties of WhereClause, every read of a property here creates a
			/// new WhereParameter and adds it to the query. Reading TearOff.PUNCHTIME twice
			/// therefore registers two separate conditions on the same column, for example a lower
			/// and an upper bound.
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
						// The parameter pairs the column name with a fresh @ID FbParameter, so it
						// shares no parameter object with other commands.
						WhereParameter parm = new WhereParameter("ID", Parameters.ID);
						// The nested class can read the private _entity field of its enclosing
						// WhereClause, which is how it reaches the entity's Query.
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter PERSONID
				{
					get
					{
						WhereParameter parm = new WhereParameter("PERSONID", Parameters.PERSONID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter ORDERNUMBER
				{
					get
					{
						WhereParameter parm = new WhereParameter("ORDERNUMBER", Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter PUNCHCODE
				{
					get
					{
						WhereParameter parm = new WhereParameter("PUNCHCODE", Parameters.PUNCHCODE);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter PUNCHTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter("PUNCHTIME", Parameters.PUNCHTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter FIXEDTIME
				{
					get
					{
						WhereParameter parm = new WhereParameter("FIXEDTIME", Parameters.FIXEDTIME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parm = new WhereParameter("ROWVERSION", Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter("COMPETITION_ID", Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
					
				/// <summary>
				/// The back reference that gives every property access to the owning clause's
				/// entity.
				/// </summary>
				private WhereClause _clause;
			}
		#endregion

			/// <summary>
			/// The first read calls TearOff.ID, which registers the parameter; later reads return
			/// the same object and add nothing. So reading Where.ID twice registers one condition,
			/// while reading TearOff.ID twice registers two.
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
			/// Both steps are needed. Clearing only the cache would leave old conditions in the
			/// Query, and flushing only the Query would leave cached parameters that are no longer
			/// registered, so a later read would not register them again.
			/// </summary>
			public void WhereClauseReset()
			{
				this._ID_W = null;
				this._PERSONID_W = null;
				this._ORDERNUMBER_W = null;
				this._PUNCHCODE_W = null;
				this._PUNCHTIME_W = null;
				this._FIXEDTIME_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
			#region Where Parameters
			/// <summary>
			/// One cache slot per column; null means nothing has been registered through the cached
			/// property since the last reset.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _PERSONID_W = null;
			private WhereParameter _ORDERNUMBER_W = null;
			private WhereParameter _PUNCHCODE_W = null;
			private WhereParameter _PUNCHTIME_W = null;
			private WhereParameter _FIXEDTIME_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private WhereParameter _COMPETITION_ID_W = null;
			
			#endregion
			
			/// <summary>
			/// The entity whose Query receives every parameter created through this clause or its
			/// TearOff.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
	
		/// <summary>
		/// Built lazily with this entity as owner; FlushData sets the field back to null so the
		/// next read builds a new clause.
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
		/// Mirrors WhereClause, but it registers AggregateParameter objects through
		/// AddAggregateParameter instead of where conditions.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
		
			/// <summary>
			/// One tear-off per clause, created on first access.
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
			/// Each property read adds a new aggregate parameter for its column, so repeated reads
			/// add repeated aggregates.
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
						// Uses the column name and a fresh @ID parameter, like the matching where
						// tear-off.
						AggregateParameter aggregate = new AggregateParameter("ID", Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter PERSONID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("PERSONID", Parameters.PERSONID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter ORDERNUMBER
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ORDERNUMBER", Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter PUNCHCODE
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("PUNCHCODE", Parameters.PUNCHCODE);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter PUNCHTIME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("PUNCHTIME", Parameters.PUNCHTIME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter FIXEDTIME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("FIXEDTIME", Parameters.FIXEDTIME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ROWVERSION", Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("COMPETITION_ID", Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
					
				private AggregateClause _clause;
			}
		#endregion
		
			/// <summary>
			/// Cached like the where properties: only the first read since the last reset registers
			/// an aggregate for ID. The fields keep the _W suffix even though they hold aggregate
			/// parameters.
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
			/// Clears every cached aggregate and flushes the Query's aggregate list, so both sides
			/// start empty together.
			/// </summary>
			public void AggregateClauseReset()
			{
				this._ID_W = null;
				this._PERSONID_W = null;
				this._ORDERNUMBER_W = null;
				this._PUNCHCODE_W = null;
				this._PUNCHTIME_W = null;
				this._FIXEDTIME_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			#region Aggregate Parameters

			/// <summary>
			/// One cache slot per column; null means no cached aggregate is registered for it.
			/// </summary>
			private AggregateParameter _ID_W = null;
			private AggregateParameter _PERSONID_W = null;
			private AggregateParameter _ORDERNUMBER_W = null;
			private AggregateParameter _PUNCHCODE_W = null;
			private AggregateParameter _PUNCHTIME_W = null;
			private AggregateParameter _FIXEDTIME_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private AggregateParameter _COMPETITION_ID_W = null;
			#endregion
	
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
			
		}
	
		/// <summary>
		/// Created on first read with this entity as owner and discarded by FlushData.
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
		
		#region Insert, Update, & Delete Overrides

   		/// <summary>
   		/// The eight placeholders line up by position with the eight parameters that
   		/// CreateParameters adds, in order. ID is made InputOutput so that a value the procedure
   		/// returns for it can be written back into the row's ID column.
   		/// </summary>
   		protected override IDbCommand GetInsertCommand()
   		{
			SqlCommand cmd = new SqlCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_RESULTS (?,?,?,?,?,?,?,?)";
			this.CreateParameters(cmd);
			SqlParameter p;
			// The lookup uses the name "@ID" taken from a new factory parameter, which matches the
			// name CreateParameters gave the added one.
			p = cmd.Parameters[Parameters.ID.ParameterName];
			p.Direction = ParameterDirection.InputOutput;
			return cmd; 
   		}

   		/// <summary>
   		/// Uses the same eight positional parameters as insert, all left with the default input
   		/// direction.
   		/// </summary>
   		protected override IDbCommand GetUpdateCommand()
   		{
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_RESULTS (?,?,?,?,?,?,?,?)";
            this.CreateParameters(cmd);

            return cmd;
   		}
   
   		/// <summary>
   		/// Takes only the ID, bound to the row's ID column, as the single placeholder of
   		/// PD_RESULTS.
   		/// </summary>
   		protected override IDbCommand GetDeleteCommand()
   		{
			SqlCommand cmd = new SqlCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_RESULTS (?)";
            SqlParameter p;
            p = cmd.Parameters.Add(Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
			return cmd;
   		}
	
		/// <summary>
		/// Adds one parameter per column in the exact order of the ? placeholders, because the
		/// command text binds by position, not by name. Each SourceColumn links a parameter to its
		/// DataRow column, so the base class can fill the values from every changed row; reordering
		/// these blocks would shift the values into the wrong procedure arguments.
		/// </summary>
		private IDbCommand CreateParameters(SqlCommand cmd)
		{

			SqlParameter p;
            p = cmd.Parameters.Add(Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.PERSONID);
            p.SourceColumn = "PERSONID";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.ORDERNUMBER);
            p.SourceColumn = "ORDERNUMBER";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.PUNCHCODE);
            p.SourceColumn = "PUNCHCODE";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.PUNCHTIME);
            p.SourceColumn = "PUNCHTIME";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.FIXEDTIME);
            p.SourceColumn = "FIXEDTIME";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.ROWVERSION);
            p.SourceColumn = "ROWVERSION";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(Parameters.COMPETITION_ID);
            p.SourceColumn = "COMPETITION_ID";
            p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
   		#endregion
		
		#region Parameters

		/// <summary>
		/// Every getter returns a new FbParameter on each read, so the insert, update, delete and
		/// load paths never share one parameter instance; the size is given as 0.
		/// </summary>
		protected class Parameters
		{			
			public static SqlParameter ID
			{
				get
				{
					return new SqlParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter PERSONID
			{
				get
				{
					return new SqlParameter("@PERSONID", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter ORDERNUMBER
			{
				get
				{
					return new SqlParameter("@ORDERNUMBER", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter PUNCHCODE
			{
				get
				{
					return new SqlParameter("@PUNCHCODE", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter PUNCHTIME
			{
				get
				{
					return new SqlParameter("@PUNCHTIME", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter FIXEDTIME
			{
				get
				{
					return new SqlParameter("@FIXEDTIME", FbDbType.Integer, 0);
				}
			}
			
			public static SqlParameter ROWVERSION
			{
				get
				{
					// The only non-integer parameter, typed as a Firebird TimeStamp to carry the
					// DateTime ROWVERSION column.
					return new SqlParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}
			
			public static SqlParameter COMPETITION_ID
			{
				get
				{
					return new SqlParameter("@COMPETITION_ID", FbDbType.Integer, 0);
				}
			}
			
		}
		#endregion
		
		#region ColumnNames
		
		/// <summary>
		/// Database column names. Here they are identical to the property names, so the two lookup
		/// tables below map each name to itself.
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
			/// Builds the shared lookup table on the first call and only reads it afterwards. A
			/// name that is not one of the eight columns returns null, because a Hashtable yields
			/// null for a missing key; for example, "PUNCHCODE" returns "PUNCHCODE".
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _RESULTS.PropertyNames.ID;
					ht[PERSONID] = _RESULTS.PropertyNames.PERSONID;
					ht[ORDERNUMBER] = _RESULTS.PropertyNames.ORDERNUMBER;
					ht[PUNCHCODE] = _RESULTS.PropertyNames.PUNCHCODE;
					ht[PUNCHTIME] = _RESULTS.PropertyNames.PUNCHTIME;
					ht[FIXEDTIME] = _RESULTS.PropertyNames.FIXEDTIME;
					ht[ROWVERSION] = _RESULTS.PropertyNames.ROWVERSION;
					ht[COMPETITION_ID] = _RESULTS.PropertyNames.COMPETITION_ID;

				}
				return (string)ht[columnName];
			}
			
			/// <summary>
			/// Shared by all callers and stays null until the first ToPropertyName call.
			/// </summary>
			static private Hashtable ht = null; 
		}
		#endregion
		
		#region PropertyNames
		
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
			/// The reverse of ColumnNames.ToPropertyName, filled lazily in the same way; an unknown
			/// property name gives null.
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
			
			/// <summary>
			/// A separate static table for the reverse direction, filled on first use.
			/// </summary>
			static private Hashtable ht = null; 
		}		
		#endregion

		#region StringPropertyNames

		/// <summary>
		/// The names of the s_ string properties, so code can refer to the text form of a column by
		/// name.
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
	}
}

/*
 * Maps rows of the Firebird table PERSON_ONLINE_RESULT onto an entity object with one typed
 * property and one string property per column. Rows are loaded through the stored procedures PL_
 * and PK_. Changes are saved through insert, update and delete commands built here; they call the
 * PI_, PU_ and PD_ procedures, and each parameter is bound to a DataRow column so an ADO.NET data
 * adapter can fill it from the row being saved. The Where and Aggregate properties lazily create
 * clause objects whose column properties register parameters on the entity's Query. FlushData
 * discards those cached clause objects. ColumnNames and PropertyNames translate between column and
 * property names through lazily built static hashtables.
 */
#region Using directives

using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;

using MyGeneration.dOOdads;

#endregion

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Declared abstract, so the entity is used through a derived class; every member below relies
	/// on the base entity for the row storage and the Query object.
	/// </summary>
	public abstract class _PERSON_ONLINE_RESULT : FirebirdSqlEntity
	{
		public _PERSON_ONLINE_RESULT()
		{
			// The table name serves as both the query source and the mapping name; the dialect
			// value 3 is passed to the Firebird base entity as it stands.
			this.QuerySource = "PERSON_ONLINE_RESULT";
			this.MappingName = "PERSON_ONLINE_RESULT";
			this.Dialect = 3;
		}

		/// <summary>
		/// Only delegates to the base AddNew, so a derived class can override it and still reach
		/// the base behaviour.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		public override void FlushData()
		{
			// The cached clause objects are dropped before the base flush. The next Where or
			// Aggregate access then builds new ones, and no parameter object cached from an
			// earlier query is handed out again.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
		/// <summary>
		/// Calls the stored procedure PL_PERSON_ONLINE_RESULT with no parameters and returns the
		/// base loader's bool result.
		/// </summary>
		public bool  LoadAll() 
		{	
			ListDictionary parameters = null;
			
			return base.LoadFromSql("PL_PERSON_ONLINE_RESULT", parameters);
		}
		
		public virtual bool LoadByPrimaryKey(int ID)
		{  
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_PERSON_ONLINE_RESULT.Parameters.ID,ID);

			return base.LoadFromSql("PK_PERSON_ONLINE_RESULT", parameters);
 		}
		
		#region Properties
		/// <summary>
		/// The typed properties read and write the column by its name string through the base
		/// Getint and Setint. To tell whether a column is null, use IsColumnNull or the s_
		/// property, which returns an empty string for null.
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
		
		public virtual int CONTROLPOINTID
		{
			get
			{
				return base.Getint("CONTROLPOINTID");
			}
			
			set
			{
				base.Setint("CONTROLPOINTID", value);
			}
		}
		
		public virtual int RESULT
		{
			get
			{
				return base.Getint("RESULT");
			}
			
			set
			{
				base.Setint("RESULT", value);
			}
		}
		
		/// <summary>
		/// The only DateTime column; it uses the base DateTime accessors instead of the int ones.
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
		#endregion

		#region String Properties

		/// <summary>
		/// Getter: returns an empty string when the column is null, otherwise the base
		/// int-to-string conversion. Setter: an empty string sets the column to null. Any other
		/// value goes through SetintAsString, and its int result is stored through ID. A null
		/// string is not equal to string.Empty, so it takes the conversion branch too. Example:
		/// s_ID = "" makes ID null, and s_ID = "42" goes through the conversion.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ID) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.ID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ID);
				else
					this.ID = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.ID, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule as s_ID, applied to ORDERNUMBER.
		/// </summary>
		public virtual string s_ORDERNUMBER
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ORDERNUMBER) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.ORDERNUMBER);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ORDERNUMBER);
				else
					this.ORDERNUMBER = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.ORDERNUMBER, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule, applied to PERSONID.
		/// </summary>
		public virtual string s_PERSONID
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.PERSONID) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.PERSONID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.PERSONID);
				else
					this.PERSONID = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.PERSONID, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule, applied to CONTROLPOINTID.
		/// </summary>
		public virtual string s_CONTROLPOINTID
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.CONTROLPOINTID) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.CONTROLPOINTID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.CONTROLPOINTID);
				else
					this.CONTROLPOINTID = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.CONTROLPOINTID, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule, applied to RESULT.
		/// </summary>
		public virtual string s_RESULT
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.RESULT) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.RESULT);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.RESULT);
				else
					this.RESULT = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.RESULT, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule, but the conversion runs through the base DateTime
		/// string helpers, so the text format is whatever those helpers accept and produce.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(_PERSON_ONLINE_RESULT.ColumnNames.ROWVERSION);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(_PERSON_ONLINE_RESULT.ColumnNames.ROWVERSION, value);
			}
		}
		
		/// <summary>
		/// Same empty-string-means-null rule, applied to COMPETITION_ID.
		/// </summary>
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return this.IsColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.COMPETITION_ID) ? string.Empty : base.GetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.COMPETITION_ID);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_PERSON_ONLINE_RESULT.ColumnNames.COMPETITION_ID);
				else
					this.COMPETITION_ID = base.SetintAsString(_PERSON_ONLINE_RESULT.ColumnNames.COMPETITION_ID, value);
			}
		}
		#endregion	
		
		#region Where Clause
		/// <summary>
		/// Created on first access and reused until FlushData sets the field back to null.
		/// Conditions added through it build up on this entity's Query.
		/// </summary>
		public _PERSON_ONLINE_RESULT.WhereClause Where
		{
			get
			{
				if(this._whereClause == null)
				{
					this._whereClause = new _PERSON_ONLINE_RESULT.WhereClause(this);
				}
				
				return this._whereClause;
			}
		}

		private _PERSON_ONLINE_RESULT.WhereClause _whereClause = null;
		#endregion
		
		#region Aggregate Clause
		/// <summary>
		/// Lazily created like Where, and also cleared by FlushData. Its column properties register
		/// aggregate parameters on the Query.
		/// </summary>
		public _PERSON_ONLINE_RESULT.AggregateClause Aggregate
		{
			get
			{	
				if(this._aggregateClause == null)
				{
					this._aggregateClause = new _PERSON_ONLINE_RESULT.AggregateClause(this);
				}
				
				return this._aggregateClause;
			}
		}

		private _PERSON_ONLINE_RESULT.AggregateClause _aggregateClause = null;
		#endregion	

		#region ICommand functions
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The seven positional placeholders are matched by order to the seven parameters that
			// CreateParameters adds: ID, ORDERNUMBER, PERSONID, CONTROLPOINTID, RESULT,
			// ROWVERSION, COMPETITION_ID. Reordering either side would misbind values.
			cmd.CommandText = "EXECUTE PROCEDURE PI_PERSON_ONLINE_RESULT (?,?,?,?,?,?,?)";
			CreateParameters(cmd);

			// Looked up by its name "@ID", the same name that Parameters.ID gives the parameter
			// added in CreateParameters.
			FbParameter p =
				cmd.Parameters[_PERSON_ONLINE_RESULT.Parameters.ID.ParameterName];

			// With an input-output ID, the value the insert procedure returns for ID can be copied
			// back into the row's ID column through the parameter's SourceColumn.
			p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
		
		/// <summary>
		/// Same seven positional parameters as the insert command, but ID stays input-only, so the
		/// row's current ID is simply sent to PU_PERSON_ONLINE_RESULT.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_PERSON_ONLINE_RESULT (?,?,?,?,?,?,?)";
			CreateParameters(cmd);

			return cmd;		
		}
		
		/// <summary>
		/// The delete procedure takes one placeholder, so only the key parameter is added here, not
		/// the full set from CreateParameters.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_PERSON_ONLINE_RESULT (?)";

			// Primary Key
			FbParameter p;
			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			// The Current version sends the row's present ID value, not its originally loaded
			// value.
			p.SourceVersion = DataRowVersion.Current;

			return cmd;		
			
		}
		
		/// <summary>
		/// Adds one parameter per column in the order the procedure placeholders expect. Each
		/// Parameters getter returns a new FbParameter, so no parameter object is shared between
		/// commands. SourceColumn and SourceVersion.Current tell the adapter to take each value
		/// from the current version of the row being saved. The command is returned, but callers
		/// here ignore that value.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.ORDERNUMBER);
			p.SourceColumn = ColumnNames.ORDERNUMBER;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.PERSONID);
			p.SourceColumn = ColumnNames.PERSONID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.CONTROLPOINTID);
			p.SourceColumn = ColumnNames.CONTROLPOINTID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.RESULT);
			p.SourceColumn = ColumnNames.RESULT;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_PERSON_ONLINE_RESULT.Parameters.COMPETITION_ID);
			p.SourceColumn = ColumnNames.COMPETITION_ID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
		#endregion
		#region Parameters
		/// <summary>
		/// Every getter builds a new FbParameter named "@" plus the column name, with size 0. The
		/// objects are never cached, so changing one does not affect the next caller.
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
			
			public static FbParameter ORDERNUMBER
			{
				get
				{
					return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PERSONID
			{
				get
				{
					return new FbParameter("@PERSONID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter CONTROLPOINTID
			{
				get
				{
					return new FbParameter("@CONTROLPOINTID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter RESULT
			{
				get
				{
					return new FbParameter("@RESULT", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
					// ROWVERSION is typed as a Firebird timestamp; every other column is an
					// integer.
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
		
		#region WhereClause
		/// <summary>
		/// Holds the owning entity so its column properties can add conditions to that entity's
		/// Query. Each column's first WhereParameter is cached so repeated reads do not register it
		/// again.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created once per clause and then reused; its properties are the uncached way to add
			/// conditions.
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
			/// Each property read creates a new WhereParameter and adds it to the entity's Query.
			/// Reading TearOff.RESULT twice therefore adds two separate RESULT conditions, while
			/// Where.RESULT adds only one.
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
						// The first argument is the column name, and the FbParameter supplies the
						// parameter name and database type for the condition.
						WhereParameter where = new WhereParameter("ID", _PERSON_ONLINE_RESULT.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter ORDERNUMBER
				{
					get
					{
						WhereParameter where = new WhereParameter("ORDERNUMBER", _PERSON_ONLINE_RESULT.Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter PERSONID
				{
					get
					{
						WhereParameter where = new WhereParameter("PERSONID", _PERSON_ONLINE_RESULT.Parameters.PERSONID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter CONTROLPOINTID
				{
					get
					{
						WhereParameter where = new WhereParameter("CONTROLPOINTID", _PERSON_ONLINE_RESULT.Parameters.CONTROLPOINTID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter RESULT
				{
					get
					{
						WhereParameter where = new WhereParameter("RESULT", _PERSON_ONLINE_RESULT.Parameters.RESULT);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter where = new WhereParameter("ROWVERSION", _PERSON_ONLINE_RESULT.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}

				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter where = new WhereParameter("COMPETITION_ID", _PERSON_ONLINE_RESULT.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				private _PERSON_ONLINE_RESULT.WhereClause _clause;
			}
			#endregion		
		
			/// <summary>
			/// On first access this reads TearOff.ID, which both creates the parameter and
			/// registers it with the Query. Later reads return the same object without adding
			/// anything, so settings made on it accumulate on a single condition.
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

			public WhereParameter CONTROLPOINTID
			{
				get
				{
					if(_CONTROLPOINTID_W == null)
					{
						_CONTROLPOINTID_W = TearOff.CONTROLPOINTID;
					}

					return _CONTROLPOINTID_W;
				}
			}

			public WhereParameter RESULT
			{
				get
				{
					if(_RESULT_W == null)
					{
						_RESULT_W = TearOff.RESULT;
					}

					return _RESULT_W;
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
			/// Clears both the cached parameters and the Query's where list. Clearing only the
			/// cache would leave old conditions in the query. Flushing only the query would leave
			/// cached objects that later reads return without registering them again.
			/// </summary>
			public void WhereClauseReset()
			{
				this._ID_W = null;
				this._ORDERNUMBER_W = null;
				this._PERSONID_W = null;
				this._CONTROLPOINTID_W = null;
				this._RESULT_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
			#region Where Variables
			
			private WhereParameter _ID_W = null;
			private WhereParameter _ORDERNUMBER_W = null;
			private WhereParameter _PERSONID_W = null;
			private WhereParameter _CONTROLPOINTID_W = null;
			private WhereParameter _RESULT_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private WhereParameter _COMPETITION_ID_W = null;
			/// <summary>
			/// Stored as the base entity type; only its Query is used here.
			/// </summary>
			private BusinessEntity _entity = null;
			private TearOffWhereParameter _tearOff = null;
			
			#endregion
		}
		#endregion
		
		#region AggregateClause
		/// <summary>
		/// Mirrors WhereClause, but creates AggregateParameter objects and registers them with
		/// AddAggregateParameter on the entity's Query.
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
			/// Like the where tear-off, each property read adds a new aggregate entry to the Query,
			/// so repeated reads add duplicates.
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
						// The column name and the matching FbParameter define which column this
						// aggregate applies to.
						AggregateParameter aggregate = new AggregateParameter("ID", _PERSON_ONLINE_RESULT.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter ORDERNUMBER
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ORDERNUMBER", _PERSON_ONLINE_RESULT.Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter PERSONID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("PERSONID", _PERSON_ONLINE_RESULT.Parameters.PERSONID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter CONTROLPOINTID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("CONTROLPOINTID", _PERSON_ONLINE_RESULT.Parameters.CONTROLPOINTID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter RESULT
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("RESULT", _PERSON_ONLINE_RESULT.Parameters.RESULT);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ROWVERSION", _PERSON_ONLINE_RESULT.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("COMPETITION_ID", _PERSON_ONLINE_RESULT.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				
				private _PERSON_ONLINE_RESULT.AggregateClause _clause;
			}
			#endregion		
		
			/// <summary>
			/// Caches the first aggregate parameter for ID, so later reads return that same
			/// registered object instead of adding a new one.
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

			public AggregateParameter CONTROLPOINTID
			{
				get
				{
					if(_CONTROLPOINTID_W == null)
					{
						_CONTROLPOINTID_W = TearOff.CONTROLPOINTID;
					}

					return _CONTROLPOINTID_W;
				}
			}

			public AggregateParameter RESULT
			{
				get
				{
					if(_RESULT_W == null)
					{
						_RESULT_W = TearOff.RESULT;
					}

					return _RESULT_W;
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
			/// Resets the cache and the Query's aggregate list together, for the same reason as
			/// WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				this._ID_W = null;
				this._ORDERNUMBER_W = null;
				this._PERSONID_W = null;
				this._CONTROLPOINTID_W = null;
				this._RESULT_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			#region Aggregate Variables
			
			/// <summary>
			/// The cache fields carry a _W suffix like the where fields, but they hold aggregate
			/// parameters.
			/// </summary>
			private AggregateParameter _ID_W = null;
			private AggregateParameter _ORDERNUMBER_W = null;
			private AggregateParameter _PERSONID_W = null;
			private AggregateParameter _CONTROLPOINTID_W = null;
			private AggregateParameter _RESULT_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private AggregateParameter _COMPETITION_ID_W = null;
			private BusinessEntity _entity = null;
			private TearOffAggregateParameter _tearOff = null;
			
			#endregion
		}
		#endregion

		#region ColumnNames
		/// <summary>
		/// The constants are the database column names, used by the s_ properties and the command
		/// parameter bindings.
		/// </summary>
		public class ColumnNames
		{ 
			public const string ID = "ID";
			public const string ORDERNUMBER = "ORDERNUMBER";
			public const string PERSONID = "PERSONID";
			public const string CONTROLPOINTID = "CONTROLPOINTID";
			public const string RESULT = "RESULT";
			public const string ROWVERSION = "ROWVERSION";
			public const string COMPETITION_ID = "COMPETITION_ID";
			
			/// <summary>
			/// Builds the shared static table on the first call and reuses it afterwards. A name
			/// that is not in the table makes the Hashtable indexer return null, so the method
			/// returns null rather than throwing. Example: ToPropertyName("RESULT") returns
			/// "RESULT", and an unknown name returns null.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _PERSON_ONLINE_RESULT.PropertyNames.ID;
					ht[ORDERNUMBER] = _PERSON_ONLINE_RESULT.PropertyNames.ORDERNUMBER;
					ht[PERSONID] = _PERSON_ONLINE_RESULT.PropertyNames.PERSONID;
					ht[CONTROLPOINTID] = _PERSON_ONLINE_RESULT.PropertyNames.CONTROLPOINTID;
					ht[RESULT] = _PERSON_ONLINE_RESULT.PropertyNames.RESULT;
					ht[ROWVERSION] = _PERSON_ONLINE_RESULT.PropertyNames.ROWVERSION;
					ht[COMPETITION_ID] = _PERSON_ONLINE_RESULT.PropertyNames.COMPETITION_ID;

				}

				return (string)ht[columnName];
			}

			/// <summary>
			/// Shared by all instances and built only once, on first use.
			/// </summary>
			private static Hashtable ht = null; 
		}
		#endregion

		#region PropertyNames
		/// <summary>
		/// The constants are the typed property names; for this table they are spelled the same as
		/// the column names.
		/// </summary>
		public class PropertyNames
		{ 
			public const string ID = "ID";
			public const string ORDERNUMBER = "ORDERNUMBER";
			public const string PERSONID = "PERSONID";
			public const string CONTROLPOINTID = "CONTROLPOINTID";
			public const string RESULT = "RESULT";
			public const string ROWVERSION = "ROWVERSION";
			public const string COMPETITION_ID = "COMPETITION_ID";
			
			/// <summary>
			/// The reverse of ColumnNames.ToPropertyName, built lazily the same way. An unknown
			/// property name returns null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _PERSON_ONLINE_RESULT.ColumnNames.ID;
					ht[ORDERNUMBER] = _PERSON_ONLINE_RESULT.ColumnNames.ORDERNUMBER;
					ht[PERSONID] = _PERSON_ONLINE_RESULT.ColumnNames.PERSONID;
					ht[CONTROLPOINTID] = _PERSON_ONLINE_RESULT.ColumnNames.CONTROLPOINTID;
					ht[RESULT] = _PERSON_ONLINE_RESULT.ColumnNames.RESULT;
					ht[ROWVERSION] = _PERSON_ONLINE_RESULT.ColumnNames.ROWVERSION;
					ht[COMPETITION_ID] = _PERSON_ONLINE_RESULT.ColumnNames.COMPETITION_ID;

				}

				return (string)ht[propertyName];
			}

			private static Hashtable ht = null; 
		}
		#endregion	
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the string-typed s_ properties, keyed by the plain property name; for example,
		/// ID maps to "s_ID".
		/// </summary>
		public class StringPropertyNames
		{ 
			public const string ID = "s_ID";
			public const string ORDERNUMBER = "s_ORDERNUMBER";
			public const string PERSONID = "s_PERSONID";
			public const string CONTROLPOINTID = "s_CONTROLPOINTID";
			public const string RESULT = "s_RESULT";
			public const string ROWVERSION = "s_ROWVERSION";
			public const string COMPETITION_ID = "s_COMPETITION_ID";
		}
		#endregion		
	}
}

/*
 * Maps the WAKEUPSETTING table of a Firebird database onto a dOOdads business entity, with typed
 * and string-typed accessors for its four columns. Reads go through LoadFromSql with the PL_ and
 * PK_ stored procedures. Inserts, updates and deletes are handed to the base class as
 * stored-procedure commands whose parameters come from the Parameters factories. The Where and
 * Aggregate properties lazily build clause objects whose column properties register parameters on
 * the entity's Query, and FlushData drops both cached clauses. ColumnNames and PropertyNames
 * translate between the two naming sets through lazily filled hashtables.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

using FirebirdSql.Data.FirebirdClient;

using MyGeneration.dOOdads;

#endregion

namespace ObriRio.DataAccessLayer
{

	/// <summary>
	/// Abstract, so it is only used through a derived class that can add to or override the virtual
	/// loaders and properties below.
	/// </summary>
	public abstract class _WAKEUPSETTING : FirebirdSqlEntity
	{
	
		public _WAKEUPSETTING()
		{
			// The same table name serves both as the source queried for reads and as the name the
			// loaded data is mapped under.
			this.QuerySource = "WAKEUPSETTING";
			this.MappingName = "WAKEUPSETTING";
			
			// Sets Firebird SQL dialect 3 on the base entity for the commands it runs.
			base.Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		public override void FlushData()
		{
			// The cached clause objects are cleared before the base flush, so the next read of
			// Where or Aggregate builds new ones instead of handing back parameters cached against
			// the flushed query.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
		
		public bool LoadAll()
		{
			
			// PL_WAKEUPSETTING is called without inputs; the result of the base load is returned
			// unchanged.
			ListDictionary parameters = null;

			return base.LoadFromSql("PL_WAKEUPSETTING", parameters);
		}
		
		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key value is bound to a fresh "@ID" parameter from the Parameters factory, the
			// only input PK_WAKEUPSETTING receives.
			parameters.Add(_WAKEUPSETTING.Parameters.ID, ID);

			return base.LoadFromSql("PK_WAKEUPSETTING", parameters);
		}
		
		#region Properties
	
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
	
        public virtual System.String SERVERIP
        {
            get
            {
                return base.Getstring("SERVERIP");
            }

            set
            {
                base.Setstring("SERVERIP", value);
            }
        }
	
        public virtual System.String SERVERPORT
        {
            get
            {
                return base.Getstring("SERVERPORT");
            }

            set
            {
                base.Setstring("SERVERPORT", value);
            }
        }

        public virtual int TRANSACTION_LOG_ON
        {
            get
            {
                return base.Getint("TRANSACTION_LOG_ON");
            }

            set
            {
                base.Setint("TRANSACTION_LOG_ON", value);
            }
        }

        #endregion

		#region String Properties
		
		/// <summary>
		/// String view of ID where a database null and an empty string stand for each other: a null
		/// column reads as "", and assigning "" sets the column to null instead of converting it.
		/// Any other text, such as "42", is converted by SetintAsString and stored through the ID
		/// setter.
		/// </summary>
		public virtual System.String s_ID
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
		/// Same empty-string and null mapping as s_ID, for the SERVERIP column.
		/// </summary>
		public virtual System.String s_SERVERIP
		{
			get
			{
				return this.IsColumnNull("SERVERIP") ? string.Empty : base.GetstringAsString("SERVERIP");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("SERVERIP");
				else
					this.SERVERIP = base.SetstringAsString("SERVERIP", value);
			}
		}
		
		public virtual System.String s_SERVERPORT
		{
			get
			{
				return this.IsColumnNull("SERVERPORT") ? string.Empty : base.GetstringAsString("SERVERPORT");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("SERVERPORT");
				else
					this.SERVERPORT = base.SetstringAsString("SERVERPORT", value);
			}
		}
		
		/// <summary>
		/// Same empty-string and null mapping as s_ID, applied to the integer TRANSACTION_LOG_ON
		/// column.
		/// </summary>
		public virtual System.String s_TRANSACTION_LOG_ON
		{
			get
			{
				return this.IsColumnNull("TRANSACTION_LOG_ON") ? string.Empty : base.GetintAsString("TRANSACTION_LOG_ON");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("TRANSACTION_LOG_ON");
				else
					this.TRANSACTION_LOG_ON = base.SetintAsString("TRANSACTION_LOG_ON", value);
			}
		}
		

		#endregion
		
		#region Where Clause
		/// <summary>
		/// Holds at most one cached WhereParameter per column, so repeated reads of a column
		/// property return the same condition object.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created once per clause and reused; the clause's own column properties use it to
			/// build their cached parameters.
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

			#region TearOff's
			/// <summary>
			/// Each property read here builds and registers a new WhereParameter. Reading ID twice
			/// therefore adds two conditions on ID, which the cached properties on WhereClause do
			/// not do.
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
						WhereParameter where = new WhereParameter("ID", _WAKEUPSETTING.Parameters.ID);
						// Reading the property is enough to add the condition to the entity's
						// query; no separate add call is needed.
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}		
		
				public WhereParameter SERVERIP
				{
					get
					{
						WhereParameter where = new WhereParameter("SERVERIP", _WAKEUPSETTING.Parameters.SERVERIP);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}		
		
				public WhereParameter SERVERPORT
				{
					get
					{
						WhereParameter where = new WhereParameter("SERVERPORT", _WAKEUPSETTING.Parameters.SERVERPORT);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}		
		
				public WhereParameter TRANSACTION_LOG_ON
				{
					get
					{
						WhereParameter where = new WhereParameter("TRANSACTION_LOG_ON", _WAKEUPSETTING.Parameters.TRANSACTION_LOG_ON);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}		
		
				private WhereClause _clause;
			}
			#endregion		

			/// <summary>
			/// The first read registers a condition through TearOff and caches it. Later reads
			/// return that same object without adding another condition.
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
			
			public WhereParameter SERVERIP
			{
				get
				{
					if(_SERVERIP_W == null)
					{
						_SERVERIP_W = TearOff.SERVERIP;
					}
					
					return _SERVERIP_W;
				}
			}
			
			public WhereParameter SERVERPORT
			{
				get
				{
					if(_SERVERPORT_W == null)
					{
						_SERVERPORT_W = TearOff.SERVERPORT;
					}
					
					return _SERVERPORT_W;
				}
			}
			
			public WhereParameter TRANSACTION_LOG_ON
			{
				get
				{
					if(_TRANSACTION_LOG_ON_W == null)
					{
						_TRANSACTION_LOG_ON_W = TearOff.TRANSACTION_LOG_ON;
					}
					
					return _TRANSACTION_LOG_ON_W;
				}
			}
	
			/// <summary>
			/// Both steps are needed: clearing only the query would leave cached parameters that
			/// are no longer registered, and the next read of a column property would return them
			/// without adding them back.
			/// </summary>
			public void WhereClauseReset()
			{
				
				_ID_W = null;
				_SERVERIP_W = null;
				_SERVERPORT_W = null;
				_TRANSACTION_LOG_ON_W = null;		
	
				this._entity.Query.FlushWhereParameters();
			}
			
			private WhereParameter _ID_W = null;
			private WhereParameter _SERVERIP_W = null;
			private WhereParameter _SERVERPORT_W = null;
			private WhereParameter _TRANSACTION_LOG_ON_W = null;
	
			private BusinessEntity _entity = null;
			private TearOffWhereParameter _tearOff = null;
		}
		
		/// <summary>
		/// Created on first read and kept in _whereClause until FlushData sets it back to null.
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
		/// Mirrors WhereClause for aggregate parameters: cached column properties, a TearOff that
		/// registers a new parameter on every read, and a reset.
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
						AggregateParameter aggregate = new AggregateParameter("ID", _WAKEUPSETTING.Parameters.ID);
						// As with the where tear-off, reading the property adds the aggregate to
						// the entity's query.
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter SERVERIP
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("SERVERIP", _WAKEUPSETTING.Parameters.SERVERIP);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter SERVERPORT
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("SERVERPORT", _WAKEUPSETTING.Parameters.SERVERPORT);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter TRANSACTION_LOG_ON
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("TRANSACTION_LOG_ON", _WAKEUPSETTING.Parameters.TRANSACTION_LOG_ON);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				private AggregateClause _clause;
			}
			#endregion		
			
			/// <summary>
			/// The fields reuse the _W suffix of the where clause but hold AggregateParameter
			/// objects.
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
			
			public AggregateParameter SERVERIP
			{
				get
				{
					if(_SERVERIP_W == null)
					{
						_SERVERIP_W = TearOff.SERVERIP;
					}
					
					return _SERVERIP_W;
				}
			}
			
			public AggregateParameter SERVERPORT
			{
				get
				{
					if(_SERVERPORT_W == null)
					{
						_SERVERPORT_W = TearOff.SERVERPORT;
					}
					
					return _SERVERPORT_W;
				}
			}
			
			public AggregateParameter TRANSACTION_LOG_ON
			{
				get
				{
					if(_TRANSACTION_LOG_ON_W == null)
					{
						_TRANSACTION_LOG_ON_W = TearOff.TRANSACTION_LOG_ON;
					}
					
					return _TRANSACTION_LOG_ON_W;
				}
			}
		
			/// <summary>
			/// Clears the cached aggregate parameters and then the query's aggregate list, for the
			/// same reason as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
			
					_ID_W = null;
					_SERVERIP_W = null;
					_SERVERPORT_W = null;
					_TRANSACTION_LOG_ON_W = null;
				
				this._entity.Query.FlushAggregateParameters();
			}
			
			private AggregateParameter _ID_W = null;		
			private AggregateParameter _SERVERIP_W = null;		
			private AggregateParameter _SERVERPORT_W = null;		
			private AggregateParameter _TRANSACTION_LOG_ON_W = null;		
			
			private BusinessEntity _entity = null;
			private TearOffAggregateParameter _tearOff = null;
		}
		
		/// <summary>
		/// Lazily created and cached in _aggregateClause until FlushData clears it.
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
			// The four positional markers line up with the four parameters CreateParameters adds,
			// in the order ID, SERVERIP, SERVERPORT, TRANSACTION_LOG_ON, so that order must stay
			// in step with the procedure's signature.
			cmd.CommandText = "EXECUTE PROCEDURE PI_WAKEUPSETTING (?,?,?,?)";
			this.CreateParameters(cmd);
			
			FbParameter p;
  			// Found by the "@ID" name that the Parameters.ID factory gives it.
  			p = cmd.Parameters[_WAKEUPSETTING.Parameters.ID.ParameterName];
			// ID is input and output on insert, so a value the procedure returns for ID is read
			// back through this parameter.
			p.Direction = ParameterDirection.InputOutput;
			
			return cmd;
		}
	
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_WAKEUPSETTING (?,?,?,?)";
			// Update sends all four columns; ID keeps the default direction and is not read back
			// here.
			this.CreateParameters(cmd);
			return cmd;
		}
		
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Delete needs only the key, so it binds just the ID parameter and not the full set
			// from CreateParameters.
			cmd.CommandText = "EXECUTE PROCEDURE PD_WAKEUPSETTING (?)";
			FbParameter param;
			
			param = cmd.Parameters.Add(_WAKEUPSETTING.Parameters.ID);
  			param.SourceColumn = ColumnNames.ID;
  			param.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		
		/// <summary>
		/// Binds each parameter to its DataRow column through SourceColumn and the Current row
		/// version, so every column is filled from the row being written.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter param;
			
			
			param = cmd.Parameters.Add(_WAKEUPSETTING.Parameters.ID);
  			param.SourceColumn = ColumnNames.ID;
  			param.SourceVersion = DataRowVersion.Current;
			
			param = cmd.Parameters.Add(_WAKEUPSETTING.Parameters.SERVERIP);
  			param.SourceColumn = ColumnNames.SERVERIP;
  			param.SourceVersion = DataRowVersion.Current;
			
			param = cmd.Parameters.Add(_WAKEUPSETTING.Parameters.SERVERPORT);
  			param.SourceColumn = ColumnNames.SERVERPORT;
  			param.SourceVersion = DataRowVersion.Current;
			
			param = cmd.Parameters.Add(_WAKEUPSETTING.Parameters.TRANSACTION_LOG_ON);
  			param.SourceColumn = ColumnNames.TRANSACTION_LOG_ON;
  			param.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
	
		#region Parameters

		/// <summary>
		/// Each getter returns a new FbParameter, so every command gets its own parameter objects.
		/// The sizes, 20 for SERVERIP and 10 for SERVERPORT, set the declared VarChar length.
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
			
			public static FbParameter SERVERIP
			{
				get
				{
					return new FbParameter("@SERVERIP", FbDbType.VarChar, 20);
				}
			}
			
			public static FbParameter SERVERPORT
			{
				get
				{
					return new FbParameter("@SERVERPORT", FbDbType.VarChar, 10);
				}
			}
			
			public static FbParameter TRANSACTION_LOG_ON
			{
				get
				{
					return new FbParameter("@TRANSACTION_LOG_ON", FbDbType.Integer, 0);
				}
			}
			
		}
		#endregion
		
		#region ColumnNames
		
		/// <summary>
		/// Database column names. Here they match the property names one for one.
		/// </summary>
		public class ColumnNames
		{ 
            public const string ID = "ID";
            public const string SERVERIP = "SERVERIP";
            public const string SERVERPORT = "SERVERPORT";
            public const string TRANSACTION_LOG_ON = "TRANSACTION_LOG_ON";

			/// <summary>
			/// The map is filled on the first call. A name not in it makes the Hashtable indexer
			/// return null, so the method returns null rather than throwing.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
				    ht[ID] = _WAKEUPSETTING.PropertyNames.ID;					
				    ht[SERVERIP] = _WAKEUPSETTING.PropertyNames.SERVERIP;					
				    ht[SERVERPORT] = _WAKEUPSETTING.PropertyNames.SERVERPORT;					
				    ht[TRANSACTION_LOG_ON] = _WAKEUPSETTING.PropertyNames.TRANSACTION_LOG_ON;
				}
				return (string)ht[columnName];
			}
			
			static private Hashtable ht = null;			 
		}
		#endregion	
		
		#region PropertyNames
		
		public class PropertyNames
		{ 
            public const string ID = "ID";
            public const string SERVERIP = "SERVERIP";
            public const string SERVERPORT = "SERVERPORT";
            public const string TRANSACTION_LOG_ON = "TRANSACTION_LOG_ON";
			
			/// <summary>
			/// Reverse lookup of ToPropertyName. It is filled the same lazy way and also returns
			/// null for an unknown name.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
				    ht[ID] = _WAKEUPSETTING.ColumnNames.ID;					
				    ht[SERVERIP] = _WAKEUPSETTING.ColumnNames.SERVERIP;					
				    ht[SERVERPORT] = _WAKEUPSETTING.ColumnNames.SERVERPORT;					
				    ht[TRANSACTION_LOG_ON] = _WAKEUPSETTING.ColumnNames.TRANSACTION_LOG_ON;
				}
				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null;			 
		}
		#endregion		
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ string properties, for code that refers to them by name.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ID = "s_ID";
            public const string SERVERIP = "s_SERVERIP";
            public const string SERVERPORT = "s_SERVERPORT";
            public const string TRANSACTION_LOG_ON = "s_TRANSACTION_LOG_ON";
		}
		#endregion		
	}
}

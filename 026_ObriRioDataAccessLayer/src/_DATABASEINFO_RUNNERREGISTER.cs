/*
 * Reads and writes DATABASEINFO rows, each an integer ID and REVISION, on top of the dOOdads
 * FirebirdSqlEntity base. Rows are loaded with LoadAll or LoadByPrimaryKey. The base class calls
 * the insert, update and delete command builders when changes are saved. Where and Aggregate hand
 * out clause objects that add WhereParameter or AggregateParameter instances to the entity's
 * Query. FlushData drops those clause objects so that the next batch of data starts with fresh
 * ones.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Data.Common;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	public abstract class _DATABASEINFO_RUNNERREGISTER : FirebirdSqlEntity
	{
		public _DATABASEINFO_RUNNERREGISTER()
		{
			// QuerySource and MappingName both name the DATABASEINFO table, and the base is told
			// to use Firebird SQL dialect 3.
			this.QuerySource = "DATABASEINFO";
			this.MappingName = "DATABASEINFO";
			base.Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}

		public override void FlushData()
		{
			// With the cached clause objects gone, the next Where or Aggregate read builds new
			// ones, so parameter objects cached for earlier data are not handed back.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		public bool LoadAll()
		{
			// A null dictionary means PL_DATABASEINFO is called without arguments.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_DATABASEINFO", parameters);
		}		

		public virtual bool LoadByPrimaryKey(int ID)
		{
			// The key goes in as a fresh @ID integer parameter taken from Parameters.ID, paired
			// with the given value.
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID, ID);

			return base.LoadFromSql("PK_DATABASEINFO", parameters);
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
		
		#endregion
		
		#region String Properties

		public virtual string s_ID
		{
			get
			{
				// A null column reads as an empty string, so a missing ID can be told apart from
				// 0.
				return this.IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			
			set
			{
				// An empty string marks the column null; any other text is parsed by
				// SetintAsString and assigned through ID, so "42" sets ID to 42.
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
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
		

		#endregion
		
		#region Where Clause
		/// <summary>
		/// Each filter property here adds one parameter per column on first read and returns that
		/// same object afterwards, whereas each read of a TearOff property adds another new
		/// parameter, so one column can be tested more than once.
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
						WhereParameter where = new WhereParameter("ID", _DATABASEINFO_RUNNERREGISTER.Parameters.ID );
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
	
				public WhereParameter REVISION
				{
					get
					{
						WhereParameter where = new WhereParameter("REVISION", _DATABASEINFO_RUNNERREGISTER.Parameters.REVISION );
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion		
		
			#region protected members
			
			protected TearOffWhereParameter _tearOff;

			#endregion
		
			public WhereParameter ID
			{
				get
				{
					// The parameter is created and added to the query only on the first read, so
					// later reads do not add a second filter on ID.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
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
			
	
			/// <summary>
			/// Both steps are needed: clearing only the fields would leave old parameters in the
			/// query, and flushing only the query would leave cached objects that the properties
			/// return without adding them back.
			/// </summary>
			public void WhereClauseReset()
			{
				
				this._ID_W = null;

				this._REVISION_W = null;

				this._entity.Query.FlushWhereParameters();
			}
			private WhereParameter _ID_W;
			private WhereParameter _REVISION_W;
			
			private BusinessEntity _entity;
		}
		#endregion

		
		#region Aggregate Clause
		/// <summary>
		/// Mirrors WhereClause, with AggregateParameter objects cached one per column and new ones
		/// added on each TearOff read.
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
						AggregateParameter aggregate = new AggregateParameter("ID", _DATABASEINFO_RUNNERREGISTER.Parameters.ID );
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
	
				public AggregateParameter REVISION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("REVISION", _DATABASEINFO_RUNNERREGISTER.Parameters.REVISION );
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				
				private AggregateClause _clause;
			}
			#endregion		
		
			#region protected members
			
			protected TearOffAggregateParameter _tearOff;

			#endregion
		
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
			
	
			/// <summary>
			/// Cached fields and the query's aggregate parameters are cleared together, for the
			/// same reason as in WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				
				this._ID_W = null;

				this._REVISION_W = null;

				this._entity.Query.FlushAggregateParameters();
			}
			private AggregateParameter _ID_W;
			private AggregateParameter _REVISION_W;
			
			private BusinessEntity _entity;
		}
		#endregion

		#region Private Members

		private WhereClause _whereClause = null;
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
		
		private AggregateClause _aggregateClause = null;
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
		#endregion
		

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
			// The two placeholders are filled by position, in the order CreateParameters adds
			// them: ID, then REVISION.
			cmd.CommandText = "EXECUTE PROCEDURE PI_DATABASEINFO (?,?)";
			
			CreateParameters(cmd);
			
			// This must follow CreateParameters so that @ID exists. InputOutput lets the ID value
			// held after PI_DATABASEINFO runs be read back through the parameter into the row's ID
			// column.
			cmd.Parameters[_DATABASEINFO_RUNNERREGISTER.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput; 

		    return cmd;
		}
	 
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_DATABASEINFO (?,?)";
			
			CreateParameters(cmd);
                
			return cmd;
		}
	
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_DATABASEINFO (?)";
			DbParameter param;

			param = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID);
			param.SourceColumn = "ID";
			param.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
		/// <summary>
		/// Both parameters are bound to their columns with DataRowVersion.Current, so each
		/// execution sends the values the row holds at that moment.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			
			// Parameters for cmd
						
			DbParameter param0 = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID);
			param0.SourceColumn = "ID";
			param0.SourceVersion = DataRowVersion.Current;
			
			DbParameter param1 = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.REVISION);
			param1.SourceColumn = "REVISION";
			param1.SourceVersion = DataRowVersion.Current;
			

			return cmd;
		}
			
		#region Parameters
		/// <summary>
		/// Each property builds a new FbParameter on every read, so commands and filters never
		/// share an instance.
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
	
			public static FbParameter REVISION
			{
				get
				{
					return new FbParameter("@REVISION", FbDbType.Integer, 0);
				}
			}
		}
		#endregion

		#region ColumnNames
		public class ColumnNames
		{

			public const string ID = "ID";
			public const string REVISION = "REVISION";
	
		    /// <summary>
		    /// The table is built on the first call. A name that isn't listed returns null, because
		    /// the Hashtable indexer gives null for a missing key. Column and property names match
		    /// here, so "REVISION" maps to "REVISION".
		    /// </summary>
		    static public string ToPropertyName(string columnName)
			{
				
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _DATABASEINFO_RUNNERREGISTER.PropertyNames.ID;
					ht[REVISION] = _DATABASEINFO_RUNNERREGISTER.PropertyNames.REVISION;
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
			public const string REVISION = "REVISION";
			
			static public string ToColumnName(string propertyName)
			{
			
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _DATABASEINFO_RUNNERREGISTER.ColumnNames.ID;
					ht[REVISION] = _DATABASEINFO_RUNNERREGISTER.ColumnNames.REVISION;
				}


				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null; 
		}
		#endregion
		
		#region StringPropertyNames
		/// <summary>
		/// These are the names of the s_ string properties; for example, REVISION maps to
		/// "s_REVISION".
		/// </summary>
		public class StringPropertyNames
		{
			
			public const string ID = "s_ID";
			public const string REVISION = "s_REVISION";
		}
		#endregion
	}
}

/*
 * Maps rows of the PUNCHCODE table onto a Firebird-backed dOOdads entity, exposing its four
 * columns ID, CONTROLPOINTID, PUNCHCODE and ROWVERSION as typed and string properties. Loading
 * goes through named stored procedures: PL_PUNCHCODE for all rows and PK_PUNCHCODE for one key.
 * Inserts, updates and deletes are built as FbCommand objects whose parameters bind to row columns
 * by name. The nested Where and Aggregate clause objects register query parameters with the
 * entity's Query object on first access, and FlushData discards them. The Parameters,
 * PropertyNames and ColumnNames classes supply the shared names and parameter shapes the other
 * members rely on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using	System.Data.SqlTypes;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using	MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so callers work with a derived class; every typed and string property here reads
	/// and writes through the base entity's column storage.
	/// </summary>
	public abstract class _PUNCHCODE : FirebirdSqlEntity
	{
		/// <summary>
		/// Both the query source and the mapping name point at the PUNCHCODE table, and dialect 3
		/// selects Firebird SQL dialect 3.
		/// </summary>
		public _PUNCHCODE()
		{
			this.QuerySource = "PUNCHCODE";
			this.MappingName = "PUNCHCODE";
			this.Dialect = 3;
		}  
			
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		/// <summary>
		/// The cached clause objects are dropped before the base flush so that the next Where or
		/// Aggregate access builds a fresh object with empty caches, instead of handing back
		/// parameters from the previous query.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
		
		/// <summary>
		/// A null parameter set tells the base loader that PL_PUNCHCODE takes no arguments; the
		/// returned bool comes straight from LoadFromSql.
		/// </summary>
		public bool LoadAll()
		{
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_PUNCHCODE", parameters);
		}
		
		#region Parameters
		
		/// <summary>
		/// Each getter builds a new FbParameter on every call, so commands and clauses never share
		/// one instance. Each is named after its column with an @ prefix and has size 0, typed
		/// Integer except the ROWVERSION timestamp.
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
			
			public static FbParameter CONTROLPOINTID
			{
				get
				{
					return new FbParameter("@CONTROLPOINTID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PUNCHCODE
			{
				get
				{
					return new FbParameter("@PUNCHCODE", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
					return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}
			
		}
		#endregion
		
		#region WhereClause

		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created once per clause and then reused; every property read on it still adds
			/// another parameter to the query.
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
			/// Unlike the cached properties below, each read here creates and registers a new
			/// WhereParameter, so reading TearOff.ID twice puts two separate conditions on ID.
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
						WhereParameter where = new WhereParameter("ID", Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				public WhereParameter CONTROLPOINTID
				{
					get
					{
						WhereParameter where = new WhereParameter("CONTROLPOINTID", Parameters.CONTROLPOINTID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				public WhereParameter PUNCHCODE
				{
					get
					{
						WhereParameter where = new WhereParameter("PUNCHCODE", Parameters.PUNCHCODE);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter where = new WhereParameter("ROWVERSION", Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion	
		
			/// <summary>
			/// The first read registers a parameter via the tear-off and caches it; later reads
			/// return the same object, so using Where.ID twice still adds only one condition.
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

			/// <summary>
			/// Clearing the cache alone would leave the old conditions in the query, and flushing
			/// alone would leave cached properties pointing at parameters no longer registered, so
			/// both steps are done together.
			/// </summary>
			public void WhereClauseReset()
			{

				this._ID_W = null;
				this._CONTROLPOINTID_W = null;
				this._PUNCHCODE_W = null;
				this._ROWVERSION_W = null;
				this._entity.Query.FlushWhereParameters();

			}
		
			private WhereParameter _ID_W = null;
			private WhereParameter _CONTROLPOINTID_W = null;
			private WhereParameter _PUNCHCODE_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private TearOffWhereParameter _tearOff;
			private BusinessEntity _entity;
		}
		
		/// <summary>
		/// Created on first access and kept in _whereClause until FlushData clears it.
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

		#region AggregateClause
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				_entity = entity;
			}
			
			/// <summary>
			/// Same pattern as the where clause, except the parameters go to the query's aggregate
			/// list.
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
			/// Each read registers a new AggregateParameter, so one column can carry several
			/// aggregates.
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
						AggregateParameter aggregate = new AggregateParameter("ID", Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				
				public AggregateParameter CONTROLPOINTID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("CONTROLPOINTID", Parameters.CONTROLPOINTID);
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
				
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ROWVERSION", Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				
				private AggregateClause _clause;
			}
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

			/// <summary>
			/// Like WhereClauseReset, this clears the cached parameters and flushes the query's
			/// aggregate list in one step.
			/// </summary>
			public void AggregateClauseReset()
			{

				this._ID_W = null;
				this._CONTROLPOINTID_W = null;
				this._PUNCHCODE_W = null;
				this._ROWVERSION_W = null;
				this._entity.Query.FlushAggregateParameters();

			}
		
			private AggregateParameter _ID_W = null;
			private AggregateParameter _CONTROLPOINTID_W = null;
			private AggregateParameter _PUNCHCODE_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private TearOffAggregateParameter _tearOff;
			private BusinessEntity _entity;
		}
		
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
		
		#region Properties
		
		/// <summary>
		/// The typed properties read and write the current row through the base getters and
		/// setters, keyed by column name.
		/// </summary>
		public virtual System.Int32 ID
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
		public virtual System.Int32 CONTROLPOINTID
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
		public virtual System.Int32 PUNCHCODE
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
		public virtual System.DateTime ROWVERSION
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
		
		#endregion
		
		#region String Properties

		/// <summary>
		/// The string form maps a null column to the empty string and back: setting s_ID to ""
		/// stores a null, and reading it then returns "". Any other text goes through
		/// SetintAsString and then the typed ID setter.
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
		
		public virtual string s_CONTROLPOINTID
		{
			get
			{
				return this.IsColumnNull("CONTROLPOINTID") ? string.Empty : base.GetintAsString("CONTROLPOINTID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("CONTROLPOINTID");
				else
					this.CONTROLPOINTID = base.SetintAsString("CONTROLPOINTID", value);
			}
		}
		
		public virtual string s_PUNCHCODE
		{
			get
			{
				return this.IsColumnNull("PUNCHCODE") ? string.Empty : base.GetintAsString("PUNCHCODE");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("PUNCHCODE");
				else
					this.PUNCHCODE = base.SetintAsString("PUNCHCODE", value);
			}
		}
		
		/// <summary>
		/// Same null handling as the integer string properties, with the text converted through the
		/// DateTime helpers instead.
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
		

		#endregion	
		
		#region Command Generators

		/// <summary>
		/// The four positional placeholders are filled in the order CreateParameters adds ID,
		/// CONTROLPOINTID, PUNCHCODE and ROWVERSION, so that order has to match the procedure's
		/// parameter list.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_PUNCHCODE (?,?,?,?)";
			this.CreateParameters(cmd);
			
			// ID is switched to InputOutput so that a value PI_PUNCHCODE returns for it can flow
			// back into the row's ID column; the lookup uses the "@ID" name from Parameters.
			FbParameter p;
			p = cmd.Parameters[Parameters.ID.ParameterName];
			p.Direction = System.Data.ParameterDirection.InputOutput;
			return cmd;
		}
	
		/// <summary>
		/// Uses the same four parameters as insert, but ID stays input-only and identifies the row
		/// to change.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_PUNCHCODE (?,?,?,?)";
			this.CreateParameters(cmd);
			return cmd;
		}
	
		/// <summary>
		/// Only the key is needed, bound to the current version of the row's ID column.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_PUNCHCODE (?)";
			
			FbParameter p;
			p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = System.Data.DataRowVersion.Current;
			return cmd;
		}
		
		/// <summary>
		/// Each parameter is tied to its source column and the Current row version, so values come
		/// from the row as edited. The method returns the same command it was given.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = System.Data.DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.CONTROLPOINTID);
			p.SourceColumn = ColumnNames.CONTROLPOINTID;
			p.SourceVersion = System.Data.DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.PUNCHCODE);
			p.SourceColumn = ColumnNames.PUNCHCODE;
			p.SourceVersion = System.Data.DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = System.Data.DataRowVersion.Current;
			
			return cmd;
		}
		
		#endregion
		
		#region Stored Procedure Params
		/// <summary>
		/// The dictionary key is the FbParameter object and the value is the requested ID; both are
		/// passed to the PK_PUNCHCODE procedure.
		/// </summary>
		public virtual bool LoadByPrimaryKey(System.Int32 ID)
		{
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_PUNCHCODE.Parameters.ID, ID);

			return base.LoadFromSql("PK_PUNCHCODE", parameters);
		}
		#endregion
		
		#region Housekeeping methods
		
		public class PropertyNames
		{
			public const string ID = "ID";
			public const string CONTROLPOINTID = "CONTROLPOINTID";
			public const string PUNCHCODE = "PUNCHCODE";
			public const string ROWVERSION = "ROWVERSION";
			
			/// <summary>
			/// Builds the lookup table on first use. An unknown property name returns null, because
			/// the Hashtable indexer yields null for a missing key. Here every property name equals
			/// its column name.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null) SetPropertyNameHashtable();
				
				return (string)ht[propertyName];
			}
			
			private static void SetPropertyNameHashtable()
			{
				ht = new Hashtable();
				
				ht[ID] = _PUNCHCODE.ColumnNames.ID;
				ht[CONTROLPOINTID] = _PUNCHCODE.ColumnNames.CONTROLPOINTID;
				ht[PUNCHCODE] = _PUNCHCODE.ColumnNames.PUNCHCODE;
				ht[ROWVERSION] = _PUNCHCODE.ColumnNames.ROWVERSION;
				
			}
			
			static private Hashtable ht = null;
		}
		
		/// <summary>
		/// Names of the string-valued s_ properties, for callers that address them by name.
		/// </summary>
		public class StringPropertyNames
		{
			public const string ID = "s_ID";
			public const string CONTROLPOINTID = "s_CONTROLPOINTID";
			public const string PUNCHCODE = "s_PUNCHCODE";
			public const string ROWVERSION = "s_ROWVERSION";
			

		}
		#endregion
		
		#region Hashtable Column names to Property names
		public class ColumnNames
		{
		  	public const string ID = "ID";
			public const string CONTROLPOINTID = "CONTROLPOINTID";
			public const string PUNCHCODE = "PUNCHCODE";
			public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// Mirrors PropertyNames.ToColumnName in the other direction. The table is built inline
			/// on the first call, and an unknown column returns null.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null) 
				{
					ht = new Hashtable();
				
					ht[ID] = _PUNCHCODE.PropertyNames.ID;
					ht[CONTROLPOINTID] = _PUNCHCODE.PropertyNames.CONTROLPOINTID;
					ht[PUNCHCODE] = _PUNCHCODE.PropertyNames.PUNCHCODE;
					ht[ROWVERSION] = _PUNCHCODE.PropertyNames.ROWVERSION;

				}
				
				return (string)ht[columnName];
			}

			static private Hashtable ht = null;			 
		}
		#endregion
	}
}

/*
 * Reads and writes LEG rows, each with an integer ID, LEGNO and TEAM_ID plus a ROWVERSION
 * timestamp, on top of the dOOdads FirebirdSqlEntity base. Rows are loaded through PL_LEG or
 * PK_LEG. Saved changes go through the PI_LEG, PU_LEG and PD_LEG commands that the base class
 * requests. Where and Aggregate lazily create clause objects that add filter or aggregate
 * parameters to the entity's Query. FlushData discards those objects so later queries start from
 * new ones. Name constants and the two lookup methods translate between column names and property
 * names.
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
	public abstract class _LEG : FirebirdSqlEntity
	{
		public _LEG()
		{
			// Both the query source and the mapping name are the LEG table, and dialect 3 is
			// passed to the base.
			this.QuerySource = "LEG";
			this.MappingName = "LEG";
			base.Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}

		public override void FlushData()
		{
			// Resetting these fields makes Where and Aggregate build new clause objects on their
			// next read, instead of returning parameters cached for earlier data.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		public bool LoadAll()
		{
			// PL_LEG is called with no parameters.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_LEG", parameters);
		}		

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is sent as a fresh @ID integer parameter with the caller's value.
			parameters.Add(_LEG.Parameters.ID, ID);

			return base.LoadFromSql("PK_LEG", parameters);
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
	
		public virtual int LEGNO
		{
			get
			{
				return base.Getint("LEGNO");
			}
			
			set
			{
				base.Setint("LEGNO", value);
			}
		}
	
		public virtual int TEAM_ID
		{
			get
			{
				return base.Getint("TEAM_ID");
			}
			
			set
			{
				base.Setint("TEAM_ID", value);
			}
		}
	
		/// <summary>
		/// This is the only non-integer column: it is read and written as a DateTime and sent to
		/// Firebird as a TimeStamp parameter.
		/// </summary>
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

		public virtual string s_ID
		{
			get
			{
				// A null column becomes an empty string rather than a number, so callers can tell
				// a missing ID from 0.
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
		
		public virtual string s_LEGNO
		{
			get
			{
				return this.IsColumnNull("LEGNO") ? string.Empty : base.GetintAsString("LEGNO");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("LEGNO");
				else
					this.LEGNO = base.SetintAsString("LEGNO", value);
			}
		}
		
		public virtual string s_TEAM_ID
		{
			get
			{
				return this.IsColumnNull("TEAM_ID") ? string.Empty : base.GetintAsString("TEAM_ID");
			}
			
			set
			{
				// An empty string sets TEAM_ID to null; otherwise the text is parsed as an int, so
				// "12" stores 12.
				if(string.Empty == value)
					this.SetColumnNull("TEAM_ID");
				else
					this.TEAM_ID = base.SetintAsString("TEAM_ID", value);
			}
		}
		
		public virtual string s_ROWVERSION
		{
			get
			{
				// A null ROWVERSION reads as an empty string; any other value is formatted by
				// GetDateTimeAsString.
				return this.IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			
			set
			{
				// Non-empty text is parsed by SetDateTimeAsString and stored through ROWVERSION;
				// an empty string nulls the column.
				if(string.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
		

		#endregion
		
		#region Where Clause
		/// <summary>
		/// The four column properties here each add a parameter on first read and then keep
		/// returning it. TearOff properties add a new parameter on every read, which allows more
		/// than one condition on the same column.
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
						WhereParameter where = new WhereParameter("ID", _LEG.Parameters.ID );
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
	
				public WhereParameter LEGNO
				{
					get
					{
						WhereParameter where = new WhereParameter("LEGNO", _LEG.Parameters.LEGNO );
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
	
				public WhereParameter TEAM_ID
				{
					get
					{
						WhereParameter where = new WhereParameter("TEAM_ID", _LEG.Parameters.TEAM_ID );
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
	
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter where = new WhereParameter("ROWVERSION", _LEG.Parameters.ROWVERSION );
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
					// Lazy creation puts the ID filter into the query once, however many times
					// Where.ID is read.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public WhereParameter LEGNO
			{
				get
				{
					if(_LEGNO_W == null)
					{
						_LEGNO_W = TearOff.LEGNO;
					}
					return _LEGNO_W;
				}
			}

			public WhereParameter TEAM_ID
			{
				get
				{
					if(_TEAM_ID_W == null)
					{
						_TEAM_ID_W = TearOff.TEAM_ID;
					}
					return _TEAM_ID_W;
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
			/// All four cached fields and the query's where parameters must be cleared together.
			/// Otherwise either stale parameters remain in the query, or the cached objects come
			/// back without being added again.
			/// </summary>
			public void WhereClauseReset()
			{
				
				this._ID_W = null;

				this._LEGNO_W = null;

				this._TEAM_ID_W = null;

				this._ROWVERSION_W = null;

				this._entity.Query.FlushWhereParameters();
			}
			private WhereParameter _ID_W;
			private WhereParameter _LEGNO_W;
			private WhereParameter _TEAM_ID_W;
			private WhereParameter _ROWVERSION_W;
			
			private BusinessEntity _entity;
		}
		#endregion

		
		#region Aggregate Clause
		/// <summary>
		/// This class follows the same pattern as WhereClause, but adds AggregateParameter objects
		/// to the query.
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
						AggregateParameter aggregate = new AggregateParameter("ID", _LEG.Parameters.ID );
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
	
				public AggregateParameter LEGNO
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("LEGNO", _LEG.Parameters.LEGNO );
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
	
				public AggregateParameter TEAM_ID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("TEAM_ID", _LEG.Parameters.TEAM_ID );
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
	
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter("ROWVERSION", _LEG.Parameters.ROWVERSION );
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

			public AggregateParameter LEGNO
			{
				get
				{
					if(_LEGNO_W == null)
					{
						_LEGNO_W = TearOff.LEGNO;
					}
					return _LEGNO_W;
				}
			}

			public AggregateParameter TEAM_ID
			{
				get
				{
					if(_TEAM_ID_W == null)
					{
						_TEAM_ID_W = TearOff.TEAM_ID;
					}
					return _TEAM_ID_W;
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
			/// It clears the cached aggregate fields and flushes the query's aggregate parameters,
			/// for the same reason as in WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				
				this._ID_W = null;

				this._LEGNO_W = null;

				this._TEAM_ID_W = null;

				this._ROWVERSION_W = null;

				this._entity.Query.FlushAggregateParameters();
			}
			private AggregateParameter _ID_W;
			private AggregateParameter _LEGNO_W;
			private AggregateParameter _TEAM_ID_W;
			private AggregateParameter _ROWVERSION_W;
			
			private BusinessEntity _entity;
		}
		#endregion

		#region Private Members

		private WhereClause _whereClause = null;
		/// <summary>
		/// The clause is created on first use and kept until FlushData clears it.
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
			// The four positional placeholders match the order CreateParameters adds them: ID,
			// LEGNO, TEAM_ID, ROWVERSION.
			cmd.CommandText = "EXECUTE PROCEDURE PI_LEG (?,?,?,?)";
			
			CreateParameters(cmd);
			
			// The lookup by "@ID" only works after CreateParameters has run. InputOutput lets the
			// ID value held after PI_LEG runs be read back into the row's ID column.
			cmd.Parameters[_LEG.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput; 

		    return cmd;
		}
	 
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // PU_LEG receives the same four values, including ROWVERSION, all taken from the row's
            // current version.
            cmd.CommandText = "EXECUTE PROCEDURE PU_LEG (?,?,?,?)";
			
			CreateParameters(cmd);
                
			return cmd;
		}
	
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Only the row's current ID is passed to PD_LEG.
            cmd.CommandText = "EXECUTE PROCEDURE PD_LEG (?)";
			DbParameter param;

			param = cmd.Parameters.Add(_LEG.Parameters.ID);
			param.SourceColumn = "ID";
			param.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
		/// <summary>
		/// Insert and update share this list, so changing its order or length means changing both
		/// placeholder counts as well.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			
			// Parameters for cmd
						
			DbParameter param0 = cmd.Parameters.Add(_LEG.Parameters.ID);
			param0.SourceColumn = "ID";
			param0.SourceVersion = DataRowVersion.Current;
			
			DbParameter param1 = cmd.Parameters.Add(_LEG.Parameters.LEGNO);
			param1.SourceColumn = "LEGNO";
			param1.SourceVersion = DataRowVersion.Current;
			
			DbParameter param2 = cmd.Parameters.Add(_LEG.Parameters.TEAM_ID);
			param2.SourceColumn = "TEAM_ID";
			param2.SourceVersion = DataRowVersion.Current;
			
			// ROWVERSION is bound like the integer columns, with DataRowVersion.Current.
			DbParameter param3 = cmd.Parameters.Add(_LEG.Parameters.ROWVERSION);
			param3.SourceColumn = "ROWVERSION";
			param3.SourceVersion = DataRowVersion.Current;
			

			return cmd;
		}
			
		#region Parameters
		/// <summary>
		/// Every read returns a newly built FbParameter, so no parameter instance is shared between
		/// commands or filters.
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
	
			public static FbParameter LEGNO
			{
				get
				{
					return new FbParameter("@LEGNO", FbDbType.Integer, 0);
				}
			}
	
			public static FbParameter TEAM_ID
			{
				get
				{
					return new FbParameter("@TEAM_ID", FbDbType.Integer, 0);
				}
			}
	
			public static FbParameter ROWVERSION
			{
				get
				{
					// TimeStamp here matches the DateTime type of the ROWVERSION property.
					return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}
		}
		#endregion

		#region ColumnNames
		public class ColumnNames
		{

			public const string ID = "ID";
			public const string LEGNO = "LEGNO";
			public const string TEAM_ID = "TEAM_ID";
			public const string ROWVERSION = "ROWVERSION";
	
		    /// <summary>
		    /// The Hashtable is filled on the first call. A name that isn't listed returns null.
		    /// Because the names are identical, "TEAM_ID" maps to "TEAM_ID".
		    /// </summary>
		    static public string ToPropertyName(string columnName)
			{
				
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _LEG.PropertyNames.ID;
					ht[LEGNO] = _LEG.PropertyNames.LEGNO;
					ht[TEAM_ID] = _LEG.PropertyNames.TEAM_ID;
					ht[ROWVERSION] = _LEG.PropertyNames.ROWVERSION;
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
			public const string LEGNO = "LEGNO";
			public const string TEAM_ID = "TEAM_ID";
			public const string ROWVERSION = "ROWVERSION";
			
			/// <summary>
			/// This is the reverse lookup of ToPropertyName, with the same lazy fill and the same
			/// null for names that aren't listed.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
			
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _LEG.ColumnNames.ID;
					ht[LEGNO] = _LEG.ColumnNames.LEGNO;
					ht[TEAM_ID] = _LEG.ColumnNames.TEAM_ID;
					ht[ROWVERSION] = _LEG.ColumnNames.ROWVERSION;
				}


				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null; 
		}
		#endregion
		
		#region StringPropertyNames
		/// <summary>
		/// These map each column to the name of its s_ string property; for example, LEGNO maps to
		/// "s_LEGNO".
		/// </summary>
		public class StringPropertyNames
		{
			
			public const string ID = "s_ID";
			public const string LEGNO = "s_LEGNO";
			public const string TEAM_ID = "s_TEAM_ID";
			public const string ROWVERSION = "s_ROWVERSION";
		}
		#endregion
	}
}

/*
 * Maps the DATABASEINFO table's two integer columns, ID and REVISION, onto a Firebird-backed
 * dOOdads entity. Rows are loaded through the PL_DATABASEINFO and PK_DATABASEINFO stored
 * procedures, and saves go through commands that call PI_, PU_ and PD_ procedures. Typed
 * properties read and write the current row by column name, and the s_ properties convert between
 * strings and those columns, with an empty string standing for null. Where and Aggregate lazily
 * build clause objects that append parameters to the entity's Query, and FlushData drops both
 * objects so later queries start from new ones.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so it is used through a subclass. Base, Query and the load helpers called below
	/// come from FirebirdSqlEntity or its ancestors.
	/// </summary>
	public abstract class _DATABASEINFO_RUNNERREGISTER : FirebirdSqlEntity
	{
		public _DATABASEINFO_RUNNERREGISTER()
		{
			// QuerySource and MappingName both name the DATABASEINFO table, and Dialect sets the
			// entity's Firebird SQL dialect to 3.
			this.QuerySource = "DATABASEINFO";
			this.MappingName = "DATABASEINFO";
            this.Dialect = 3;
		}
	
	#region Update /Delete / Insert Overrides
		public override void AddNew()
		{
			// Adds no behaviour of its own and only forwards to the base AddNew.
			base.AddNew();
		}
		
		public override void FlushData()
		{
			// The cached clause objects are dropped before the base flush. The next Where or
			// Aggregate access then builds new ones with empty parameter caches instead of handing
			// back parameters from an earlier query.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
	#endregion Update /Delete / Insert Overrides
		
	#region LoadAll / LoadByPrimaryKey Functions
		public bool LoadAll()
		{	
            // No arguments are supplied to PL_DATABASEINFO, and the bool from LoadFromSql is
            // returned unchanged.
            System.Collections.Specialized.ListDictionary parameters = null;
            return base.LoadFromSql("PL_DATABASEINFO", parameters);
		}
	
		public virtual bool LoadByPrimaryKey(int ID)
		{
			 // The "@ID" FbParameter from Parameters.ID is the dictionary key and the caller's
			 // value is its entry, so LoadByPrimaryKey(7) passes @ID = 7 to PK_DATABASEINFO.
			 System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			 parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID, ID);

            return base.LoadFromSql("PK_DATABASEINFO", parameters);
		}
		#endregion
		
		#region Properties
			public virtual int ID
			{
				get
				{
                    // Reads the ID column of the current row through the base typed accessor, so
                    // the string here must match ColumnNames.ID.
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
                    // A null column reads as an empty string and never reaches the int-to-string
                    // conversion.
                    if (this.IsColumnNull("ID"))
						return String.Empty;
                    return base.GetintAsString("ID");
				}
				
				set
				{
					// Only the exact empty string clears the column. Any other value, null
					// included, goes to SetintAsString, and the int it returns is written through
					// the ID setter.
					if (String.Empty == value)
						this.SetColumnNull("ID");
					else
						this.ID = base.SetintAsString("ID", value);
				}
			}
			
			public virtual string s_REVISION
			{
				get
				{
					if (this.IsColumnNull("REVISION"))
						return String.Empty;
                    return base.GetintAsString("REVISION");
				}
				
				set
				{
					// Same rule as s_ID, with the empty string marking REVISION as null.
					if (String.Empty == value)
						this.SetColumnNull("REVISION");
					else
						this.REVISION = base.SetintAsString("REVISION", value);
				}
			}
			
		#endregion
		
		#region Where Clause
	    /// <summary>
	    /// Builds filter conditions for the owning entity. Each parameter it hands out is also
	    /// registered on the entity's Query, so simply obtaining one is what adds the condition.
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
	                // The tear-off object is created on first use and reused for the life of this
	                // clause.
	                if(_tearOff == null)
	                {
	                    _tearOff = new TearOffWhereParameter(this);
	                }
	
	                return _tearOff;
	            }
	        }

			#region WhereParameter TearOff's
			/// <summary>
			/// Each property read here creates a new WhereParameter and adds it to the Query.
			/// Reading ID twice therefore adds two conditions on the same column.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(WhereClause clause)
				{
					this._clause = clause;
				}
				
			
				public MyGeneration.dOOdads.WhereParameter ID
				{
					get
					{
						// The parameter carries the column name plus a new "@ID" FbParameter taken
						// from Parameters.ID.
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("ID", _DATABASEINFO_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter REVISION
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("REVISION", _DATABASEINFO_RUNNERREGISTER.Parameters.REVISION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion
		
			public MyGeneration.dOOdads.WhereParameter ID
			{
				get
				{
	                // Caches the first tear-off result, so repeated reads of Where.ID return the
	                // same parameter and add it to the Query only once.
	                if(_ID_W == null)
	                {
	                    _ID_W = TearOff.ID;
	                }
					return _ID_W;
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
			
			public void WhereClauseReset()
			{
				// Both steps are needed. Clearing only the caches would leave old conditions in
				// the Query, and flushing only the Query would leave cached parameters that later
				// reads return without adding them again.
				_ID_W = null;
				_REVISION_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
	        private WhereClause.TearOffWhereParameter _tearOff;
	        
			private MyGeneration.dOOdads.WhereParameter _ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _REVISION_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity;
			
		}
		#endregion inner class WhereClause
		
		#region Aggregate Clause
	    /// <summary>
	    /// Mirrors WhereClause for aggregates, adding each parameter it hands out to the Query
	    /// through AddAggregateParameter.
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
				
			
				public MyGeneration.dOOdads.AggregateParameter ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("ID", _DATABASEINFO_RUNNERREGISTER.Parameters.ID);
						// As with the where tear-off, every read adds another AggregateParameter
						// to the Query.
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.AggregateParameter REVISION
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("REVISION", _DATABASEINFO_RUNNERREGISTER.Parameters.REVISION);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				private AggregateClause _clause;
			}
			#endregion
		
			public MyGeneration.dOOdads.AggregateParameter ID
			{
				get
				{
	                // Cached after the first read. The field name matches the one in WhereClause,
	                // but here it holds an AggregateParameter.
	                if(_ID_W == null)
	                {
	                    _ID_W = TearOff.ID;
	                }
					return _ID_W;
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
			
			public void AggregateClauseReset()
			{
				// Clears the cached aggregate parameters and the Query's aggregate list together,
				// for the same reason as WhereClauseReset.
				_ID_W = null;
				_REVISION_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
	        private AggregateClause.TearOffAggregateParameter _tearOff;
	        
			private MyGeneration.dOOdads.AggregateParameter _ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _REVISION_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity;
			
		}
		#endregion AggregateClause

		public _DATABASEINFO_RUNNERREGISTER.WhereClause Where
		{
			get
			{
				// Created lazily with this entity as owner and kept until FlushData sets the field
				// back to null.
				if(_whereClause == null)
				{
					_whereClause = new _DATABASEINFO_RUNNERREGISTER.WhereClause(this);
				}

				return _whereClause;
			}
		}
	
		public _DATABASEINFO_RUNNERREGISTER.AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _DATABASEINFO_RUNNERREGISTER.AggregateClause(this);
				}

				return _aggregateClause;
			}
		}

		#region IDbCommand Interfaces
	    protected override IDbCommand GetInsertCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // The two ? placeholders are filled by position from the parameters CreateParameters
            // adds, ID first and then REVISION.
            cmd.CommandText = "EXECUTE PROCEDURE PI_DATABASEINFO (?,?)";
	        this.CreateParameters(cmd);
	        // Parameters.ID builds a new FbParameter only to supply the name "@ID", which finds
	        // the instance already added by CreateParameters. Making it InputOutput lets a value
	        // the procedure returns for ID be read back.
	        FbParameter p = cmd.Parameters[_DATABASEINFO_RUNNERREGISTER.Parameters.ID.ParameterName];
	        p.Direction = ParameterDirection.InputOutput;
	        return cmd;
	    }

	    protected override IDbCommand GetUpdateCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_DATABASEINFO (?,?)";
	        // Same two parameters as insert, but ID keeps its default direction here.
	        this.CreateParameters(cmd);
	        return cmd;
	    }

	    protected override IDbCommand GetDeleteCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Delete sends only the key, bound to the ID column of the row's current version.
            cmd.CommandText = "EXECUTE PROCEDURE PD_DATABASEINFO (?)";
            FbParameter p;
            p = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
	        return cmd;
	    }
		
		/// <summary>
		/// Adds ID and then REVISION, each bound by SourceColumn to the same-named column and
		/// reading the row's Current version. This order must match the ? placeholders in the
		/// insert and update texts, and the same command object is returned.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter p;
            p = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_DATABASEINFO_RUNNERREGISTER.Parameters.REVISION);
            p.SourceColumn = "REVISION";
            p.SourceVersion = DataRowVersion.Current;
            return cmd;
		}
		#endregion
		
		#region StoredProcedure Parameters
		/// <summary>
		/// Each getter returns a new FbParameter on every access, so commands and where or
		/// aggregate parameters never share an instance. Size 0 is passed for these integer
		/// parameters.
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
			/// The table is built on the first call, and a name missing from it returns null from
			/// the Hashtable. Every column here maps to a property of the same name, so "REVISION"
			/// gives "REVISION".
			/// </summary>
			public static string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
					ht[ID] = _DATABASEINFO_RUNNERREGISTER.PropertyNames.ID;
					ht[REVISION] = _DATABASEINFO_RUNNERREGISTER.PropertyNames.REVISION;
				}
				return (string)ht[columnName];
			}

			static private System.Collections.Hashtable ht = null;
		}
		#endregion //ColumnNames

		#region PropertyNames
		public class PropertyNames
		{
            public const string ID = "ID";
            public const string REVISION = "REVISION";
		
			/// <summary>
			/// Reverse lookup of ToPropertyName, built the same lazy way and returning null for an
			/// unknown property name.
			/// </summary>
			public static string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
					ht[ID] = _DATABASEINFO_RUNNERREGISTER.ColumnNames.ID;
					ht[REVISION] = _DATABASEINFO_RUNNERREGISTER.ColumnNames.REVISION;
				}
				return (string)ht[propertyName];
			}
			
			static private System.Collections.Hashtable ht = null;			 
		}
		#endregion		
		
		#region StringPropertyNames
		public class StringPropertyNames
		{
            /// <summary>
            /// These values name the string-form properties s_ID and s_REVISION declared above.
            /// </summary>
            public const string ID = "s_ID";
            public const string REVISION = "s_REVISION";
		}
		#endregion //StringPropertyNames
		
		#region Private Members
		
		/// <summary>
		/// Both stay null until Where or Aggregate is first read, and FlushData sets them back to
		/// null.
		/// </summary>
		private _DATABASEINFO_RUNNERREGISTER.WhereClause _whereClause = null;
		private _DATABASEINFO_RUNNERREGISTER.AggregateClause _aggregateClause = null;
		#endregion	

		
	}

}

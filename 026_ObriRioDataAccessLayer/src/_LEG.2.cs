/*
 * Maps the LEG table's columns onto a Firebird-backed dOOdads entity: the integers ID, LEGNO and
 * TEAM_ID, and the DateTime ROWVERSION. Rows load through PL_LEG and PK_LEG, and saves use
 * commands that call PI_LEG, PU_LEG and PD_LEG with parameters bound to the row's columns. Typed
 * properties and their s_ string forms read and write the current row, with an empty string
 * meaning a null column. Where and Aggregate lazily create clause objects whose parameters are
 * appended to the entity's Query, and FlushData discards both so the next query begins with fresh
 * clause objects.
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
	/// Abstract, so it is used through a subclass. The row access, Query and load methods called on
	/// base come from FirebirdSqlEntity or its ancestors.
	/// </summary>
	public abstract class _LEG : FirebirdSqlEntity
	{
		public _LEG()
		{
			// Both the query source and the mapping name are the LEG table, and the entity's
			// Firebird SQL dialect is set to 3.
			this.QuerySource = "LEG";
			this.MappingName = "LEG";
            this.Dialect = 3;
		}
	
	#region Update /Delete / Insert Overrides
		public override void AddNew()
		{
			// Only forwards to the base AddNew.
			base.AddNew();
		}
		
		public override void FlushData()
		{
			// The clause objects are cleared before the base flush so their cached parameters are
			// not reused. The next Where or Aggregate read creates new clause objects with empty
			// caches.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
	#endregion Update /Delete / Insert Overrides
		
	#region LoadAll / LoadByPrimaryKey Functions
		public bool LoadAll()
		{	
            // PL_LEG is called with no parameter dictionary, and the bool from LoadFromSql is
            // passed straight back.
            System.Collections.Specialized.ListDictionary parameters = null;
            return base.LoadFromSql("PL_LEG", parameters);
		}
	
		public virtual bool LoadByPrimaryKey(int ID)
		{
			 // The dictionary is keyed by a new "@ID" FbParameter with the caller's value, so
			 // LoadByPrimaryKey(12) runs PK_LEG with @ID = 12.
			 System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			 parameters.Add(_LEG.Parameters.ID, ID);

            return base.LoadFromSql("PK_LEG", parameters);
		}
		#endregion
		
		#region Properties
			public virtual int ID
			{
				get
				{
                    // Typed read of the ID column of the current row; the column string must match
                    // ColumnNames.ID.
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
                    // TEAM_ID is read and written as a plain int like the other integer columns,
                    // with no lookup of any other table here.
                    return base.Getint("TEAM_ID");
				}
				
				set
				{
					base.Setint("TEAM_ID", value);
				}
			}
			
			public virtual DateTime ROWVERSION
			{
				get
				{
					// ROWVERSION uses the DateTime accessors, matching the TimeStamp type given to
					// its FbParameter.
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
                    // A null column yields an empty string before any conversion is tried.
                    if (this.IsColumnNull("ID"))
						return String.Empty;
                    return base.GetintAsString("ID");
				}
				
				set
				{
					// Only the exact empty string nulls the column. Any other value, including
					// null, is passed to SetintAsString and the returned int goes through the ID
					// setter.
					if (String.Empty == value)
						this.SetColumnNull("ID");
					else
						this.ID = base.SetintAsString("ID", value);
				}
			}
			
			public virtual string s_LEGNO
			{
				get
				{
					if (this.IsColumnNull("LEGNO"))
						return String.Empty;
                    return base.GetintAsString("LEGNO");
				}
				
				set
				{
					// Empty string clears LEGNO, and anything else is converted and stored through
					// the LEGNO setter.
					if (String.Empty == value)
						this.SetColumnNull("LEGNO");
					else
						this.LEGNO = base.SetintAsString("LEGNO", value);
				}
			}
			
			public virtual string s_TEAM_ID
			{
				get
				{
					if (this.IsColumnNull("TEAM_ID"))
						return String.Empty;
                    return base.GetintAsString("TEAM_ID");
				}
				
				set
				{
					// Empty string clears TEAM_ID, and anything else is converted and stored
					// through the TEAM_ID setter.
					if (String.Empty == value)
						this.SetColumnNull("TEAM_ID");
					else
						this.TEAM_ID = base.SetintAsString("TEAM_ID", value);
				}
			}
			
			public virtual string s_ROWVERSION
			{
				get
				{
					// A null ROWVERSION reads as empty. Otherwise the string comes from
					// GetDateTimeAsString, so its format is whatever that base method produces.
					if (this.IsColumnNull("ROWVERSION"))
						return String.Empty;
					return base.GetDateTimeAsString("ROWVERSION");
				}
				
				set
				{
					// An empty string nulls ROWVERSION. Any other string is turned into a DateTime
					// by SetDateTimeAsString and written through the ROWVERSION setter.
					if (String.Empty == value)
						this.SetColumnNull("ROWVERSION");
					else
						this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
				}
			}
			
		#endregion
		
		#region Where Clause
	    /// <summary>
	    /// Produces filter conditions for the owning entity. Every parameter it returns has already
	    /// been added to the entity's Query, so reading a property is what applies the filter.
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
	                // One tear-off object per clause, created on first access.
	                if(_tearOff == null)
	                {
	                    _tearOff = new TearOffWhereParameter(this);
	                }
	
	                return _tearOff;
	            }
	        }

			#region WhereParameter TearOff's
			/// <summary>
			/// Each read creates and registers a new WhereParameter. Reading TEAM_ID twice
			/// therefore puts two TEAM_ID conditions into the Query, for example a lower and an
			/// upper bound.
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
						// Pairs the column name with a new "@ID" FbParameter from Parameters.ID,
						// so no two conditions share a parameter object.
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("ID", _LEG.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter LEGNO
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("LEGNO", _LEG.Parameters.LEGNO);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter TEAM_ID
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("TEAM_ID", _LEG.Parameters.TEAM_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.WhereParameter ROWVERSION
				{
					get
					{
						// The ROWVERSION condition gets a TimeStamp-typed parameter, unlike the
						// Integer ones above.
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("ROWVERSION", _LEG.Parameters.ROWVERSION);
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
	                // Only the first read goes to the tear-off. Later reads return the cached
	                // parameter, so Where.ID adds a single condition however often it is used.
	                if(_ID_W == null)
	                {
	                    _ID_W = TearOff.ID;
	                }
					return _ID_W;
				}
			}
			
			public MyGeneration.dOOdads.WhereParameter LEGNO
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
			
			public MyGeneration.dOOdads.WhereParameter TEAM_ID
			{
				get
				{
	                if(_TEAM_ID_W == null)
	                {
	                    // Same caching as ID: Where.TEAM_ID contributes at most one condition
	                    // until WhereClauseReset.
	                    _TEAM_ID_W = TearOff.TEAM_ID;
	                }
					return _TEAM_ID_W;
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
			
			public void WhereClauseReset()
			{
				// All four caches are cleared along with the Query's where parameters. Clearing
				// only one side would either leave stale conditions in the Query or return cached
				// parameters that are no longer in it.
				_ID_W = null;
				_LEGNO_W = null;
				_TEAM_ID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
	        private WhereClause.TearOffWhereParameter _tearOff;
	        
			private MyGeneration.dOOdads.WhereParameter _ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _LEGNO_W = null;
			private MyGeneration.dOOdads.WhereParameter _TEAM_ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _ROWVERSION_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity;
			
		}
		#endregion inner class WhereClause
		
		#region Aggregate Clause
	    /// <summary>
	    /// Counterpart of WhereClause for aggregate expressions, registering each parameter through
	    /// AddAggregateParameter.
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
						// A new AggregateParameter is added to the Query on every read, just as
						// with the where tear-off.
						AggregateParameter parm = new AggregateParameter("ID", _LEG.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.AggregateParameter LEGNO
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("LEGNO", _LEG.Parameters.LEGNO);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.AggregateParameter TEAM_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("TEAM_ID", _LEG.Parameters.TEAM_ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public MyGeneration.dOOdads.AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("ROWVERSION", _LEG.Parameters.ROWVERSION);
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
	                // Cached on first read. These fields share names with WhereClause's but hold
	                // AggregateParameter values.
	                if(_ID_W == null)
	                {
	                    _ID_W = TearOff.ID;
	                }
					return _ID_W;
				}
			}
			
			public MyGeneration.dOOdads.AggregateParameter LEGNO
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
			
			public MyGeneration.dOOdads.AggregateParameter TEAM_ID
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
			
			public void AggregateClauseReset()
			{
				// Clears the four cached aggregate parameters and the Query's aggregate list in
				// one step.
				_ID_W = null;
				_LEGNO_W = null;
				_TEAM_ID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
	        private AggregateClause.TearOffAggregateParameter _tearOff;
	        
			private MyGeneration.dOOdads.AggregateParameter _ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _LEGNO_W = null;
			private MyGeneration.dOOdads.AggregateParameter _TEAM_ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ROWVERSION_W = null;

			private MyGeneration.dOOdads.BusinessEntity _entity;
			
		}
		#endregion AggregateClause

		public _LEG.WhereClause Where
		{
			get
			{
				// Lazily created with this entity as owner, and kept until FlushData sets the
				// field back to null.
				if(_whereClause == null)
				{
					_whereClause = new _LEG.WhereClause(this);
				}

				return _whereClause;
			}
		}
	
		public _LEG.AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _LEG.AggregateClause(this);
				}

				return _aggregateClause;
			}
		}

		#region IDbCommand Interfaces
	    protected override IDbCommand GetInsertCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Four ? placeholders, filled by position from the four parameters CreateParameters
            // adds: ID, LEGNO, TEAM_ID, ROWVERSION.
            cmd.CommandText = "EXECUTE PROCEDURE PI_LEG (?,?,?,?)";
	        this.CreateParameters(cmd);
	        // Parameters.ID is read only for its name "@ID" to find the parameter already in the
	        // collection. That one is switched to InputOutput so a value the procedure returns for
	        // ID can come back.
	        FbParameter p = cmd.Parameters[_LEG.Parameters.ID.ParameterName];
	        p.Direction = ParameterDirection.InputOutput;
	        return cmd;
	    }

	    protected override IDbCommand GetUpdateCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Update uses the same four parameters as insert, but ID stays in its default
            // direction.
            cmd.CommandText = "EXECUTE PROCEDURE PU_LEG (?,?,?,?)";
	        this.CreateParameters(cmd);
	        return cmd;
	    }

	    protected override IDbCommand GetDeleteCommand()
	    {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Only the key is sent, taken from the ID column of the row's current version.
            cmd.CommandText = "EXECUTE PROCEDURE PD_LEG (?)";
            FbParameter p;
            p = cmd.Parameters.Add(_LEG.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
	        return cmd;
	    }
		
		/// <summary>
		/// Adds the four parameters in the order ID, LEGNO, TEAM_ID, ROWVERSION, and that order
		/// must match the ? placeholders in PI_LEG and PU_LEG. Each reads the Current version of
		/// its same-named column, and the given command is returned.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter p;
            p = cmd.Parameters.Add(_LEG.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG.Parameters.LEGNO);
            p.SourceColumn = "LEGNO";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG.Parameters.TEAM_ID);
            p.SourceColumn = "TEAM_ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG.Parameters.ROWVERSION);
            p.SourceColumn = "ROWVERSION";
            p.SourceVersion = DataRowVersion.Current;
            return cmd;
		}
		#endregion
		
		#region StoredProcedure Parameters
		/// <summary>
		/// Every getter builds a new FbParameter, so each command or condition owns its own
		/// instance. The three keys are Integer and ROWVERSION is TimeStamp, all with size 0.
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
			/// Builds the Hashtable on the first call and returns null for a name it does not hold.
			/// Every column here maps to the identically named property, so "TEAM_ID" gives
			/// "TEAM_ID".
			/// </summary>
			public static string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
					ht[ID] = _LEG.PropertyNames.ID;
					ht[LEGNO] = _LEG.PropertyNames.LEGNO;
					ht[TEAM_ID] = _LEG.PropertyNames.TEAM_ID;
					ht[ROWVERSION] = _LEG.PropertyNames.ROWVERSION;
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
            public const string LEGNO = "LEGNO";
            public const string TEAM_ID = "TEAM_ID";
            public const string ROWVERSION = "ROWVERSION";
		
			/// <summary>
			/// Reverse of ToPropertyName, built lazily the same way and returning null for an
			/// unknown property name.
			/// </summary>
			public static string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
					ht[ID] = _LEG.ColumnNames.ID;
					ht[LEGNO] = _LEG.ColumnNames.LEGNO;
					ht[TEAM_ID] = _LEG.ColumnNames.TEAM_ID;
					ht[ROWVERSION] = _LEG.ColumnNames.ROWVERSION;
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
            /// These values name the s_ string-form properties, one per column.
            /// </summary>
            public const string ID = "s_ID";
            public const string LEGNO = "s_LEGNO";
            public const string TEAM_ID = "s_TEAM_ID";
            public const string ROWVERSION = "s_ROWVERSION";
		}
		#endregion //StringPropertyNames
		
		#region Private Members
		
		/// <summary>
		/// Null until first use of Where or Aggregate, and reset to null by FlushData.
		/// </summary>
		private _LEG.WhereClause _whereClause = null;
		private _LEG.AggregateClause _aggregateClause = null;
		#endregion	

		
	}

}

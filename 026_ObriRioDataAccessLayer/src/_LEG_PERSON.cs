/*
 * Maps rows of the LEG_PERSON table to typed and string properties, and builds Firebird commands
 * that run stored procedures. LoadAll and LoadByPrimaryKey pass a procedure name and a parameter
 * dictionary to the base entity's LoadFromSql. The base entity calls GetInsertCommand,
 * GetUpdateCommand and GetDeleteCommand to get its save commands, and each command binds its
 * parameters to columns through SourceColumn. Where and Aggregate are built lazily, add parameters
 * to the entity's Query, and are dropped by FlushData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract entity for the LEG_PERSON table; the constructor points both the query source and
	/// the mapping name at that table.
	/// </summary>
	public abstract class _LEG_PERSON : FirebirdSqlEntity
	{
		public _LEG_PERSON()
		{
			QuerySource = "LEG_PERSON";
			MappingName = "LEG_PERSON";
            // Selects Firebird SQL dialect 3 for the connection's statements.
            Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}

        /// <summary>
        /// Nulls both cached clause objects before the base flush, so the next read of Where or
        /// Aggregate builds a fresh one rather than reusing cached parameters from earlier data.
        /// </summary>
        public override void FlushData()
        {
            this._whereClause = null;
            this._aggregateClause = null;
            base.FlushData();
        }

		public bool LoadAll()
		{
			
            // A null dictionary means the PL_LEG_PERSON procedure is called with no arguments.
            ListDictionary parameters = null;
           
			return base.LoadFromSql("PL_LEG_PERSON", parameters);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
            ListDictionary parameters = new ListDictionary();
            parameters.Add(_LEG_PERSON.Parameters.ID, ID);

			return base.LoadFromSql("PK_LEG_PERSON", parameters);
		}

		#region Parameters

		/// <summary>
		/// Each getter builds a new FbParameter on every access, so commands, where clauses and
		/// aggregates never share one parameter instance.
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
			
			public static FbParameter LEG_ID
			{
				get
				{
					return new FbParameter("@LEG_ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter PERSON_ID
			{
				get
				{
					return new FbParameter("@PERSON_ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
					// ROWVERSION travels as a Firebird TimeStamp, matching the DateTime property
					// below.
					return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
				}
			}
			
		}		
		#endregion
		
		#region ColumnNames
		
		public class ColumnNames
		{ 			
			public const string ID = "ID";
			public const string LEG_ID = "LEG_ID";
			public const string PERSON_ID = "PERSON_ID";
			public const string ROWVERSION = "ROWVERSION";

            /// <summary>
            /// Builds the lookup table on first call. Column and property names are identical here,
            /// so "LEG_ID" maps to "LEG_ID". An unknown name returns null, and a null name throws
            /// because Hashtable rejects null keys.
            /// </summary>
            static public string ToPropertyName(string columnName)
            {
            
                if(ht == null)
                {
                    ht = new Hashtable();
								
				    ht[ID] = _LEG_PERSON.PropertyNames.ID;				    
				    ht[LEG_ID] = _LEG_PERSON.PropertyNames.LEG_ID;				    
				    ht[PERSON_ID] = _LEG_PERSON.PropertyNames.PERSON_ID;				    
				    ht[ROWVERSION] = _LEG_PERSON.PropertyNames.ROWVERSION;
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
            public const string LEG_ID = "LEG_ID";
            public const string PERSON_ID = "PERSON_ID";
            public const string ROWVERSION = "ROWVERSION";

            /// <summary>
            /// Mirror of ToPropertyName with the same lazy table. An unknown property name yields
            /// null.
            /// </summary>
            static public string ToColumnName(string propertyName)
            {
            
                if(ht == null)
                {
                    ht = new Hashtable();
								
				    ht[ID] = _LEG_PERSON.ColumnNames.ID;				    
				    ht[LEG_ID] = _LEG_PERSON.ColumnNames.LEG_ID;				    
				    ht[PERSON_ID] = _LEG_PERSON.ColumnNames.PERSON_ID;				    
				    ht[ROWVERSION] = _LEG_PERSON.ColumnNames.ROWVERSION;
                }

                return (string)ht[propertyName];
            }

            static private Hashtable ht = null;
        }		
		#endregion
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the string-typed twin properties, each being the column name with an "s_"
		/// prefix.
		/// </summary>
		public class StringPropertyNames
		{ 			
			public const string ID = "s_ID";
			public const string LEG_ID = "s_LEG_ID";
			public const string PERSON_ID = "s_PERSON_ID";
			public const string ROWVERSION = "s_ROWVERSION";
		}
		#endregion		

		#region Properties

		/// <summary>
		/// Typed properties read and write the current row through the base accessors, keyed by
		/// column name.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return base.Getint(ColumnNames.ID);
			}
			set
			{
				base.Setint(ColumnNames.ID, value);
			}
		}
		
		public virtual int LEG_ID
		{
			get
			{
				return base.Getint(ColumnNames.LEG_ID);
			}
			set
			{
				base.Setint(ColumnNames.LEG_ID, value);
			}
		}
		
		public virtual int PERSON_ID
		{
			get
			{
				return base.Getint(ColumnNames.PERSON_ID);
			}
			set
			{
				base.Setint(ColumnNames.PERSON_ID, value);
			}
		}
		
		public virtual System.DateTime ROWVERSION
		{
			get
			{
				return base.GetDateTime(ColumnNames.ROWVERSION);
			}
			set
			{
				base.SetDateTime(ColumnNames.ROWVERSION, value);
			}
		}
		
		
		#endregion	

		#region String Properties

		/// <summary>
		/// The string properties treat the empty string as SQL NULL in both directions. Only
		/// string.Empty clears the column, so a null value takes the else branch instead.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}
			set
			{
				// Example: setting s_ID to "" marks the ID column null, and reading s_ID
				// afterwards returns "" rather than a number.
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
		}
		
		public virtual string s_LEG_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.LEG_ID) ? string.Empty : base.GetintAsString(ColumnNames.LEG_ID);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.LEG_ID);
				else
					this.LEG_ID = base.SetintAsString(ColumnNames.LEG_ID, value);
			}
		}
		
		public virtual string s_PERSON_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PERSON_ID) ? string.Empty : base.GetintAsString(ColumnNames.PERSON_ID);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PERSON_ID);
				else
					this.PERSON_ID = base.SetintAsString(ColumnNames.PERSON_ID, value);
			}
		}
		
		public virtual string s_ROWVERSION
		{
			get
			{
				// The date is formatted by the base helper, so the text form depends on that
				// helper, not on this class.
				return this.IsColumnNull(ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(ColumnNames.ROWVERSION, value);
			}
		}
		

		#endregion			
		
		#region Where Clause
        /// <summary>
        /// Collects filter conditions for the owning entity's Query. Conditions added here persist
        /// until WhereClauseReset or FlushData clears them.
        /// </summary>
        public class WhereClause
        {
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
			
			/// <summary>
			/// Lazily created and then reused, so every TearOff read goes through the same helper
			/// bound to this clause.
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
			/// Every property read here creates a new WhereParameter and adds it to the query, so
			/// reading TearOff.LEG_ID twice adds two separate conditions on LEG_ID.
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
						WhereParameter parm = new WhereParameter(_LEG_PERSON.ColumnNames.ID, _LEG_PERSON.Parameters.ID);
						// The parameter is added to the query before it is returned, so later
						// changes to its value or operator by the caller take effect on the
						// already-registered condition.
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public WhereParameter LEG_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter(_LEG_PERSON.ColumnNames.LEG_ID, _LEG_PERSON.Parameters.LEG_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public WhereParameter PERSON_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter(_LEG_PERSON.ColumnNames.PERSON_ID, _LEG_PERSON.Parameters.PERSON_ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parm = new WhereParameter(_LEG_PERSON.ColumnNames.ROWVERSION, _LEG_PERSON.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion		

			/// <summary>
			/// Unlike TearOff, these cached properties add the condition only on first read. Later
			/// reads return the same object, so one condition per column can be set this way.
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
			
            public WhereParameter LEG_ID
			{
				get
				{
                    if(_LEG_ID_W == null)
                    {
	                    _LEG_ID_W = TearOff.LEG_ID;
                    }

					return _LEG_ID_W;
				}
			}
			
            public WhereParameter PERSON_ID
			{
				get
				{
                    if(_PERSON_ID_W == null)
                    {
	                    _PERSON_ID_W = TearOff.PERSON_ID;
                    }

					return _PERSON_ID_W;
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
			/// Clears the four cached conditions and also removes every where parameter from the
			/// query, including any added through TearOff.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_LEG_ID_W = null;
				_PERSON_ID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushWhereParameters();
			}
            
            private WhereParameter _ID_W = null;
            private WhereParameter _LEG_ID_W = null;
            private WhereParameter _PERSON_ID_W = null;
            private WhereParameter _ROWVERSION_W = null;

			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
        }

		/// <summary>
		/// Created on first access and kept until FlushData nulls it.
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
        /// Same lazy, cache-or-tear-off pattern as WhereClause, but it registers aggregate
        /// parameters on the query instead of filter conditions.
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
			/// Each read adds a new AggregateParameter to the query, so repeated reads stack
			/// aggregates on the same column.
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
						AggregateParameter parm = new AggregateParameter(_LEG_PERSON.ColumnNames.ID, _LEG_PERSON.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public AggregateParameter LEG_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_LEG_PERSON.ColumnNames.LEG_ID, _LEG_PERSON.Parameters.LEG_ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public AggregateParameter PERSON_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter(_LEG_PERSON.ColumnNames.PERSON_ID, _LEG_PERSON.Parameters.PERSON_ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				public AggregateParameter ROWVERSION
				{
					get
					{
						// Reuses the TimeStamp parameter definition from Parameters for the
						// ROWVERSION aggregate.
						AggregateParameter parm = new AggregateParameter(_LEG_PERSON.ColumnNames.ROWVERSION, _LEG_PERSON.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				private AggregateClause _clause;
			}
			#endregion		
	
			/// <summary>
			/// Cached per column: the first read registers the aggregate, and later reads return it
			/// unchanged.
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
			
            public AggregateParameter LEG_ID
			{
				get
				{
                    if(_LEG_ID_W == null)
                    {
	                    _LEG_ID_W = TearOff.LEG_ID;
                    }

					return _LEG_ID_W;
				}
			}
			
            public AggregateParameter PERSON_ID
			{
				get
				{
                    if(_PERSON_ID_W == null)
                    {
	                    _PERSON_ID_W = TearOff.PERSON_ID;
                    }

					return _PERSON_ID_W;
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
			/// Drops the cached aggregates and flushes all aggregate parameters from the query,
			/// including tear-off ones.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_LEG_ID_W = null;
				_PERSON_ID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
            private AggregateParameter _ID_W = null;
            private AggregateParameter _LEG_ID_W = null;
            private AggregateParameter _PERSON_ID_W = null;
            private AggregateParameter _ROWVERSION_W = null;

			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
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
		
		
		/// <summary>
		/// The four placeholders are positional, so CreateParameters must add ID, LEG_ID, PERSON_ID
		/// and ROWVERSION in exactly the procedure's argument order.
		/// </summary>
		protected override System.Data.IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_LEG_PERSON (?,?,?,?)";
            CreateParameters(cmd);
            // A throwaway parameter supplies the "@ID" name for the lookup. With InputOutput
            // direction, a value the procedure returns for ID can flow back into the row's ID
            // column through SourceColumn.
            cmd.Parameters[_LEG_PERSON.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;

			return cmd;
		}
	
		/// <summary>
		/// Sends all four current column values to PU_LEG_PERSON. ID keeps the default input
		/// direction here, since an existing row already has its key.
		/// </summary>
		protected override System.Data.IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_LEG_PERSON (?,?,?,?)";
            CreateParameters(cmd);
            return cmd;
		}
		
		protected override System.Data.IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_LEG_PERSON (?)";
            
            FbParameter parm;

            parm = cmd.Parameters.Add(_LEG_PERSON.Parameters.ID);
			parm.SourceColumn = ColumnNames.ID;
			// Reads the row's current ID value when the delete command is bound to the row.
			parm.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

        /// <summary>
        /// Adds the four column-bound parameters in the order the insert and update placeholders
        /// expect. Each takes the row's current value, and the command is returned only for
        /// convenience, since both callers ignore it.
        /// </summary>
        private System.Data.IDbCommand CreateParameters(FbCommand cmd)
        {
            
            FbParameter parm;
			
			parm = cmd.Parameters.Add(_LEG_PERSON.Parameters.ID);
			parm.SourceColumn = ColumnNames.ID;
			parm.SourceVersion = DataRowVersion.Current;

			parm = cmd.Parameters.Add(_LEG_PERSON.Parameters.LEG_ID);
			parm.SourceColumn = ColumnNames.LEG_ID;
			parm.SourceVersion = DataRowVersion.Current;

			parm = cmd.Parameters.Add(_LEG_PERSON.Parameters.PERSON_ID);
			parm.SourceColumn = ColumnNames.PERSON_ID;
			parm.SourceVersion = DataRowVersion.Current;

			parm = cmd.Parameters.Add(_LEG_PERSON.Parameters.ROWVERSION);
			parm.SourceColumn = ColumnNames.ROWVERSION;
			parm.SourceVersion = DataRowVersion.Current;
		
            return cmd;
        }
	}
}

/*
 * Maps the CONTROLPOINT table onto a dOOdads Firebird entity. The constructor names the table and
 * SQL dialect, and LoadAll and LoadByPrimaryKey fill the entity by calling stored procedures. The
 * overridden Get…Command methods build the insert, update and delete commands for the base class.
 * Each of those commands binds its parameters to row columns through SourceColumn, so values flow
 * from the current row into the procedure. Filters and aggregates go through lazily created Where
 * and Aggregate objects that register parameters on the entity's shared Query. FlushData drops
 * both objects so the next access starts with empty caches.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{	
	/// <summary>
	/// Abstract, so it is used through a derived class, which inherits the loading, saving and
	/// query-building members defined here.
	/// </summary>
	public abstract class _CONTROLPOINT : FirebirdSqlEntity
	{
		public _CONTROLPOINT()
		{
			// QuerySource and MappingName both name the CONTROLPOINT table, and Dialect 3 selects
			// Firebird's SQL dialect 3.
			this.QuerySource = "CONTROLPOINT";
			this.MappingName = "CONTROLPOINT";
			this.Dialect = 3; 
		}

		public override void AddNew()
		{
			base.AddNew();
		}

		public override void FlushData()
		{
			// Nulling the clause objects makes the next Where or Aggregate access build a new
			// clause whose cached parameters start out empty.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}

	
		#region StoredProceduresForInsertUpdateAndDelete

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The four positional placeholders are filled in the order CreateParameters adds them:
			// ID, CONTROLCODE, ROWVERSION, COMPETITION_ID. Reordering the Adds without changing
			// the procedure would send values to the wrong arguments.
			cmd.CommandText = "EXECUTE PROCEDURE PI_CONTROLPOINT (?,?,?,?)";
			// After the parameters exist, ID is looked up by its name "@ID" and switched to
			// InputOutput. Because its SourceColumn is ID, a value the procedure returns can be
			// written back into the row's ID column.
			this.CreateParameters(cmd);
			
			((FbParameter)cmd.Parameters[Parameters.ID.ParameterName]).Direction = ParameterDirection.InputOutput;

			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Uses the same four parameters as insert, but ID stays an input and carries the key
			// of the row being updated.
			cmd.CommandText = "EXECUTE PROCEDURE PU_CONTROLPOINT (?,?,?,?)";
			this.CreateParameters(cmd);
			return cmd;
		}

		/// <summary>
		/// Only the key is passed. Its value is read from the row's Current version.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();


            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_CONTROLPOINT (?)";
            // The FbParameter comes from Parameters.ID, so its name and type match the one used in
            // insert and update.
            DbParameter param = cmd.Parameters.Add(Parameters.ID);
            param.SourceColumn = ColumnNames.ID;
            param.SourceVersion = DataRowVersion.Current;
  
			return cmd;
		}

		/// <summary>
		/// Each Parameters getter returns a new FbParameter, so every command owns its own
		/// instances. SourceVersion Current means the edited values, not the originally loaded
		/// ones, are sent. The returned command is the same object that was passed in.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			DbParameter param;

			param = cmd.Parameters.Add(Parameters.ID);
			param.SourceColumn = ColumnNames.ID;
			param.SourceVersion = DataRowVersion.Current;
		
			param = cmd.Parameters.Add(Parameters.CONTROLCODE);
			param.SourceColumn = ColumnNames.CONTROLCODE;
			param.SourceVersion = DataRowVersion.Current;
		
			param = cmd.Parameters.Add(Parameters.ROWVERSION);
			param.SourceColumn = ColumnNames.ROWVERSION;
			param.SourceVersion = DataRowVersion.Current;
		
			param = cmd.Parameters.Add(Parameters.COMPETITION_ID);
			param.SourceColumn = ColumnNames.COMPETITION_ID;
			param.SourceVersion = DataRowVersion.Current;
		
			return cmd;
		}
	
		#endregion
		
		
		#region LoadAll Method

		public bool LoadAll()
		{
            ListDictionary parameters = null;
			
            // With no parameters, the procedure's full result becomes the entity's data. The bool
            // result comes straight from LoadFromSql.
            return base.LoadFromSql("PL_CONTROLPOINT", parameters);
		}

		#endregion
		
		#region LoadByPrimaryKey Methods

		public virtual bool LoadByPrimaryKey(int ID)
		{
			 // The key is an FbParameter object built by Parameters.ID and the value is the
			 // argument. For example, ID 7 sends @ID = 7 to PK_CONTROLPOINT.
			 ListDictionary parameters = new ListDictionary();
			 parameters.Add(_CONTROLPOINT.Parameters.ID, ID);
			
			return base.LoadFromSql("PK_CONTROLPOINT", parameters);
		}

		#endregion
		
			
		#region Properties
	
        /// <summary>
        /// The typed properties read and write the current row through base getters and setters
        /// keyed by the column name.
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
      
        public virtual String CONTROLCODE
        {
            get
            {
                return base.Getstring("CONTROLCODE");
            }
            set
            {
                base.Setstring("CONTROLCODE", value);
            }
        }
      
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


        /// <summary>
        /// The string form maps a database null to string.Empty and back. For example, setting ""
        /// nulls the column, while setting "12" is converted by SetintAsString and stored through
        /// ID.
        /// </summary>
        public virtual string s_ID
        {
            get
            {
                return (this.IsColumnNull(ColumnNames.ID)) ? string.Empty : base.GetintAsString(ColumnNames.ID);
            }           
            set 
            {
                // Only an exactly empty string clears the column. Any other text goes through the
                // typed conversion.
                if(string.Empty == value)
    				this.SetColumnNull(ColumnNames.ID);
                else
				    this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
        }

        public virtual string s_CONTROLCODE
        {
            get
            {
                return (this.IsColumnNull(ColumnNames.CONTROLCODE)) ? string.Empty : base.GetstringAsString(ColumnNames.CONTROLCODE);
            }           
            set 
            {
                if(string.Empty == value)
    				this.SetColumnNull(ColumnNames.CONTROLCODE);
                else
				    this.CONTROLCODE = base.SetstringAsString(ColumnNames.CONTROLCODE, value);
			}
        }

        public virtual string s_ROWVERSION
        {
            get
            {
                // The timestamp is rendered as text by GetDateTimeAsString, and a null column
                // gives string.Empty instead.
                return (this.IsColumnNull(ColumnNames.ROWVERSION)) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
            }           
            set 
            {
                if(string.Empty == value)
    				this.SetColumnNull(ColumnNames.ROWVERSION);
                else
				    this.ROWVERSION = base.SetDateTimeAsString(ColumnNames.ROWVERSION, value);
			}
        }

        public virtual string s_COMPETITION_ID
        {
            get
            {
                return (this.IsColumnNull(ColumnNames.COMPETITION_ID)) ? string.Empty : base.GetintAsString(ColumnNames.COMPETITION_ID);
            }           
            set 
            {
                if(string.Empty == value)
    				this.SetColumnNull(ColumnNames.COMPETITION_ID);
                else
				    this.COMPETITION_ID = base.SetintAsString(ColumnNames.COMPETITION_ID, value);
			}
        }

		#endregion

		#region Where Clause
        /// <summary>
        /// Builds filters for this entity. The named properties cache one WhereParameter per
        /// column, while TearOff hands out a new one on every access.
        /// </summary>
        public class WhereClause
        {
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            
            /// <summary>
            /// Created once per clause and then reused. It only creates parameters and holds no
            /// cache of its own.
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
            public class TearOffWhereParameter
            {
                public TearOffWhereParameter(WhereClause clause)
                {
                    this._clause = clause;
                }
				
                /// <summary>
                /// Each access creates a new parameter and registers it on the entity's Query.
                /// Reading ID twice here therefore adds two separate ID filters.
                /// </summary>
                public WhereParameter ID
                {
                    get
                    {
                        WhereParameter param = new WhereParameter("ID", _CONTROLPOINT.Parameters.ID);
                        _clause._entity.Query.AddWhereParameter(param);
                        return param;
                    }
                }

                public WhereParameter CONTROLCODE
                {
                    get
                    {
                        WhereParameter param = new WhereParameter("CONTROLCODE", _CONTROLPOINT.Parameters.CONTROLCODE);
                        _clause._entity.Query.AddWhereParameter(param);
                        return param;
                    }
                }

                public WhereParameter ROWVERSION
                {
                    get
                    {
                        WhereParameter param = new WhereParameter("ROWVERSION", _CONTROLPOINT.Parameters.ROWVERSION);
                        _clause._entity.Query.AddWhereParameter(param);
                        return param;
                    }
                }

                public WhereParameter COMPETITION_ID
                {
                    get
                    {
                        WhereParameter param = new WhereParameter("COMPETITION_ID", _CONTROLPOINT.Parameters.COMPETITION_ID);
                        _clause._entity.Query.AddWhereParameter(param);
                        return param;
                    }
                }

                private _CONTROLPOINT.WhereClause _clause;
            }
            #endregion
		
			/// <summary>
			/// The first access creates and registers the parameter through TearOff. Later accesses
			/// return that same object, so this property yields at most one ID filter until
			/// WhereClauseReset runs.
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
		
			public WhereParameter CONTROLCODE
			{
				get
				{
					if(_CONTROLCODE_W == null)
					{
						_CONTROLCODE_W = TearOff.CONTROLCODE;
					}
					return _CONTROLCODE_W;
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
			/// Both halves are needed. Clearing only the caches would leave the old filters
			/// registered in Query, and flushing only Query would leave cached objects that are no
			/// longer registered with it.
			/// </summary>
			public void WhereClauseReset()
			{
			
				_ID_W = null;
		
				_CONTROLCODE_W = null;
		
				_ROWVERSION_W = null;
		
				_COMPETITION_ID_W = null;
		
				this._entity.Query.FlushWhereParameters();
			
			}
			
			private WhereParameter _ID_W = null;
	
			private WhereParameter _CONTROLCODE_W = null;
	
			private WhereParameter _ROWVERSION_W = null;
	
			private WhereParameter _COMPETITION_ID_W = null;
	
			private BusinessEntity _entity = null;			
			private TearOffWhereParameter _tearOff;
		}

		/// <summary>
		/// Built on first access and kept in _whereClause until FlushData clears it.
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
        /// Mirrors WhereClause, but registers AggregateParameter objects through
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
				
                /// <summary>
                /// Like the Where tear-offs, each access registers a new aggregate on the Query.
                /// </summary>
                public AggregateParameter ID
                {
                    get
                    {
                        AggregateParameter param = new AggregateParameter("ID", _CONTROLPOINT.Parameters.ID);
                        _clause._entity.Query.AddAggregateParameter(param);
                        return param;
                    }
                }

                public AggregateParameter CONTROLCODE
                {
                    get
                    {
                        AggregateParameter param = new AggregateParameter("CONTROLCODE", _CONTROLPOINT.Parameters.CONTROLCODE);
                        _clause._entity.Query.AddAggregateParameter(param);
                        return param;
                    }
                }

                public AggregateParameter ROWVERSION
                {
                    get
                    {
                        AggregateParameter param = new AggregateParameter("ROWVERSION", _CONTROLPOINT.Parameters.ROWVERSION);
                        _clause._entity.Query.AddAggregateParameter(param);
                        return param;
                    }
                }

                public AggregateParameter COMPETITION_ID
                {
                    get
                    {
                        AggregateParameter param = new AggregateParameter("COMPETITION_ID", _CONTROLPOINT.Parameters.COMPETITION_ID);
                        _clause._entity.Query.AddAggregateParameter(param);
                        return param;
                    }
                }

                private _CONTROLPOINT.AggregateClause _clause;
            }
            #endregion
		
			/// <summary>
			/// Cached the same way as the Where properties, so it yields one ID aggregate until
			/// AggregateClauseReset.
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
		
			public AggregateParameter CONTROLCODE
			{
				get
				{
					if(_CONTROLCODE_W == null)
					{
						_CONTROLCODE_W = TearOff.CONTROLCODE;
					}
					return _CONTROLCODE_W;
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
			/// Clears the cached aggregates and the Query's aggregate list together, for the same
			/// reason as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
			
				_ID_W = null;
		
				_CONTROLCODE_W = null;
		
				_ROWVERSION_W = null;
		
				_COMPETITION_ID_W = null;
		
				this._entity.Query.FlushAggregateParameters();
			
			}
			
			private AggregateParameter _ID_W = null;
	
			private AggregateParameter _CONTROLCODE_W = null;
	
			private AggregateParameter _ROWVERSION_W = null;
	
			private AggregateParameter _COMPETITION_ID_W = null;
	
			private BusinessEntity _entity = null;			
			private TearOffAggregateParameter _tearOff;
		}

		/// <summary>
		/// Created lazily and discarded by FlushData.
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
	
		#region Parameters
		
		/// <summary>
		/// Each getter builds a new FbParameter, so commands and load calls never share a parameter
		/// instance. The size is 10 for the VarChar column and 0 for fixed-size types.
		/// </summary>
		protected class Parameters
		{

			public static FbParameter ID
			{
				get
				{
					// The name "@ID" is the key GetInsertCommand uses to find this parameter in
					// the command's collection.
					return new FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter CONTROLCODE
			{
				get
				{
					return new FbParameter("@CONTROLCODE", FbDbType.VarChar, 10);
				}
			}
			
			public static FbParameter ROWVERSION
			{
				get
				{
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
		
		#region ColumnNames
		
		/// <summary>
		/// The constants are the database column names, and here they happen to equal the property
		/// names.
		/// </summary>
		public class ColumnNames
		{
            public const string ID = "ID";
            public const string CONTROLCODE = "CONTROLCODE";
            public const string ROWVERSION = "ROWVERSION";
            public const string COMPETITION_ID = "COMPETITION_ID";

			/// <summary>
			/// The lookup table is filled on first call and kept in a static field. A name that is
			/// not in the table returns null, because that is what the Hashtable indexer gives for
			/// a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CONTROLPOINT.PropertyNames.ID;
					ht[CONTROLCODE] = _CONTROLPOINT.PropertyNames.CONTROLCODE;
					ht[ROWVERSION] = _CONTROLPOINT.PropertyNames.ROWVERSION;
					ht[COMPETITION_ID] = _CONTROLPOINT.PropertyNames.COMPETITION_ID;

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
            public const string CONTROLCODE = "CONTROLCODE";
            public const string ROWVERSION = "ROWVERSION";
            public const string COMPETITION_ID = "COMPETITION_ID";
	
			/// <summary>
			/// The reverse of ToPropertyName. An unknown property name also returns null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CONTROLPOINT.ColumnNames.ID;
					ht[CONTROLCODE] = _CONTROLPOINT.ColumnNames.CONTROLCODE;
					ht[ROWVERSION] = _CONTROLPOINT.ColumnNames.ROWVERSION;
					ht[COMPETITION_ID] = _CONTROLPOINT.ColumnNames.COMPETITION_ID;

				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null; 			
		}
		#endregion		

		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ string accessors, one per column, for code that addresses those
		/// properties by name.
		/// </summary>
		public class StringPropertyNames
		{
            public const string ID = "s_ID";
            public const string CONTROLCODE = "s_CONTROLCODE";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string COMPETITION_ID = "s_COMPETITION_ID";
		}
		#endregion		
	}
}

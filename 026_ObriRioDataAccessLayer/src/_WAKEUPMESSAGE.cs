/*
 * Maps one Firebird table to a dOOdads business entity: typed properties and their s_ string twins
 * read and write columns of the current row, loading runs the PL_ and PK_ stored procedures, and
 * saving runs PI_, PU_ and PD_ procedure commands built here from one shared parameter list. Where
 * and Aggregate expose per-column parameters that register themselves on the entity's Query when
 * first touched, so reading a property such as Where.STATUS is what adds a filter term. Both
 * clause objects are created lazily and cached on the entity until FlushData clears them. The
 * nested name classes keep column, property and parameter names in step across these layers. The
 * class is abstract, so it is only used through a subclass.
 */
namespace ObriRio.DataAccessLayer
{
	#region Using Directives
	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Specialized;	
	using MyGeneration.dOOdads;
	using FirebirdSql.Data.FirebirdClient;

	#endregion	
	
	public abstract class _WAKEUPMESSAGE : FirebirdSqlEntity
	{	
		public _WAKEUPMESSAGE() 
		{
			// Both the query source and the mapping name point at the same table, so loads and
			// saves use the same name.
			QuerySource = "WAKEUPMESSAGE";
			MappingName = "WAKEUPMESSAGE";
			// Dialect 3 selects Firebird's SQL dialect 3 for this entity.
			Dialect = 3;
		}		
	

		/// <summary>
		/// Overrides AddNew only to call the base version unchanged; it is a hook a subclass can
		/// extend, for example to set defaults on the new row.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
		}
		
		/// <summary>
		/// The cached clause objects hold parameters tied to the old query; clearing them means the
		/// next Where or Aggregate access builds fresh ones instead of returning stale parameters.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}			
		
	
		#region LoadAll Methods
		public bool LoadAll()
		{
			// The list procedure takes no inputs, so a null parameter dictionary is passed.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_WAKEUPMESSAGE", parameters);			
		}	
		#endregion
				
		#region Primary Key

  		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_WAKEUPMESSAGE.Parameters.ID, ID);
			
			return base.LoadFromSql("PK_WAKEUPMESSAGE", parameters);									
		}
		

		#endregion
		
		#region Properties
	
		/// <summary>
		/// Typed accessors read and write the named column of the current row through the base
		/// class getters and setters.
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
		
		public virtual int SERVERID
		{
			get
			{
				return base.Getint("SERVERID");
			}
			
			set
			{					
				base.Setint("SERVERID", value);
			}
		}
		
		public virtual string WAKEUPTYPE
		{
			get
			{
				return base.Getstring("WAKEUPTYPE");
			}
			
			set
			{					
				base.Setstring("WAKEUPTYPE", value);
			}
		}
		
		public virtual string WAKEUPMESSAGE
		{
			get
			{
				return base.Getstring("WAKEUPMESSAGE");
			}
			
			set
			{					
				base.Setstring("WAKEUPMESSAGE", value);
			}
		}
		
		public virtual int STATUS
		{
			get
			{
				return base.Getint("STATUS");
			}
			
			set
			{					
				base.Setint("STATUS", value);
			}
		}
		#endregion		

		#region String Properties
				
		/// <summary>
		/// Empty string and database null map onto each other in both directions: a null ID reads
		/// as "", and assigning "" stores null instead of parsing. Any other text is converted by
		/// SetintAsString and stored through the typed ID property, so s_ID = "42" sets ID to 42.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			
			set
			{
				// The test compares against string.Empty only, so a null value is not treated as
				// empty and goes to the conversion branch.
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
		
		public virtual string s_SERVERID
		{
			get
			{
				return this.IsColumnNull("SERVERID") ? string.Empty : base.GetintAsString("SERVERID");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("SERVERID");
				else
					this.SERVERID = base.SetintAsString("SERVERID", value);
			}
		}
		
		public virtual string s_WAKEUPTYPE
		{
			get
			{
				// For string columns the same rule means an empty string can never be stored
				// through s_WAKEUPTYPE; writing "" stores null, while the typed WAKEUPTYPE
				// property writes the value itself.
				return this.IsColumnNull("WAKEUPTYPE") ? string.Empty : base.GetstringAsString("WAKEUPTYPE");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("WAKEUPTYPE");
				else
					this.WAKEUPTYPE = base.SetstringAsString("WAKEUPTYPE", value);
			}
		}
		
		public virtual string s_WAKEUPMESSAGE
		{
			get
			{
				return this.IsColumnNull("WAKEUPMESSAGE") ? string.Empty : base.GetstringAsString("WAKEUPMESSAGE");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("WAKEUPMESSAGE");
				else
					this.WAKEUPMESSAGE = base.SetstringAsString("WAKEUPMESSAGE", value);
			}
		}
		
		public virtual string s_STATUS
		{
			get
			{
				// STATUS is an integer column, so its text form goes through the int conversion
				// helpers, like s_ID and s_SERVERID.
				return this.IsColumnNull("STATUS") ? string.Empty : base.GetintAsString("STATUS");
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("STATUS");
				else
					this.STATUS = base.SetintAsString("STATUS", value);
			}
		}
		#endregion
		
		#region Where Clause
		/// <summary>
		/// Created on first access and then reused, so all filters for one query gather on one
		/// WhereClause until FlushData sets the field back to null.
		/// </summary>
		public _WAKEUPMESSAGE.WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new _WAKEUPMESSAGE.WhereClause(this);
				}
		
				return _whereClause;
			}
		}
		
		private _WAKEUPMESSAGE.WhereClause _whereClause;
		#endregion
		
		#region Aggregate Clause
		/// <summary>
		/// Same lazy, cached pattern as Where, used for aggregate terms on the entity's query.
		/// </summary>
		public _WAKEUPMESSAGE.AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _WAKEUPMESSAGE.AggregateClause(this);
				}
		
				return _aggregateClause;
			}
		}
		
		private _WAKEUPMESSAGE.AggregateClause _aggregateClause;
		#endregion	
		
		#region IDbCommand Objects
		protected override System.Data.IDbCommand GetInsertCommand()
		{		
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			// The five ? placeholders are filled by the five parameters CreateParameters adds, in
			// the order it adds them: ID, SERVERID, WAKEUPTYPE, WAKEUPMESSAGE, STATUS.
			cmd.CommandText = "EXECUTE PROCEDURE PI_WAKEUPMESSAGE (?,?,?,?,?)";
									
			CreateParameters(cmd);
			
			FbParameter p;
			
			p = cmd.Parameters[Parameters.ID.ParameterName];
			// ID is made InputOutput so a value the insert procedure hands back can flow into the
			// row's ID column through the parameter's SourceColumn.
			p.Direction = ParameterDirection.InputOutput;
			
			return cmd;	
		}
		
		/// <summary>
		/// Update sends the same five columns as insert, all as plain inputs, including ID to
		/// identify the row.
		/// </summary>
		protected override System.Data.IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_WAKEUPMESSAGE (?,?,?,?,?)";
										
			CreateParameters(cmd);
			
			return cmd;	
		}
		
		protected override System.Data.IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			// Delete needs only the key, so it adds the ID parameter alone instead of calling
			// CreateParameters.
			cmd.CommandText = "EXECUTE PROCEDURE PD_WAKEUPMESSAGE (?)";
			
			FbParameter p;
			p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;	
		}			
		
		/// <summary>
		/// Binds each parameter to its column through SourceColumn with the Current row version, so
		/// every command takes the row's present values. The returned command is the one passed in;
		/// the callers shown ignore it.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.SERVERID);
			p.SourceColumn = ColumnNames.SERVERID;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.WAKEUPTYPE);
			p.SourceColumn = ColumnNames.WAKEUPTYPE;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.WAKEUPMESSAGE);
			p.SourceColumn = ColumnNames.WAKEUPMESSAGE;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(Parameters.STATUS);
			p.SourceColumn = ColumnNames.STATUS;
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		
		#endregion
	
		#region Parameters
		
		/// <summary>
		/// Each getter builds a new FbParameter on every access, so each command and each clause
		/// parameter gets its own instance and none is shared between collections. Integers are
		/// declared with size 0; WAKEUPTYPE allows up to 80 and WAKEUPMESSAGE up to 200 characters.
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
			public static FbParameter SERVERID
			{
				get
				{
					return new FbParameter("@SERVERID", FbDbType.Integer, 0);
				}
			}
			public static FbParameter WAKEUPTYPE
			{
				get
				{
					return new FbParameter("@WAKEUPTYPE", FbDbType.VarChar, 80);
				}
			}
			public static FbParameter WAKEUPMESSAGE
			{
				get
				{
					return new FbParameter("@WAKEUPMESSAGE", FbDbType.VarChar, 200);
				}
			}
			public static FbParameter STATUS
			{
				get
				{
					return new FbParameter("@STATUS", FbDbType.Integer, 0);
				}
			}
		}
		#endregion
		
		#region ColumnNames
		/// <summary>
		/// Column names double as the keys of the row data and the SourceColumn of every command
		/// parameter.
		/// </summary>
		public class ColumnNames
		{  
            public const string ID = "ID";
            public const string SERVERID = "SERVERID";
            public const string WAKEUPTYPE = "WAKEUPTYPE";
            public const string WAKEUPMESSAGE = "WAKEUPMESSAGE";
            public const string STATUS = "STATUS";

			/// <summary>
			/// Fills the lookup table on first call and then only reads it; a name not in the table
			/// gives null, because the Hashtable indexer returns null for a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _WAKEUPMESSAGE.PropertyNames.ID;
					ht[SERVERID] = _WAKEUPMESSAGE.PropertyNames.SERVERID;
					ht[WAKEUPTYPE] = _WAKEUPMESSAGE.PropertyNames.WAKEUPTYPE;
					ht[WAKEUPMESSAGE] = _WAKEUPMESSAGE.PropertyNames.WAKEUPMESSAGE;
					ht[STATUS] = _WAKEUPMESSAGE.PropertyNames.STATUS;
				}

				return (string)ht[columnName];
			}
			
			/// <summary>
			/// Static, so one table is shared by every instance and is built only once.
			/// </summary>
			static Hashtable ht = null;			 
		}
		#endregion		
		
		#region PropertyNames
		public class PropertyNames
		{   
		    public const string ID = "ID";
            public const string SERVERID = "SERVERID";
            public const string WAKEUPTYPE = "WAKEUPTYPE";
            public const string WAKEUPMESSAGE = "WAKEUPMESSAGE";
            public const string STATUS = "STATUS";

			/// <summary>
			/// Inverse of ColumnNames.ToPropertyName; since both sets of names are identical here,
			/// each of the five maps to itself and any other name gives null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _WAKEUPMESSAGE.ColumnNames.ID;
					ht[SERVERID] = _WAKEUPMESSAGE.ColumnNames.SERVERID;
					ht[WAKEUPTYPE] = _WAKEUPMESSAGE.ColumnNames.WAKEUPTYPE;
					ht[WAKEUPMESSAGE] = _WAKEUPMESSAGE.ColumnNames.WAKEUPMESSAGE;
					ht[STATUS] = _WAKEUPMESSAGE.ColumnNames.STATUS;
				}

				return (string)ht[propertyName];
			}
			
			static Hashtable ht = null;
		}
		#endregion	
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the s_ string properties, so callers can refer to them by constant rather than
		/// by literal.
		/// </summary>
		public class StringPropertyNames
		{   
		    public const string ID = "s_ID";
            public const string SERVERID = "s_SERVERID";
            public const string WAKEUPTYPE = "s_WAKEUPTYPE";
            public const string WAKEUPMESSAGE = "s_WAKEUPMESSAGE";
            public const string STATUS = "s_STATUS";
		}
		#endregion		
		
		#region WhereClause
        /// <summary>
        /// Each property caches the WhereParameter it creates, so reading Where.STATUS twice adds
        /// one filter term and returns the same object both times. Filtering one column more than
        /// once, for example a lower and an upper bound, needs TearOff, whose properties create and
        /// register a new parameter on every read.
        /// </summary>
        public class WhereClause
        {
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
                        // Builds the parameter from a fresh FbParameter and registers it on the
                        // owning entity's query at once; reading this property is what adds the
                        // filter term.
                        WhereParameter parameter = new WhereParameter("ID", _WAKEUPMESSAGE.Parameters.ID);			
					    this._clause._entity.Query.AddWhereParameter(parameter);
					    return parameter;
                    }
                }
			
                public WhereParameter SERVERID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("SERVERID", _WAKEUPMESSAGE.Parameters.SERVERID);			
					    this._clause._entity.Query.AddWhereParameter(parameter);
					    return parameter;
                    }
                }
			
                public WhereParameter WAKEUPTYPE
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("WAKEUPTYPE", _WAKEUPMESSAGE.Parameters.WAKEUPTYPE);			
					    this._clause._entity.Query.AddWhereParameter(parameter);
					    return parameter;
                    }
                }
			
                public WhereParameter WAKEUPMESSAGE
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("WAKEUPMESSAGE", _WAKEUPMESSAGE.Parameters.WAKEUPMESSAGE);			
					    this._clause._entity.Query.AddWhereParameter(parameter);
					    return parameter;
                    }
                }
			
                public WhereParameter STATUS
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("STATUS", _WAKEUPMESSAGE.Parameters.STATUS);			
					    this._clause._entity.Query.AddWhereParameter(parameter);
					    return parameter;
                    }
                }
			
                private WhereClause _clause;
		    }
		    #endregion
		
            public WhereClause(BusinessEntity entity)
		    {
			    this._entity = entity;
		    }
		    
		    /// <summary>
		    /// One tear-off object per clause, created on first use; it holds no parameters of its
		    /// own, so sharing it is harmless.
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
		
    	    #region WhereParameter Properties
    	    
            public WhereParameter ID
            {
                get
                {
                    // Only the first read goes through TearOff and registers a parameter; later
                    // reads return the cached one until WhereClauseReset.
                    if(_ID_W == null)
	                {
		                _ID_W = TearOff.ID;
                     }
                     return _ID_W;
                }
            }
    	
            public WhereParameter SERVERID
            {
                get
                {
                    if(_SERVERID_W == null)
	                {
		                _SERVERID_W = TearOff.SERVERID;
                     }
                     return _SERVERID_W;
                }
            }
    	
            public WhereParameter WAKEUPTYPE
            {
                get
                {
                    if(_WAKEUPTYPE_W == null)
	                {
		                _WAKEUPTYPE_W = TearOff.WAKEUPTYPE;
                     }
                     return _WAKEUPTYPE_W;
                }
            }
    	
            public WhereParameter WAKEUPMESSAGE
            {
                get
                {
                    if(_WAKEUPMESSAGE_W == null)
	                {
		                _WAKEUPMESSAGE_W = TearOff.WAKEUPMESSAGE;
                     }
                     return _WAKEUPMESSAGE_W;
                }
            }
    	
            public WhereParameter STATUS
            {
                get
                {
                    if(_STATUS_W == null)
	                {
		                _STATUS_W = TearOff.STATUS;
                     }
                     return _STATUS_W;
                }
            }
    	    #endregion
    	    
    	    #region Reset
    	    /// <summary>
    	    /// Both halves are needed: clearing only the cached fields would leave the old terms on
    	    /// the query, while flushing only the query would let the getters return parameters
    	    /// that are no longer registered.
    	    /// </summary>
    	    public void WhereClauseReset()
    	    {
    	    
    	        _ID_W = null;
    	    
    	        _SERVERID_W = null;
    	    
    	        _WAKEUPTYPE_W = null;
    	    
    	        _WAKEUPMESSAGE_W = null;
    	    
    	        _STATUS_W = null;
    	    
    	        this._entity.Query.FlushWhereParameters();
    	    }
    	    #endregion
    		
            /// <summary>
            /// Kept as the base BusinessEntity type because the tear-off properties only need its
            /// Query.
            /// </summary>
            private BusinessEntity _entity;
            private TearOffWhereParameter _tearOff;

            private WhereParameter _ID_W = null;
            
            private WhereParameter _SERVERID_W = null;
            
            private WhereParameter _WAKEUPTYPE_W = null;
            
            private WhereParameter _WAKEUPMESSAGE_W = null;
            
            private WhereParameter _STATUS_W = null;
            
        }
		#endregion	
		
		#region AggregateClause
        /// <summary>
        /// Mirrors WhereClause for aggregate terms: cached properties register one
        /// AggregateParameter per column on first read, and TearOff adds a new one on every read.
        /// </summary>
        public class AggregateClause
        {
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
                        AggregateParameter parameter = new AggregateParameter("ID", _WAKEUPMESSAGE.Parameters.ID);			
					    // Registration happens inside the getter, so simply reading the property
					    // adds an aggregate term to the query.
					    this._clause._entity.Query.AddAggregateParameter(parameter);
					    return parameter;
                    }
                }
			
                public AggregateParameter SERVERID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("SERVERID", _WAKEUPMESSAGE.Parameters.SERVERID);			
					    this._clause._entity.Query.AddAggregateParameter(parameter);
					    return parameter;
                    }
                }
			
                public AggregateParameter WAKEUPTYPE
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("WAKEUPTYPE", _WAKEUPMESSAGE.Parameters.WAKEUPTYPE);			
					    this._clause._entity.Query.AddAggregateParameter(parameter);
					    return parameter;
                    }
                }
			
                public AggregateParameter WAKEUPMESSAGE
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("WAKEUPMESSAGE", _WAKEUPMESSAGE.Parameters.WAKEUPMESSAGE);			
					    this._clause._entity.Query.AddAggregateParameter(parameter);
					    return parameter;
                    }
                }
			
                public AggregateParameter STATUS
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("STATUS", _WAKEUPMESSAGE.Parameters.STATUS);			
					    this._clause._entity.Query.AddAggregateParameter(parameter);
					    return parameter;
                    }
                }
			
                private AggregateClause _clause;
		    }
		    #endregion
		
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
		
    	    #region AggregateParameter Properties
    	    
            public AggregateParameter ID
            {
                get
                {
                    // First read creates and registers the parameter through TearOff; later reads
                    // return the cache until AggregateClauseReset.
                    if(_ID_W == null)
	                {
		                _ID_W = TearOff.ID;
                     }
                     return _ID_W;
                }
            }
    	
            public AggregateParameter SERVERID
            {
                get
                {
                    if(_SERVERID_W == null)
	                {
		                _SERVERID_W = TearOff.SERVERID;
                     }
                     return _SERVERID_W;
                }
            }
    	
            public AggregateParameter WAKEUPTYPE
            {
                get
                {
                    if(_WAKEUPTYPE_W == null)
	                {
		                _WAKEUPTYPE_W = TearOff.WAKEUPTYPE;
                     }
                     return _WAKEUPTYPE_W;
                }
            }
    	
            public AggregateParameter WAKEUPMESSAGE
            {
                get
                {
                    if(_WAKEUPMESSAGE_W == null)
	                {
		                _WAKEUPMESSAGE_W = TearOff.WAKEUPMESSAGE;
                     }
                     return _WAKEUPMESSAGE_W;
                }
            }
    	
            public AggregateParameter STATUS
            {
                get
                {
                    if(_STATUS_W == null)
	                {
		                _STATUS_W = TearOff.STATUS;
                     }
                     return _STATUS_W;
                }
            }
    	    #endregion
    	    
    	    #region Reset
    	    /// <summary>
    	    /// Clears the cached parameters and the query's aggregate list together, for the same
    	    /// reason as WhereClauseReset.
    	    /// </summary>
    	    public void AggregateClauseReset()
    	    {
    	    
    	        _ID_W = null;
    	    
    	        _SERVERID_W = null;
    	    
    	        _WAKEUPTYPE_W = null;
    	    
    	        _WAKEUPMESSAGE_W = null;
    	    
    	        _STATUS_W = null;
    	    
    	        this._entity.Query.FlushAggregateParameters();
    	    }
    	    #endregion
    		
            private BusinessEntity _entity;
            private TearOffAggregateParameter _tearOff;

            /// <summary>
            /// These fields keep the _W suffix of the where-clause fields but hold aggregate
            /// parameters.
            /// </summary>
            private AggregateParameter _ID_W = null;
            
            private AggregateParameter _SERVERID_W = null;
            
            private AggregateParameter _WAKEUPTYPE_W = null;
            
            private AggregateParameter _WAKEUPMESSAGE_W = null;
            
            private AggregateParameter _STATUS_W = null;
            
        }
		#endregion	
  	}
}

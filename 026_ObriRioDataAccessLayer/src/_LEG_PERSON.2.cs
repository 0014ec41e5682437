/*
 * Maps the LEG_PERSON table and its ID, LEG_ID, PERSON_ID and ROWVERSION columns onto the dOOdads
 * FirebirdSqlEntity base. Loads run stored procedures through LoadFromSql. Insert, update and
 * delete are FbCommand objects whose parameters bind to row columns through SourceColumn. Typed
 * properties read and write the current row through base accessors, and the s_ properties expose
 * the same values as strings, with empty meaning database null. The nested WhereClause and
 * AggregateClause add filters and aggregates to the entity's Query on demand; FlushData discards
 * both.
 */
#region using directives

using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Collections.Specialized;

using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;
#endregion

namespace ObriRio.DataAccessLayer
{
	
	/// <summary>
	/// Abstract, so callers work with a concrete subclass.
	/// </summary>
	public abstract class _LEG_PERSON : MyGeneration.dOOdads.FirebirdSqlEntity
	{
        #region Constructor

		/// <summary>
		/// QuerySource and MappingName both point at LEG_PERSON. Dialect is set on the base entity
		/// before any load runs.
		/// </summary>
		public _LEG_PERSON()
		{
			this.QuerySource = "LEG_PERSON";

            this.MappingName = "LEG_PERSON";
			
            base.Dialect = 3; 
		}
				
        #endregion

        #region Methods

		#region AddNew

		/// <summary>
		/// Delegates to base.AddNew unchanged; a subclass can override it further.
		/// </summary>
		public override void AddNew()
		{
			
			base.AddNew();
			
		}
		
		#endregion
		
		#region FlushData
		
		/// <summary>
		/// Nulling both cached clauses before base.FlushData means the next read of Where or
		/// Aggregate creates a new clause with no cached parameters.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			
			base.FlushData();
		}
		#endregion
	 	
		#region	LoadAll

		/// <summary>
		/// Loads the rows returned by the PL_LEG_PERSON procedure, passing it no parameters, and
		/// returns the base's result.
		/// </summary>
		public bool LoadAll()
		{
			
            ListDictionary parameters = null;

			return base.LoadFromSql("PL_LEG_PERSON", parameters);
		}

		#endregion

        #region LoadByPrimaryKey

		public virtual bool LoadByPrimaryKey(int ID)
		{
            ListDictionary parameters = new ListDictionary();
			parameters.Add(_LEG_PERSON.Parameters.ID, ID);
			return base.LoadFromSql("PK_LEG_PERSON", parameters);
		}

		#endregion

		#region Properties


		#region ID
		
		/// <summary>
		/// Reads and writes the ID column of the current row through the base's int accessors.
		/// LEG_ID and PERSON_ID below follow the same pattern.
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
		
		#endregion

		#region LEG_ID
		
		public virtual int LEG_ID
		{
			get
			{
				return base.Getint("LEG_ID");
			}
			
			set
			{
				base.Setint("LEG_ID", value);
			}
		}
		
		#endregion

		#region PERSON_ID
		
		public virtual int PERSON_ID
		{
			get
			{
				return base.Getint("PERSON_ID");
			}
			
			set
			{
				base.Setint("PERSON_ID", value);
			}
		}
		
		#endregion

		#region ROWVERSION
		
		/// <summary>
		/// DateTime column, sent as the fourth parameter of both insert and update.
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

        /// <summary>
        /// A null column reads as an empty string. Assigning an empty string stores database null
        /// instead of parsing. Any other text is converted by SetintAsString and assigned through
        /// ID.
        /// </summary>
        public virtual string s_ID
        {
            get
            {
				if (this.IsColumnNull("ID"))
					return string.Empty;
				return base.GetintAsString("ID");
            }
            
            set
            {
                if (string.Empty == value)
                	this.SetColumnNull("ID");
                else
					this.ID = base.SetintAsString("ID", value);
            }
        }

        /// <summary>
        /// Same string mapping as s_ID, applied to LEG_ID.
        /// </summary>
        public virtual string s_LEG_ID
        {
            get
            {
				if (this.IsColumnNull("LEG_ID"))
					return string.Empty;
				return base.GetintAsString("LEG_ID");
            }
            
            set
            {
                if (string.Empty == value)
                	this.SetColumnNull("LEG_ID");
                else
					this.LEG_ID = base.SetintAsString("LEG_ID", value);
            }
        }

        /// <summary>
        /// Same string mapping as s_ID, applied to PERSON_ID.
        /// </summary>
        public virtual string s_PERSON_ID
        {
            get
            {
				if (this.IsColumnNull("PERSON_ID"))
					return string.Empty;
				return base.GetintAsString("PERSON_ID");
            }
            
            set
            {
                if (string.Empty == value)
                	this.SetColumnNull("PERSON_ID");
                else
					this.PERSON_ID = base.SetintAsString("PERSON_ID", value);
            }
        }

        /// <summary>
        /// Same string mapping for the DateTime column, converted through SetDateTimeAsString.
        /// </summary>
        public virtual string s_ROWVERSION
        {
            get
            {
				if (this.IsColumnNull("ROWVERSION"))
					return string.Empty;
				return base.GetDateTimeAsString("ROWVERSION");
            }
            
            set
            {
                if (string.Empty == value)
                	this.SetColumnNull("ROWVERSION");
                else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
            }
        }


		#endregion
		
		#region Where Clause
        /// <summary>
        /// Created on first read and reused until FlushData clears it, so cached filters stay with
        /// this entity.
        /// </summary>
        public _LEG_PERSON.WhereClause Where
        {
            get
            {
                if(_whereClause == null)
                {
                    _whereClause = new _LEG_PERSON.WhereClause(this);
                }
        
                return _whereClause;
            }
        }
       
		/// <summary>
		/// Null until Where is first read, and null again after FlushData.
		/// </summary>
		private _LEG_PERSON.WhereClause _whereClause = null;
		#endregion
		
        #region Aggregate Clause
        /// <summary>
        /// Created on first read and reused until FlushData clears it.
        /// </summary>
        public _LEG_PERSON.AggregateClause Aggregate
        {
            get
            {
                if(_aggregateClause == null)
                {
                    _aggregateClause = new _LEG_PERSON.AggregateClause(this);
                }
        
                return _aggregateClause;
            }
        }
       
		private _LEG_PERSON.AggregateClause _aggregateClause = null;
		#endregion
		
		#endregion

		#endregion
		
		#region Query Logic
		
		#region GetInsertCommand
		
		/// <summary>
		/// The four placeholders are filled positionally from the parameters CreateParameters adds,
		/// in ID, LEG_ID, PERSON_ID, ROWVERSION order.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_LEG_PERSON (?,?,?,?)";
            // After CreateParameters, the ID parameter is looked up by its @ name and made
            // InputOutput, so the value the insert procedure returns for ID can be written back to
            // the row's ID column.
            CreateParameters(cmd);
			
			// make the output parameters go to the parameter list.
            ((FbParameter)cmd.Parameters["@" + _LEG_PERSON.PropertyNames.ID]).Direction = ParameterDirection.InputOutput;
			
			return cmd;
		}
		
		#endregion
		
		#region GetUpdateCommand

		/// <summary>
		/// Uses the same four parameters as insert, all input only, so the update procedure
		/// receives the row's current values including ROWVERSION.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_LEG_PERSON (?,?,?,?)";
			CreateParameters(cmd);
			
			return cmd;
		}
        		
		#endregion
		
		#region GetDeleteCommand

		/// <summary>
		/// The delete procedure takes only ID, bound to the row's ID column.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_LEG_PERSON (?)";
			FbParameter p;
            p = cmd.Parameters.Add(_LEG_PERSON.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		
		#endregion

    	#region CreateParameters
		
		/// <summary>
		/// Each parameter is a fresh FbParameter from the Parameters class. SourceColumn ties it to
		/// the matching DataRow column, and DataRowVersion.Current sends the row's current value.
		/// The add order must match the positional placeholders of both insert and update, so
		/// reordering shifts values into the wrong procedure arguments.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter p;
            p = cmd.Parameters.Add(_LEG_PERSON.Parameters.ID);
            p.SourceColumn = "ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG_PERSON.Parameters.LEG_ID);
            p.SourceColumn = "LEG_ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG_PERSON.Parameters.PERSON_ID);
            p.SourceColumn = "PERSON_ID";
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(_LEG_PERSON.Parameters.ROWVERSION);
            p.SourceColumn = "ROWVERSION";
            p.SourceVersion = DataRowVersion.Current;
		
			return cmd;
		}

        #endregion
        
        #region WhereClause

        public class WhereClause
        {
            #region Constructor

            /// <summary>
            /// Keeps the entity so parameters can be added to its Query.
            /// </summary>
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            #endregion
            		
            #region TearOff's
            
            /// <summary>
            /// One tear-off object per clause, created on first read.
            /// </summary>
            public _LEG_PERSON.WhereClause.TearOffWhereParameter TearOff
            {
                get
                {
                    if(_tearOff == null)
                    {
                        _tearOff = new _LEG_PERSON.WhereClause.TearOffWhereParameter(this);
                    }

                    return _tearOff;
                }
            }

            #region TearOffWhereParameter Class
            
            /// <summary>
            /// Every read of a property here creates a new WhereParameter and adds it to the
            /// entity's Query, so reading ID twice adds two ID filters. The cached properties on
            /// WhereClause avoid this.
            /// </summary>
            public class TearOffWhereParameter
            {
                public TearOffWhereParameter(_LEG_PERSON.WhereClause clause)
                {
                    this._clause = clause;
                }

                #region ID
                
                public WhereParameter ID
                {
                    get
                    {
					    WhereParameter where;
					    where = new WhereParameter("ID", _LEG_PERSON.Parameters.ID);
					    this._clause._entity.Query.AddWhereParameter(where);
					    return where;
                    }
                }
                #endregion

                #region LEG_ID
                
                public WhereParameter LEG_ID
                {
                    get
                    {
					    WhereParameter where;
					    where = new WhereParameter("LEG_ID", _LEG_PERSON.Parameters.LEG_ID);
					    this._clause._entity.Query.AddWhereParameter(where);
					    return where;
                    }
                }
                #endregion

                #region PERSON_ID
                
                public WhereParameter PERSON_ID
                {
                    get
                    {
					    WhereParameter where;
					    where = new WhereParameter("PERSON_ID", _LEG_PERSON.Parameters.PERSON_ID);
					    this._clause._entity.Query.AddWhereParameter(where);
					    return where;
                    }
                }
                #endregion

                #region ROWVERSION
                
                public WhereParameter ROWVERSION
                {
                    get
                    {
					    WhereParameter where;
					    where = new WhereParameter("ROWVERSION", _LEG_PERSON.Parameters.ROWVERSION);
					    this._clause._entity.Query.AddWhereParameter(where);
					    return where;
                    }
                }
                #endregion

                private _LEG_PERSON.WhereClause _clause;
            }
            #endregion

			#endregion

        	#region ID
        	
            /// <summary>
            /// The first read adds an ID filter through TearOff.ID. Later reads return the same
            /// parameter without adding another, until WhereClauseReset clears the cache.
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

			#endregion
			
        	#region LEG_ID
        	
            /// <summary>
            /// Same caching as ID, for the LEG_ID filter.
            /// </summary>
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

			#endregion
			
        	#region PERSON_ID
        	
            /// <summary>
            /// Same caching as ID, for the PERSON_ID filter.
            /// </summary>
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

			#endregion
			
        	#region ROWVERSION
        	
            /// <summary>
            /// Same caching as ID, for the ROWVERSION filter.
            /// </summary>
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

			#endregion

			/// <summary>
			/// Both steps are needed. Clearing only the cache would leave the old filters in the
			/// Query. Flushing only the Query would leave cached parameters that later reads return
			/// without adding them again.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_LEG_ID_W = null;
				_PERSON_ID_W = null;
				_ROWVERSION_W = null;

				this._entity.Query.FlushWhereParameters();
			}
            #region Where Members
			
            private WhereParameter _ID_W = null;
            private WhereParameter _LEG_ID_W = null;
            private WhereParameter _PERSON_ID_W = null;
            private WhereParameter _ROWVERSION_W = null;

            /// <summary>
            /// Typed as BusinessEntity, so only base members such as Query are used through it.
            /// </summary>
            private BusinessEntity _entity;
            private _LEG_PERSON.WhereClause.TearOffWhereParameter _tearOff;
            #endregion
        }
        
        #endregion
        
        #region AggregateClause

        /// <summary>
        /// Mirrors WhereClause for aggregates: tear-off reads add a new AggregateParameter each
        /// time, while the properties below cache one parameter per column.
        /// </summary>
        public class AggregateClause
        {
            #region Constructor

            public AggregateClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            #endregion
            		
            #region TearOff's
            
            public _LEG_PERSON.AggregateClause.TearOffAggregateParameter TearOff
            {
                get
                {
                    if(_tearOff == null)
                    {
                        _tearOff = new _LEG_PERSON.AggregateClause.TearOffAggregateParameter(this);
                    }

                    return _tearOff;
                }
            }

            #region TearOffAggregateParameter Class
            
            /// <summary>
            /// Each property read creates a new AggregateParameter and adds it to the entity's
            /// Query.
            /// </summary>
            public class TearOffAggregateParameter
            {
                public TearOffAggregateParameter(_LEG_PERSON.AggregateClause clause)
                {
                    this._clause = clause;
                }

                #region ID
                
                public AggregateParameter ID
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("ID", _LEG_PERSON.Parameters.ID);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
                #endregion

                #region LEG_ID
                
                public AggregateParameter LEG_ID
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("LEG_ID", _LEG_PERSON.Parameters.LEG_ID);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
                #endregion

                #region PERSON_ID
                
                public AggregateParameter PERSON_ID
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("PERSON_ID", _LEG_PERSON.Parameters.PERSON_ID);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
                #endregion

                #region ROWVERSION
                
                public AggregateParameter ROWVERSION
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("ROWVERSION", _LEG_PERSON.Parameters.ROWVERSION);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
                #endregion

                private _LEG_PERSON.AggregateClause _clause;
            }
            #endregion

			#endregion
		
			#region ID
			
			/// <summary>
			/// The first read adds an ID aggregate through TearOff.ID and caches it; later reads
			/// reuse it.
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
			
			#endregion
						
			#region LEG_ID
			
			/// <summary>
			/// Same caching as ID, for LEG_ID.
			/// </summary>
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
			
			#endregion
						
			#region PERSON_ID
			
			/// <summary>
			/// Same caching as ID, for PERSON_ID.
			/// </summary>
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
			
			#endregion
						
			#region ROWVERSION
			
			/// <summary>
			/// Same caching as ID, for ROWVERSION.
			/// </summary>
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
			
			#endregion
						
			/// <summary>
			/// Clears the cached aggregates and flushes them from the Query together, for the same
			/// reason as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_LEG_ID_W = null;
				_PERSON_ID_W = null;
				_ROWVERSION_W = null;

				this._entity.Query.FlushAggregateParameters();
			}
			
			#region Aggregate Members
			
			private AggregateParameter _ID_W = null;
			private AggregateParameter _LEG_ID_W = null;
			private AggregateParameter _PERSON_ID_W = null;
			private AggregateParameter _ROWVERSION_W = null;

            private BusinessEntity _entity;
			private _LEG_PERSON.AggregateClause.TearOffAggregateParameter _tearOff;
			
			#endregion
		}
		
		#endregion
		
        #region ColumnNames

        /// <summary>
        /// Every column constant equals the matching PropertyNames constant, so both lookups map
        /// each of the four names to itself.
        /// </summary>
        public class ColumnNames
        { 
            public const string ID = "ID";
            public const string LEG_ID = "LEG_ID";
            public const string PERSON_ID = "PERSON_ID";
            public const string ROWVERSION = "ROWVERSION";

            /// <summary>
            /// The table is built on the first call and shared afterwards. An unknown name returns
            /// null, because the Hashtable indexer returns null for a missing key.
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

			/// <summary>
			/// Static, so one table serves all instances.
			/// </summary>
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
            /// Reverse lookup, built lazily the same way; an unknown property name returns null.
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
        /// Names of the s_ string properties, for code that refers to them by name.
        /// </summary>
        public class StringPropertyNames
        {
            public const string ID = "s_ID";
            public const string LEG_ID = "s_LEG_ID";
            public const string PERSON_ID = "s_PERSON_ID";
            public const string ROWVERSION = "s_ROWVERSION";
        }
        #endregion

		#region Parameters

		/// <summary>
		/// Each getter returns a new FbParameter named with @ and the column name, so every command
		/// gets its own instance. ID, LEG_ID and PERSON_ID share one type code, and ROWVERSION uses
		/// another.
		/// </summary>
		protected class Parameters
		{

            public static FbParameter ID
            {
                get
                {
                    return new FbParameter("@ID", (FbDbType)10, 0);
                }
            }
            public static FbParameter LEG_ID
            {
                get
                {
                    return new FbParameter("@LEG_ID", (FbDbType)10, 0);
                }
            }
            public static FbParameter PERSON_ID
            {
                get
                {
                    return new FbParameter("@PERSON_ID", (FbDbType)10, 0);
                }
            }
            /// <summary>
            /// The only parameter here with a type code differing from the int columns, matching
            /// the DateTime ROWVERSION property.
            /// </summary>
            public static FbParameter ROWVERSION
            {
                get
                {
                    return new FbParameter("@ROWVERSION", (FbDbType)15, 0);
                }
            }
   		}
		#endregion

		#endregion

    }
}

/*
 * Maps the TEAM table onto an abstract dOOdads business entity for Firebird: nine typed properties
 * read and write the columns of the current row, their s_ string twins turn empty text into
 * database nulls, and loading and saving go through stored procedures. Where and Aggregate lazily
 * build clause objects whose per-column properties register parameters on the entity's Query,
 * caching the first parameter per column until the matching reset method clears it. The insert,
 * update and delete commands add their parameters in a fixed order that must line up with the
 * positional placeholders of the procedures. ColumnNames, PropertyNames and StringPropertyNames
 * hold the name constants, plus two lookup tables that translate between column and property
 * names.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{	
	/// <summary>
	/// Abstract, so it is used through a derived class. Every column accessor, clause and command
	/// below addresses the table by the same nine column names.
	/// </summary>
	abstract public class _TEAM : FirebirdSqlEntity
	{
		/// <summary>
		/// Both clause caches start empty and are created on first access to Where or Aggregate.
		/// FlushData sets them back to null.
		/// </summary>
		private WhereClause _whereClause = null;
		private AggregateClause _aggregateClause = null;

		#region Constructor
		/// <summary>
		/// QuerySource and MappingName both name the TEAM table. Any query or mapping built by the
		/// base class therefore targets that one table.
		/// </summary>
		public _TEAM()
		{
			this.QuerySource = "TEAM";
			this.MappingName = "TEAM";
            this.Dialect = 3;
		}
		#endregion
	
		#region FlushData
		override public void AddNew()
		{
	 		base.AddNew();
		}
		
		/// <summary>
		/// The cached clause objects are dropped before the base flush. The next Where or Aggregate
		/// access then builds a new clause with an empty per-column cache, instead of reusing
		/// parameters cached before the flush.
		/// </summary>
		override public void FlushData()
		{
			_whereClause = null;
			_aggregateClause = null;
			base.FlushData();
		}
		#endregion
	
		// -----------------------------------------------------------------	
		// ADO: Stored Procedures 
		// -----------------------------------------------------------------	

		#region LoadAll
		public bool LoadAll()
		{
			// A null dictionary means the list procedure is called without input parameters.
			ListDictionary parameters = null;
		
			// The result of the base LoadFromSql call on procedure PL_TEAM is passed straight back
			// to the caller.
			return base.LoadFromSql("PL_TEAM", parameters);
		}
		#endregion
		
		#region Key Loaders
		public virtual bool LoadByPrimaryKey(int ID)
		{
		    ListDictionary parameters = new ListDictionary();
			parameters.Add(_TEAM.Parameters.ID, ID);
			return base.LoadFromSql("PK_TEAM", parameters);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Each typed property reads or writes its column through the base accessor for that type.
		/// The string literal must match the matching ColumnNames constant, because the s_ twins
		/// test nulls with the constant.
		/// </summary>
		public virtual int ID
		{
			get { return base.Getint("ID");}
			set { base.Setint("ID", value); }
		}
		
		public virtual int COMPNO
		{
			get { return base.Getint("COMPNO");}
			set { base.Setint("COMPNO", value); }
		}
		
		public virtual int TEAMNO
		{
			get { return base.Getint("TEAMNO");}
			set { base.Setint("TEAMNO", value); }
		}
		
		public virtual string CLUBNAME
		{
			get { return base.Getstring("CLUBNAME");}
			set { base.Setstring("CLUBNAME", value); }
		}
		
		public virtual string COUNTRY
		{
			get { return base.Getstring("COUNTRY");}
			set { base.Setstring("COUNTRY", value); }
		}
		
		public virtual int CHECKINGSTATUS
		{
			get { return base.Getint("CHECKINGSTATUS");}
			set { base.Setint("CHECKINGSTATUS", value); }
		}
		
		public virtual int RESULTTIME
		{
			get { return base.Getint("RESULTTIME");}
			set { base.Setint("RESULTTIME", value); }
		}
		
		public virtual int CATEGORY_ID
		{
			get { return base.Getint("CATEGORY_ID");}
			set { base.Setint("CATEGORY_ID", value); }
		}
		
		/// <summary>
		/// This is the only DateTime column. Its command parameter in Parameters is typed
		/// TimeStamp.
		/// </summary>
		public virtual DateTime ROWVERSION
		{
			get { return base.GetDateTime("ROWVERSION");}
			set { base.SetDateTime("ROWVERSION", value); }
		}
		
		#endregion
		
		#region String Properties

		/// <summary>
		/// A null column reads as string.Empty rather than as text. Callers therefore cannot tell a
		/// null from a column whose value converts to empty text.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.ID) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.ID);
			}
			set
			{
				// Only the exact empty string sets the column to null. A null reference fails this
				// test and takes the conversion branch. For example, s_ID = "" nulls the column,
				// while s_ID = "7" converts through SetintAsString and assigns 7 through the ID
				// property.
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.ID);
				else
					this.ID = base.SetintAsString(_TEAM.ColumnNames.ID, value);
			}
		}
		
		public virtual string s_COMPNO
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.COMPNO) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.COMPNO);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.COMPNO);
				else
					this.COMPNO = base.SetintAsString(_TEAM.ColumnNames.COMPNO, value);
			}
		}
		
		public virtual string s_TEAMNO
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.TEAMNO) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.TEAMNO);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.TEAMNO);
				else
					this.TEAMNO = base.SetintAsString(_TEAM.ColumnNames.TEAMNO, value);
			}
		}
		
		/// <summary>
		/// String columns go through the same null-to-empty mapping. An empty club name can
		/// therefore never be stored as text through this property; it always becomes a database
		/// null.
		/// </summary>
		public virtual string s_CLUBNAME
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.CLUBNAME) ? string.Empty : base.GetstringAsString(_TEAM.ColumnNames.CLUBNAME);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.CLUBNAME);
				else
					this.CLUBNAME = base.SetstringAsString(_TEAM.ColumnNames.CLUBNAME, value);
			}
		}
		
		public virtual string s_COUNTRY
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.COUNTRY) ? string.Empty : base.GetstringAsString(_TEAM.ColumnNames.COUNTRY);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.COUNTRY);
				else
					this.COUNTRY = base.SetstringAsString(_TEAM.ColumnNames.COUNTRY, value);
			}
		}
		
		public virtual string s_CHECKINGSTATUS
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.CHECKINGSTATUS) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.CHECKINGSTATUS);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.CHECKINGSTATUS);
				else
					this.CHECKINGSTATUS = base.SetintAsString(_TEAM.ColumnNames.CHECKINGSTATUS, value);
			}
		}
		
		public virtual string s_RESULTTIME
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.RESULTTIME) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.RESULTTIME);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.RESULTTIME);
				else
					this.RESULTTIME = base.SetintAsString(_TEAM.ColumnNames.RESULTTIME, value);
			}
		}
		
		public virtual string s_CATEGORY_ID
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.CATEGORY_ID) ? string.Empty : base.GetintAsString(_TEAM.ColumnNames.CATEGORY_ID);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.CATEGORY_ID);
				else
					this.CATEGORY_ID = base.SetintAsString(_TEAM.ColumnNames.CATEGORY_ID, value);
			}
		}
		
		/// <summary>
		/// The date text is converted by the base SetDateTimeAsString. Its accepted format is not
		/// set here.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull(_TEAM.ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(_TEAM.ColumnNames.ROWVERSION);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(_TEAM.ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(_TEAM.ColumnNames.ROWVERSION, value);
			}
		}
		
		#endregion
		
		#region WhereClause

        /// <summary>
        /// The clause is created once per entity and handed back on every later access until
        /// FlushData clears it. Parameters cached inside it therefore survive between calls.
        /// </summary>
        public _TEAM.WhereClause Where
        {
            get
            {
                if (_whereClause == null)
                {
                    _whereClause = new _TEAM.WhereClause(this);
                }

                return _whereClause;
            }
        }
       	#endregion
		
		#region WhereParameter TearOff's
		/// <summary>
		/// Holds the owning entity so that every parameter it creates can be registered on that
		/// entity's Query.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

            /// <summary>
            /// The tear-off is built lazily and, unlike the per-column cache, is not cleared by
            /// WhereClauseReset. It keeps no per-column state beyond the clause reference.
            /// </summary>
            public _TEAM.WhereClause.TearOffWhereParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new _TEAM.WhereClause.TearOffWhereParameter(this);
                    }

                    return _tearOff;
                }
            }

			#region WhereParameter TearOff's
			/// <summary>
			/// Unlike the cached properties of WhereClause, each property here builds and registers
			/// a new parameter on every read. Reading TearOff.COUNTRY twice adds two separate
			/// conditions on COUNTRY, for example to test a range.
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
						// The parameter pairs the column name with a freshly built FbParameter, so
						// no two conditions share one parameter object.
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.ID, _TEAM.Parameters.ID);	
						// Registration happens inside the getter. Merely reading the property
						// changes the query, even if the returned parameter is never given a
						// value.
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter COMPNO
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.COMPNO, _TEAM.Parameters.COMPNO);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter TEAMNO
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.TEAMNO, _TEAM.Parameters.TEAMNO);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter CLUBNAME
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.CLUBNAME, _TEAM.Parameters.CLUBNAME);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter COUNTRY
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.COUNTRY, _TEAM.Parameters.COUNTRY);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter CHECKINGSTATUS
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.CHECKINGSTATUS, _TEAM.Parameters.CHECKINGSTATUS);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter RESULTTIME
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.RESULTTIME, _TEAM.Parameters.RESULTTIME);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter CATEGORY_ID
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.CATEGORY_ID, _TEAM.Parameters.CATEGORY_ID);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter where = new WhereParameter(_TEAM.ColumnNames.ROWVERSION, _TEAM.Parameters.ROWVERSION);	
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				private _TEAM.WhereClause _clause;
			}
			#endregion
			
			#region Where Clause
			/// <summary>
			/// The first read stores the tear-off result, so Where.ID registers only one condition
			/// on ID no matter how often it is read. Example: setting Where.ID.Value and then
			/// reading Where.ID again returns that same configured parameter.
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
			
			public WhereParameter COMPNO
			{
				get 
				{
					if(_COMPNO_W == null)
					{
						_COMPNO_W = TearOff.COMPNO;
					}
					
					return _COMPNO_W;
				}
			}
			
			public WhereParameter TEAMNO
			{
				get 
				{
					if(_TEAMNO_W == null)
					{
						_TEAMNO_W = TearOff.TEAMNO;
					}
					
					return _TEAMNO_W;
				}
			}
			
			public WhereParameter CLUBNAME
			{
				get 
				{
					if(_CLUBNAME_W == null)
					{
						_CLUBNAME_W = TearOff.CLUBNAME;
					}
					
					return _CLUBNAME_W;
				}
			}
			
			public WhereParameter COUNTRY
			{
				get 
				{
					if(_COUNTRY_W == null)
					{
						_COUNTRY_W = TearOff.COUNTRY;
					}
					
					return _COUNTRY_W;
				}
			}
			
			public WhereParameter CHECKINGSTATUS
			{
				get 
				{
					if(_CHECKINGSTATUS_W == null)
					{
						_CHECKINGSTATUS_W = TearOff.CHECKINGSTATUS;
					}
					
					return _CHECKINGSTATUS_W;
				}
			}
			
			public WhereParameter RESULTTIME
			{
				get 
				{
					if(_RESULTTIME_W == null)
					{
						_RESULTTIME_W = TearOff.RESULTTIME;
					}
					
					return _RESULTTIME_W;
				}
			}
			
			public WhereParameter CATEGORY_ID
			{
				get 
				{
					if(_CATEGORY_ID_W == null)
					{
						_CATEGORY_ID_W = TearOff.CATEGORY_ID;
					}
					
					return _CATEGORY_ID_W;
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
			#endregion
						
			#region Fields
			
			private WhereParameter _ID_W = null;
			private WhereParameter _COMPNO_W = null;
			private WhereParameter _TEAMNO_W = null;
			private WhereParameter _CLUBNAME_W = null;
			private WhereParameter _COUNTRY_W = null;
			private WhereParameter _CHECKINGSTATUS_W = null;
			private WhereParameter _RESULTTIME_W = null;
			private WhereParameter _CATEGORY_ID_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private _TEAM.WhereClause.TearOffWhereParameter _tearOff = null;
			#endregion

			/// <summary>
			/// Clears all nine cached parameters together with the query's where parameters. After
			/// the reset the next Where.X read builds and registers a new parameter, instead of
			/// returning one left over from before.
			/// </summary>
			public void WhereClauseReset()
			{		
					
				_ID_W = null;
			
				_COMPNO_W = null;
			
				_TEAMNO_W = null;
			
				_CLUBNAME_W = null;
			
				_COUNTRY_W = null;
			
				_CHECKINGSTATUS_W = null;
			
				_RESULTTIME_W = null;
			
				_CATEGORY_ID_W = null;
			
				_ROWVERSION_W = null;
			
				// The flush runs after the cache is cleared, so the cache and the query's
				// parameter list are reset in the same call.
				_entity.Query.FlushWhereParameters(); 
				
			} 

			
			private BusinessEntity _entity;
		}
		#endregion
		#region Aggregate Clause
	    /// <summary>
	    /// Same lifetime as Where: one aggregate clause per entity, created on first access and
	    /// dropped by FlushData.
	    /// </summary>
	    public _TEAM.AggregateClause Aggregate
	    {
	        get
	        {
	            if (_aggregateClause == null)
	            {
	                _aggregateClause = new _TEAM.AggregateClause(this);
	            }
	
	            return _aggregateClause;
	        }
	    }
	    #endregion
		
		#region AggregateParameter TearOff's
		/// <summary>
		/// Mirrors WhereClause, but registers AggregateParameter objects through
		/// AddAggregateParameter instead of where conditions.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

            public _TEAM.AggregateClause.TearOffAggregateParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new _TEAM.AggregateClause.TearOffAggregateParameter(this);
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
						// As with the where tear-off, every read adds a new aggregate on the
						// column. Two reads of TearOff.ID therefore yield two aggregates over ID.
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.ID, _TEAM.Parameters.ID);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter COMPNO
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.COMPNO, _TEAM.Parameters.COMPNO);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter TEAMNO
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.TEAMNO, _TEAM.Parameters.TEAMNO);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter CLUBNAME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.CLUBNAME, _TEAM.Parameters.CLUBNAME);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter COUNTRY
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.COUNTRY, _TEAM.Parameters.COUNTRY);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter CHECKINGSTATUS
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.CHECKINGSTATUS, _TEAM.Parameters.CHECKINGSTATUS);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter RESULTTIME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.RESULTTIME, _TEAM.Parameters.RESULTTIME);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter CATEGORY_ID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.CATEGORY_ID, _TEAM.Parameters.CATEGORY_ID);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_TEAM.ColumnNames.ROWVERSION, _TEAM.Parameters.ROWVERSION);	
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				private _TEAM.AggregateClause _clause;
			}
			#endregion
			
			#region Aggregate Clause
			/// <summary>
			/// Caches the first aggregate per column in a field with the _W suffix. Repeated reads
			/// of Aggregate.ID register only one aggregate until AggregateClauseReset runs.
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
			
			public AggregateParameter COMPNO
			{
				get 
				{
					if(_COMPNO_W == null)
					{
						_COMPNO_W = TearOff.COMPNO;
					}
					
					return _COMPNO_W;
				}
			}
			
			public AggregateParameter TEAMNO
			{
				get 
				{
					if(_TEAMNO_W == null)
					{
						_TEAMNO_W = TearOff.TEAMNO;
					}
					
					return _TEAMNO_W;
				}
			}
			
			public AggregateParameter CLUBNAME
			{
				get 
				{
					if(_CLUBNAME_W == null)
					{
						_CLUBNAME_W = TearOff.CLUBNAME;
					}
					
					return _CLUBNAME_W;
				}
			}
			
			public AggregateParameter COUNTRY
			{
				get 
				{
					if(_COUNTRY_W == null)
					{
						_COUNTRY_W = TearOff.COUNTRY;
					}
					
					return _COUNTRY_W;
				}
			}
			
			public AggregateParameter CHECKINGSTATUS
			{
				get 
				{
					if(_CHECKINGSTATUS_W == null)
					{
						_CHECKINGSTATUS_W = TearOff.CHECKINGSTATUS;
					}
					
					return _CHECKINGSTATUS_W;
				}
			}
			
			public AggregateParameter RESULTTIME
			{
				get 
				{
					if(_RESULTTIME_W == null)
					{
						_RESULTTIME_W = TearOff.RESULTTIME;
					}
					
					return _RESULTTIME_W;
				}
			}
			
			public AggregateParameter CATEGORY_ID
			{
				get 
				{
					if(_CATEGORY_ID_W == null)
					{
						_CATEGORY_ID_W = TearOff.CATEGORY_ID;
					}
					
					return _CATEGORY_ID_W;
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
			#endregion
						
			#region Fields		
			
			private AggregateParameter _ID_W = null;
			private AggregateParameter _COMPNO_W = null;
			private AggregateParameter _TEAMNO_W = null;
			private AggregateParameter _CLUBNAME_W = null;
			private AggregateParameter _COUNTRY_W = null;
			private AggregateParameter _CHECKINGSTATUS_W = null;
			private AggregateParameter _RESULTTIME_W = null;
			private AggregateParameter _CATEGORY_ID_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private _TEAM.AggregateClause.TearOffAggregateParameter _tearOff = null;
			#endregion

			/// <summary>
			/// Clears the nine cached aggregates, then flushes the query's aggregate list, so the
			/// next Aggregate.X read registers anew.
			/// </summary>
			public void AggregateClauseReset()
			{		
					
				_ID_W = null;
			
				_COMPNO_W = null;
			
				_TEAMNO_W = null;
			
				_CLUBNAME_W = null;
			
				_COUNTRY_W = null;
			
				_CHECKINGSTATUS_W = null;
			
				_RESULTTIME_W = null;
			
				_CATEGORY_ID_W = null;
			
				_ROWVERSION_W = null;
			
				_entity.Query.FlushAggregateParameters(); 
				
			} 

			
			private BusinessEntity _entity;
		}
		#endregion
		
		#region Command Objects
				
		/// <summary>
		/// Insert runs PI_TEAM with the nine parameters that CreateParameters adds, each bound to
		/// its column in the row's current version.
		/// </summary>
		override protected IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The nine question marks are positional, so they bind to the nine parameters in the
			// order CreateParameters adds them.
			cmd.CommandText = "EXECUTE PROCEDURE PI_TEAM (?,?,?,?,?,?,?,?,?)";

			CreateParameters(cmd);
			
			// The parameter is found by name because each Parameters getter returns a new object.
			// The instance built here is not the one in the collection; only its ParameterName
			// "@ID" matches.
			FbParameter p = cmd.Parameters[((DbParameter)_TEAM.Parameters.ID).ParameterName];
			// With InputOutput, a value the procedure returns for ID can be written back into the
			// row's ID column through SourceColumn.
			p.Direction = ParameterDirection.InputOutput;

			return cmd;
		}
	
		/// <summary>
		/// Update sends the same nine parameters as insert, all input only, so the procedure
		/// receives every column of the current row, including ROWVERSION.
		/// </summary>
		override protected IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_TEAM (?,?,?,?,?,?,?,?,?)";

			CreateParameters(cmd);
			
	
			return cmd;
		}
		
		/// <summary>
		/// Delete passes only the key. Its single placeholder matches the single parameter added
		/// below.
		/// </summary>
		override protected IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			 
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_TEAM (?)";
			
			FbParameter p;
						
			// Bound to the current version of ID. The value sent is the key as the row holds it at
			// the time of the delete.
			p = cmd.Parameters.Add(_TEAM.Parameters.ID);
			p.SourceColumn = _TEAM.ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
		
			return cmd;
		}
		
		/// <summary>
		/// Adds the nine column parameters in declaration order: ID, COMPNO, TEAMNO, CLUBNAME,
		/// COUNTRY, CHECKINGSTATUS, RESULTTIME, CATEGORY_ID, ROWVERSION. Inserting or moving a
		/// column here shifts every positional binding after it.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			// SourceColumn ties each parameter to its DataRow column, and DataRowVersion.Current
			// takes the value as edited rather than as loaded.
			p = cmd.Parameters.Add(_TEAM.Parameters.ID);
			p.SourceColumn = _TEAM.ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.COMPNO);
			p.SourceColumn = _TEAM.ColumnNames.COMPNO;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.TEAMNO);
			p.SourceColumn = _TEAM.ColumnNames.TEAMNO;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.CLUBNAME);
			p.SourceColumn = _TEAM.ColumnNames.CLUBNAME;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.COUNTRY);
			p.SourceColumn = _TEAM.ColumnNames.COUNTRY;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.CHECKINGSTATUS);
			p.SourceColumn = _TEAM.ColumnNames.CHECKINGSTATUS;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.RESULTTIME);
			p.SourceColumn = _TEAM.ColumnNames.RESULTTIME;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.CATEGORY_ID);
			p.SourceColumn = _TEAM.ColumnNames.CATEGORY_ID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_TEAM.Parameters.ROWVERSION);
			p.SourceColumn = _TEAM.ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;
	
			return cmd;
		}
	
		#endregion
		
    	#region Stored Procedure Parameters
    	
    	/// <summary>
    	/// Each property is a factory that returns a new FbParameter on every read. Commands and
    	/// where clauses never share one instance, so setting a value or direction on one cannot
    	/// leak into another.
    	/// </summary>
    	protected class Parameters
		{
            public static FbParameter ID
            {
                // Integer columns pass size 0. Only the VarChar parameters carry a length.
                get { return new FbParameter("@ID", FbDbType.Integer, 0); }
            }
            
            public static FbParameter COMPNO
            {
                get { return new FbParameter("@COMPNO", FbDbType.Integer, 0); }
            }
            
            public static FbParameter TEAMNO
            {
                get { return new FbParameter("@TEAMNO", FbDbType.Integer, 0); }
            }
            
            public static FbParameter CLUBNAME
            {
                // A size of 50 is set for the club name parameter.
                get { return new FbParameter("@CLUBNAME", FbDbType.VarChar, 50); }
            }
            
            public static FbParameter COUNTRY
            {
                // The country parameter is sized 30, smaller than the club name.
                get { return new FbParameter("@COUNTRY", FbDbType.VarChar, 30); }
            }
            
            public static FbParameter CHECKINGSTATUS
            {
                get { return new FbParameter("@CHECKINGSTATUS", FbDbType.Integer, 0); }
            }
            
            public static FbParameter RESULTTIME
            {
                get { return new FbParameter("@RESULTTIME", FbDbType.Integer, 0); }
            }
            
            public static FbParameter CATEGORY_ID
            {
                get { return new FbParameter("@CATEGORY_ID", FbDbType.Integer, 0); }
            }
            
            public static FbParameter ROWVERSION
            {
                get { return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0); }
            }
            
		}
		#endregion
		
		#region ColumnNames
		
		public class ColumnNames
		{ 
            public const string ID = "ID";
            public const string COMPNO = "COMPNO";
            public const string TEAMNO = "TEAMNO";
            public const string CLUBNAME = "CLUBNAME";
            public const string COUNTRY = "COUNTRY";
            public const string CHECKINGSTATUS = "CHECKINGSTATUS";
            public const string RESULTTIME = "RESULTTIME";
            public const string CATEGORY_ID = "CATEGORY_ID";
            public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// Builds the column-to-property table on first call and keeps it in a static field
			/// shared by every instance. Here each column maps to a property of the same name, for
			/// example "RESULTTIME" to "RESULTTIME".
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _TEAM.PropertyNames.ID;
					ht[COMPNO] = _TEAM.PropertyNames.COMPNO;
					ht[TEAMNO] = _TEAM.PropertyNames.TEAMNO;
					ht[CLUBNAME] = _TEAM.PropertyNames.CLUBNAME;
					ht[COUNTRY] = _TEAM.PropertyNames.COUNTRY;
					ht[CHECKINGSTATUS] = _TEAM.PropertyNames.CHECKINGSTATUS;
					ht[RESULTTIME] = _TEAM.PropertyNames.RESULTTIME;
					ht[CATEGORY_ID] = _TEAM.PropertyNames.CATEGORY_ID;
					ht[ROWVERSION] = _TEAM.PropertyNames.ROWVERSION;

				}
				// A name that is not in the table returns null, because the Hashtable indexer
				// yields null for a missing key and the cast keeps it.
				return (string)ht[columnName];
			}

			static private Hashtable ht = null;
        }
		#endregion
		
		#region PropertyNames
		
		public class PropertyNames
		{ 
            public const string ID = "ID";
            public const string COMPNO = "COMPNO";
            public const string TEAMNO = "TEAMNO";
            public const string CLUBNAME = "CLUBNAME";
            public const string COUNTRY = "COUNTRY";
            public const string CHECKINGSTATUS = "CHECKINGSTATUS";
            public const string RESULTTIME = "RESULTTIME";
            public const string CATEGORY_ID = "CATEGORY_ID";
            public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// The reverse lookup from property to column, built lazily in the same way. An unknown
			/// name returns null, and so does an s_ name such as "s_ID".
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _TEAM.ColumnNames.ID;
					ht[COMPNO] = _TEAM.ColumnNames.COMPNO;
					ht[TEAMNO] = _TEAM.ColumnNames.TEAMNO;
					ht[CLUBNAME] = _TEAM.ColumnNames.CLUBNAME;
					ht[COUNTRY] = _TEAM.ColumnNames.COUNTRY;
					ht[CHECKINGSTATUS] = _TEAM.ColumnNames.CHECKINGSTATUS;
					ht[RESULTTIME] = _TEAM.ColumnNames.RESULTTIME;
					ht[CATEGORY_ID] = _TEAM.ColumnNames.CATEGORY_ID;
					ht[ROWVERSION] = _TEAM.ColumnNames.ROWVERSION;

				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
        }		
		#endregion

		#region StringPropertyNames
		
		/// <summary>
		/// Gives the names of the s_ string properties as constants. Unlike the other two name
		/// classes, it has no lookup table.
		/// </summary>
		public class StringPropertyNames
		{ 
            public const string ID = "s_ID";
            public const string COMPNO = "s_COMPNO";
            public const string TEAMNO = "s_TEAMNO";
            public const string CLUBNAME = "s_CLUBNAME";
            public const string COUNTRY = "s_COUNTRY";
            public const string CHECKINGSTATUS = "s_CHECKINGSTATUS";
            public const string RESULTTIME = "s_RESULTTIME";
            public const string CATEGORY_ID = "s_CATEGORY_ID";
            public const string ROWVERSION = "s_ROWVERSION";

        }		
		#endregion	
    }
}

/*
 * Maps the CATEGORY table of a Firebird database onto a dOOdads business entity that derived
 * classes build on. Typed properties and their string-form twins read and write the current row's
 * columns by name. Nested clause classes add where and aggregate conditions to the entity's Query,
 * and insert, update and delete are built as EXECUTE PROCEDURE commands whose positional
 * parameters are bound to row columns. The Where and Aggregate clause objects are cached on the
 * entity until FlushData drops them, and ColumnNames and PropertyNames translate between the two
 * naming schemes through lazily filled static tables.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so it is only used through a derived class. Every column appears several times: as
	/// a typed property, an s_ string property, a where and an aggregate accessor, a bound command
	/// parameter, an FbParameter factory and a name constant. Adding or renaming a column means
	/// changing each of these together, and the procedure signatures as well.
	/// </summary>
	public abstract class _CATEGORY : FirebirdSqlEntity
	{
		/// <summary>
		/// Sets QuerySource and MappingName to the same table name, CATEGORY, and sets the base
		/// class's Dialect to 3. All three are set before any load or save can run on the instance.
		/// </summary>
		public _CATEGORY()
		{
			this.QuerySource = "CATEGORY";
			this.MappingName = "CATEGORY";
            Dialect = 3;
		}

        /// <summary>
        /// Forwards to the base AddNew without setting any column, so a new row's columns hold
        /// whatever the base gives them until the typed or s_ setters are called.
        /// </summary>
        public override void AddNew()
        {
            base.AddNew();
        }

        /// <summary>
        /// Clears this entity's cached clause objects before handing the rest of the flush to the
        /// base class.
        /// </summary>
        public override void FlushData()
        {
            // Dropping both references means the next read of Where or Aggregate builds a new
            // clause with empty per-column caches. Without this, cached WhereParameter or
            // AggregateParameter objects from before the flush would still be handed out.
            this._whereClause = null;
            this._aggregateClause = null;
            base.FlushData();
        }

        /// <summary>
        /// Loads every row by passing the name PL_CATEGORY to the base LoadFromSql. The bool it
        /// returns comes straight from that call.
        /// </summary>
        public  bool LoadAll()
        {
            // A null parameter dictionary, not an empty one, is passed because the named routine
            // takes no arguments.
            ListDictionary parameters = null;
            return base.LoadFromSql("PL_CATEGORY", parameters);
        }

        public virtual bool LoadByPrimaryKey(int ID)
        {
            ListDictionary parameters = new ListDictionary();
            // Parameters.ID builds a new FbParameter on every read, so the dictionary key here is
            // a fresh Integer parameter named @ID, paired with the int passed in. For example,
            // LoadByPrimaryKey(7) sends one entry: @ID with the value 7.
            parameters.Add(_CATEGORY.Parameters.ID, ID);
            return base.LoadFromSql("PK_CATEGORY", parameters);
        }

		#region Where Clause
        /// <summary>
        /// Builds filter conditions for the owning entity. Each per-column property lazily creates
        /// one WhereParameter, registers it with the entity's Query and keeps it, so repeated reads
        /// in one query refer to the same condition.
        /// </summary>
        public class WhereClause
        {
            /// <summary>
            /// The entity passed here is the one whose Query receives every condition this clause
            /// and its tear-off create. The Where property on _CATEGORY passes itself.
            /// </summary>
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
			
            /// <summary>
            /// Created on first read and reused afterwards. The tear-off holds no per-column state
            /// of its own, so one instance per clause is enough.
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
            /// Unlike the cached properties on WhereClause, every getter here creates and registers
            /// a new condition on each read. This is the way to put more than one condition on the
            /// same column.
            /// </summary>
            public class TearOffWhereParameter
            {
                public TearOffWhereParameter(WhereClause clause)
                {
                    this._clause = clause;
                }
				
			
                /// <summary>
                /// Reading this property twice adds two separate ID conditions to the entity's
                /// Query. The same holds for every tear-off getter below.
                /// </summary>
                public WhereParameter ID
                {
                    get
                    {
                        // The first argument is the column name used in the filter. The second is
                        // a fresh FbParameter from Parameters that carries the Firebird type and
                        // size.
                        WhereParameter where = new WhereParameter("ID", _CATEGORY.Parameters.ID);
                        // Registration happens as a side effect of reading the property. Code that
                        // only inspects the property still adds a condition to the query.
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// The condition is typed as VarChar with size 20, matching the NAME parameter
                /// declared in Parameters.
                /// </summary>
                public WhereParameter NAME
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("NAME", _CATEGORY.Parameters.NAME);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// STARTINGINTERVAL is declared as VarChar of size 8, so a condition on it compares
                /// text, not a time or number value.
                /// </summary>
                public WhereParameter STARTINGINTERVAL
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("STARTINGINTERVAL", _CATEGORY.Parameters.STARTINGINTERVAL);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// FEEAMOUNT conditions use the Double parameter type, as do LATEFEEAMOUNT
                /// conditions below.
                /// </summary>
                public WhereParameter FEEAMOUNT
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("FEEAMOUNT", _CATEGORY.Parameters.FEEAMOUNT);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter PENALTY
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("PENALTY", _CATEGORY.Parameters.PENALTY);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter LATEFEEAMOUNT
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("LATEFEEAMOUNT", _CATEGORY.Parameters.LATEFEEAMOUNT);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter PRIZEAMOUNT
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("PRIZEAMOUNT", _CATEGORY.Parameters.PRIZEAMOUNT);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// CORRESPONDING_LICREG_NAME is the widest text column here, declared as VarChar of
                /// size 50.
                /// </summary>
                public WhereParameter CORRESPONDING_LICREG_NAME
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("CORRESPONDING_LICREG_NAME", _CATEGORY.Parameters.CORRESPONDING_LICREG_NAME);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// GENDER is filtered as an Integer, in line with the int typed property. The
                /// meaning of its values is not defined in this class.
                /// </summary>
                public WhereParameter GENDER
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("GENDER", _CATEGORY.Parameters.GENDER);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter AGEMIN
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("AGEMIN", _CATEGORY.Parameters.AGEMIN);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter AGEMAX
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("AGEMAX", _CATEGORY.Parameters.AGEMAX);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter STATUS
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("STATUS", _CATEGORY.Parameters.STATUS);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter ORDERNUMBER
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("ORDERNUMBER", _CATEGORY.Parameters.ORDERNUMBER);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// ROWVERSION conditions use the TimeStamp parameter type, matching the DateTime
                /// typed property.
                /// </summary>
                public WhereParameter ROWVERSION
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("ROWVERSION", _CATEGORY.Parameters.ROWVERSION);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter TIMING_MODE
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("TIMING_MODE", _CATEGORY.Parameters.TIMING_MODE);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter VACANT_PLACE_COUNT
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("VACANT_PLACE_COUNT", _CATEGORY.Parameters.VACANT_PLACE_COUNT);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// COMPETITION_ID is filtered as a plain Integer. No relation to another table is
                /// declared here.
                /// </summary>
                public WhereParameter COMPETITION_ID
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("COMPETITION_ID", _CATEGORY.Parameters.COMPETITION_ID);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter RELAY_LEG_AMOUNT
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("RELAY_LEG_AMOUNT", _CATEGORY.Parameters.RELAY_LEG_AMOUNT);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// LEG_FINISH_ENDTIME and RELAY_MASS_STARTTIME are declared with the Time parameter
                /// type, matching their TimeSpan properties.
                /// </summary>
                public WhereParameter LEG_FINISH_ENDTIME
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("LEG_FINISH_ENDTIME", _CATEGORY.Parameters.LEG_FINISH_ENDTIME);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                public WhereParameter RELAY_MASS_STARTTIME
                {
                    get
                    {
                        WhereParameter where = new WhereParameter("RELAY_MASS_STARTTIME", _CATEGORY.Parameters.RELAY_MASS_STARTTIME);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }
		
                /// <summary>
                /// Back reference the getters use to reach the owning clause's private _entity
                /// field. A nested class may read the private members of its containing class.
                /// </summary>
                private _CATEGORY.WhereClause _clause;
            }
            #endregion

			
            /// <summary>
            /// Cached accessor. The first read takes a new condition from TearOff.ID, which also
            /// registers it on the query. Later reads return that same object, so setting its value
            /// again changes the existing condition instead of adding another one.
            /// </summary>
            public WhereParameter ID
            {
                get 
                {
                    // The null test is the only thing that stops a duplicate registration. After
                    // WhereClauseReset sets the field back to null, the next read registers a new
                    // condition.
                    if(_ID_W == null)
                    {
                        _ID_W = TearOff.ID;
                    }

                    return _ID_W;
				}
            }
		
            /// <summary>
            /// Same caching pattern as ID. NAME conditions carry a VarChar parameter of size 20.
            /// </summary>
            public WhereParameter NAME
            {
                get 
                {
                    if(_NAME_W == null)
                    {
                        _NAME_W = TearOff.NAME;
                    }

                    return _NAME_W;
				}
            }
		
            /// <summary>
            /// Caches the single STARTINGINTERVAL condition for this clause. Its value is compared
            /// as text of up to 8 characters.
            /// </summary>
            public WhereParameter STARTINGINTERVAL
            {
                get 
                {
                    if(_STARTINGINTERVAL_W == null)
                    {
                        _STARTINGINTERVAL_W = TearOff.STARTINGINTERVAL;
                    }

                    return _STARTINGINTERVAL_W;
				}
            }
		
            /// <summary>
            /// Caches the FEEAMOUNT condition. Its Double parameter means a value of 12.5 is passed
            /// as a number, not as text.
            /// </summary>
            public WhereParameter FEEAMOUNT
            {
                get 
                {
                    if(_FEEAMOUNT_W == null)
                    {
                        _FEEAMOUNT_W = TearOff.FEEAMOUNT;
                    }

                    return _FEEAMOUNT_W;
				}
            }
		
            public WhereParameter PENALTY
            {
                get 
                {
                    if(_PENALTY_W == null)
                    {
                        _PENALTY_W = TearOff.PENALTY;
                    }

                    return _PENALTY_W;
				}
            }
		
            public WhereParameter LATEFEEAMOUNT
            {
                get 
                {
                    if(_LATEFEEAMOUNT_W == null)
                    {
                        _LATEFEEAMOUNT_W = TearOff.LATEFEEAMOUNT;
                    }

                    return _LATEFEEAMOUNT_W;
				}
            }
		
            public WhereParameter PRIZEAMOUNT
            {
                get 
                {
                    if(_PRIZEAMOUNT_W == null)
                    {
                        _PRIZEAMOUNT_W = TearOff.PRIZEAMOUNT;
                    }

                    return _PRIZEAMOUNT_W;
				}
            }
		
            public WhereParameter CORRESPONDING_LICREG_NAME
            {
                get 
                {
                    if(_CORRESPONDING_LICREG_NAME_W == null)
                    {
                        _CORRESPONDING_LICREG_NAME_W = TearOff.CORRESPONDING_LICREG_NAME;
                    }

                    return _CORRESPONDING_LICREG_NAME_W;
				}
            }
		
            /// <summary>
            /// Caches the GENDER condition. A second, independent GENDER condition can only be
            /// added through TearOff.GENDER.
            /// </summary>
            public WhereParameter GENDER
            {
                get 
                {
                    if(_GENDER_W == null)
                    {
                        _GENDER_W = TearOff.GENDER;
                    }

                    return _GENDER_W;
				}
            }
		
            /// <summary>
            /// AGEMIN and AGEMAX are separate columns, so a range over both uses this cached
            /// property and AGEMAX together, each holding one condition.
            /// </summary>
            public WhereParameter AGEMIN
            {
                get 
                {
                    if(_AGEMIN_W == null)
                    {
                        _AGEMIN_W = TearOff.AGEMIN;
                    }

                    return _AGEMIN_W;
				}
            }
		
            public WhereParameter AGEMAX
            {
                get 
                {
                    if(_AGEMAX_W == null)
                    {
                        _AGEMAX_W = TearOff.AGEMAX;
                    }

                    return _AGEMAX_W;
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
		
            public WhereParameter ORDERNUMBER
            {
                get 
                {
                    if(_ORDERNUMBER_W == null)
                    {
                        _ORDERNUMBER_W = TearOff.ORDERNUMBER;
                    }

                    return _ORDERNUMBER_W;
				}
            }
		
            /// <summary>
            /// Caches the ROWVERSION condition, typed TimeStamp.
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
		
            public WhereParameter TIMING_MODE
            {
                get 
                {
                    if(_TIMING_MODE_W == null)
                    {
                        _TIMING_MODE_W = TearOff.TIMING_MODE;
                    }

                    return _TIMING_MODE_W;
				}
            }
		
            public WhereParameter VACANT_PLACE_COUNT
            {
                get 
                {
                    if(_VACANT_PLACE_COUNT_W == null)
                    {
                        _VACANT_PLACE_COUNT_W = TearOff.VACANT_PLACE_COUNT;
                    }

                    return _VACANT_PLACE_COUNT_W;
				}
            }
		
            /// <summary>
            /// Caches the COMPETITION_ID condition. Setting its value on this one object changes
            /// the filter without adding another condition.
            /// </summary>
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
		
            public WhereParameter RELAY_LEG_AMOUNT
            {
                get 
                {
                    if(_RELAY_LEG_AMOUNT_W == null)
                    {
                        _RELAY_LEG_AMOUNT_W = TearOff.RELAY_LEG_AMOUNT;
                    }

                    return _RELAY_LEG_AMOUNT_W;
				}
            }
		
            public WhereParameter LEG_FINISH_ENDTIME
            {
                get 
                {
                    if(_LEG_FINISH_ENDTIME_W == null)
                    {
                        _LEG_FINISH_ENDTIME_W = TearOff.LEG_FINISH_ENDTIME;
                    }

                    return _LEG_FINISH_ENDTIME_W;
				}
            }
		
            /// <summary>
            /// Caches the RELAY_MASS_STARTTIME condition. This is the last of twenty cached
            /// accessors, one for each column of the entity.
            /// </summary>
            public WhereParameter RELAY_MASS_STARTTIME
            {
                get 
                {
                    if(_RELAY_MASS_STARTTIME_W == null)
                    {
                        _RELAY_MASS_STARTTIME_W = TearOff.RELAY_MASS_STARTTIME;
                    }

                    return _RELAY_MASS_STARTTIME_W;
				}
            }
		
            /// <summary>
            /// Returns the clause to an empty state. Both steps are needed: the cached references
            /// are dropped, and every where parameter is flushed from the entity's Query.
            /// </summary>
            public void WhereClauseReset()
            {			
                // Clearing each cache field makes the next property read register a new condition
                // instead of returning one the query no longer holds. All twenty fields are
                // cleared, one per column.
                _ID_W = null;	
                _NAME_W = null;	
                _STARTINGINTERVAL_W = null;	
                _FEEAMOUNT_W = null;	
                _PENALTY_W = null;	
                _LATEFEEAMOUNT_W = null;	
                _PRIZEAMOUNT_W = null;	
                _CORRESPONDING_LICREG_NAME_W = null;	
                _GENDER_W = null;	
                _AGEMIN_W = null;	
                _AGEMAX_W = null;	
                _STATUS_W = null;	
                _ORDERNUMBER_W = null;	
                _ROWVERSION_W = null;	
                _TIMING_MODE_W = null;	
                _VACANT_PLACE_COUNT_W = null;	
                _COMPETITION_ID_W = null;	
                _RELAY_LEG_AMOUNT_W = null;	
                _LEG_FINISH_ENDTIME_W = null;	
                _RELAY_MASS_STARTTIME_W = null;	

                // Without this flush the query would keep the old conditions even though the cache
                // fields are now null. Reading a property afterwards would then add a second
                // condition on top of the stale one.
                this._entity.Query.FlushWhereParameters();
			}

            /// <summary>
            /// One cache slot per column, each null until its property is first read. The slots
            /// belong to this clause instance, so a new clause created after FlushData starts with
            /// all of them empty.
            /// </summary>
            private WhereParameter _ID_W = null;
            private WhereParameter _NAME_W = null;
            private WhereParameter _STARTINGINTERVAL_W = null;
            private WhereParameter _FEEAMOUNT_W = null;
            private WhereParameter _PENALTY_W = null;
            private WhereParameter _LATEFEEAMOUNT_W = null;
            private WhereParameter _PRIZEAMOUNT_W = null;
            private WhereParameter _CORRESPONDING_LICREG_NAME_W = null;
            private WhereParameter _GENDER_W = null;
            private WhereParameter _AGEMIN_W = null;
            private WhereParameter _AGEMAX_W = null;
            private WhereParameter _STATUS_W = null;
            private WhereParameter _ORDERNUMBER_W = null;
            private WhereParameter _ROWVERSION_W = null;
            private WhereParameter _TIMING_MODE_W = null;
            private WhereParameter _VACANT_PLACE_COUNT_W = null;
            private WhereParameter _COMPETITION_ID_W = null;
            private WhereParameter _RELAY_LEG_AMOUNT_W = null;
            private WhereParameter _LEG_FINISH_ENDTIME_W = null;
            private WhereParameter _RELAY_MASS_STARTTIME_W = null;
			
            /// <summary>
            /// Set once by the constructor and used by the tear-off and by WhereClauseReset. If it
            /// were null, every getter on the tear-off would throw when it reaches Query.
            /// </summary>
            private BusinessEntity _entity = null;
            /// <summary>
            /// Lazily filled by the TearOff property and kept for the life of the clause.
            /// </summary>
            private TearOffWhereParameter _tearOff = null;
        }
		
        /// <summary>
        /// Creates the clause on first use with this entity as owner, then returns the same
        /// instance until FlushData clears the field.
        /// </summary>
        public _CATEGORY.WhereClause Where
        { 
            get
            {
                if(_whereClause == null)
                {
                    _whereClause = new _CATEGORY.WhereClause(this);
                }
			
                return _whereClause;
            }
        }
		
        /// <summary>
        /// Backing field for Where. FlushData sets it to null so that cached conditions do not
        /// outlive the data they were built for.
        /// </summary>
        private _CATEGORY.WhereClause _whereClause = null;
		#endregion

        #region Aggregate Clause
        /// <summary>
        /// Collects aggregate requests for the owning entity in the same way WhereClause collects
        /// conditions. Each per-column property creates one AggregateParameter on first read, adds
        /// it to the entity's Query and caches it.
        /// </summary>
        public class AggregateClause
        {
            /// <summary>
            /// Stores the entity whose Query receives every aggregate this clause or its tear-off
            /// creates.
            /// </summary>
            public AggregateClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
			
            /// <summary>
            /// Lazily created and reused, like the where tear-off. It only creates and registers
            /// parameters and keeps nothing per column.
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
            /// Each getter here creates and registers a new AggregateParameter on every read. This
            /// is the way to request more than one aggregate over the same column.
            /// </summary>
            public class TearOffAggregateParameter
            {
                public TearOffAggregateParameter(AggregateClause clause)
                {
                    this._clause = clause;
                }
				
			
                /// <summary>
                /// Reading TearOff.ID twice adds two separate aggregate entries on ID to the query.
                /// </summary>
                public AggregateParameter ID
                {
                    get
                    {
                        // The column name and a fresh FbParameter from Parameters are passed, so
                        // the aggregate knows both the column and its Firebird type.
                        AggregateParameter aggregate = new AggregateParameter("ID", _CATEGORY.Parameters.ID);
                        // Registration happens as a side effect of reading the property, as on the
                        // where tear-off.
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter NAME
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("NAME", _CATEGORY.Parameters.NAME);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter STARTINGINTERVAL
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("STARTINGINTERVAL", _CATEGORY.Parameters.STARTINGINTERVAL);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter FEEAMOUNT
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("FEEAMOUNT", _CATEGORY.Parameters.FEEAMOUNT);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter PENALTY
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("PENALTY", _CATEGORY.Parameters.PENALTY);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter LATEFEEAMOUNT
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("LATEFEEAMOUNT", _CATEGORY.Parameters.LATEFEEAMOUNT);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter PRIZEAMOUNT
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("PRIZEAMOUNT", _CATEGORY.Parameters.PRIZEAMOUNT);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                /// <summary>
                /// The aggregate over the longest text column, whose parameter is VarChar of size
                /// 50.
                /// </summary>
                public AggregateParameter CORRESPONDING_LICREG_NAME
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("CORRESPONDING_LICREG_NAME", _CATEGORY.Parameters.CORRESPONDING_LICREG_NAME);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter GENDER
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("GENDER", _CATEGORY.Parameters.GENDER);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter AGEMIN
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("AGEMIN", _CATEGORY.Parameters.AGEMIN);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter AGEMAX
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("AGEMAX", _CATEGORY.Parameters.AGEMAX);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter STATUS
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("STATUS", _CATEGORY.Parameters.STATUS);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter ORDERNUMBER
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("ORDERNUMBER", _CATEGORY.Parameters.ORDERNUMBER);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                /// <summary>
                /// The aggregate over ROWVERSION. Its parameter is typed TimeStamp.
                /// </summary>
                public AggregateParameter ROWVERSION
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("ROWVERSION", _CATEGORY.Parameters.ROWVERSION);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter TIMING_MODE
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("TIMING_MODE", _CATEGORY.Parameters.TIMING_MODE);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter VACANT_PLACE_COUNT
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("VACANT_PLACE_COUNT", _CATEGORY.Parameters.VACANT_PLACE_COUNT);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter COMPETITION_ID
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("COMPETITION_ID", _CATEGORY.Parameters.COMPETITION_ID);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter RELAY_LEG_AMOUNT
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("RELAY_LEG_AMOUNT", _CATEGORY.Parameters.RELAY_LEG_AMOUNT);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter LEG_FINISH_ENDTIME
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("LEG_FINISH_ENDTIME", _CATEGORY.Parameters.LEG_FINISH_ENDTIME);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                public AggregateParameter RELAY_MASS_STARTTIME
                {
                    get
                    {
                        AggregateParameter aggregate = new AggregateParameter("RELAY_MASS_STARTTIME", _CATEGORY.Parameters.RELAY_MASS_STARTTIME);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }
		
                /// <summary>
                /// Gives the getters access to the owning clause's private _entity field.
                /// </summary>
                private _CATEGORY.AggregateClause _clause;
            }
            #endregion

			
            /// <summary>
            /// Cached aggregate accessor. The first read registers one AggregateParameter through
            /// TearOff.ID, and later reads return that same object. The backing fields keep the _W
            /// suffix used in WhereClause even though they hold aggregates.
            /// </summary>
            public AggregateParameter ID
            {
                get 
                {
                    // The null test prevents a duplicate registration. After AggregateClauseReset,
                    // the next read registers a new entry.
                    if(_ID_W == null)
                    {
                        _ID_W = TearOff.ID;
                    }

                    return _ID_W;
				}
            }
		
            public AggregateParameter NAME
            {
                get 
                {
                    if(_NAME_W == null)
                    {
                        _NAME_W = TearOff.NAME;
                    }

                    return _NAME_W;
				}
            }
		
            public AggregateParameter STARTINGINTERVAL
            {
                get 
                {
                    if(_STARTINGINTERVAL_W == null)
                    {
                        _STARTINGINTERVAL_W = TearOff.STARTINGINTERVAL;
                    }

                    return _STARTINGINTERVAL_W;
				}
            }
		
            /// <summary>
            /// Caches the single FEEAMOUNT aggregate for this clause. Its Double parameter matches
            /// the typed property.
            /// </summary>
            public AggregateParameter FEEAMOUNT
            {
                get 
                {
                    if(_FEEAMOUNT_W == null)
                    {
                        _FEEAMOUNT_W = TearOff.FEEAMOUNT;
                    }

                    return _FEEAMOUNT_W;
				}
            }
		
            public AggregateParameter PENALTY
            {
                get 
                {
                    if(_PENALTY_W == null)
                    {
                        _PENALTY_W = TearOff.PENALTY;
                    }

                    return _PENALTY_W;
				}
            }
		
            public AggregateParameter LATEFEEAMOUNT
            {
                get 
                {
                    if(_LATEFEEAMOUNT_W == null)
                    {
                        _LATEFEEAMOUNT_W = TearOff.LATEFEEAMOUNT;
                    }

                    return _LATEFEEAMOUNT_W;
				}
            }
		
            public AggregateParameter PRIZEAMOUNT
            {
                get 
                {
                    if(_PRIZEAMOUNT_W == null)
                    {
                        _PRIZEAMOUNT_W = TearOff.PRIZEAMOUNT;
                    }

                    return _PRIZEAMOUNT_W;
				}
            }
		
            public AggregateParameter CORRESPONDING_LICREG_NAME
            {
                get 
                {
                    if(_CORRESPONDING_LICREG_NAME_W == null)
                    {
                        _CORRESPONDING_LICREG_NAME_W = TearOff.CORRESPONDING_LICREG_NAME;
                    }

                    return _CORRESPONDING_LICREG_NAME_W;
				}
            }
		
            public AggregateParameter GENDER
            {
                get 
                {
                    if(_GENDER_W == null)
                    {
                        _GENDER_W = TearOff.GENDER;
                    }

                    return _GENDER_W;
				}
            }
		
            /// <summary>
            /// Caches the AGEMIN aggregate. A second aggregate on AGEMIN can only be added through
            /// TearOff.AGEMIN.
            /// </summary>
            public AggregateParameter AGEMIN
            {
                get 
                {
                    if(_AGEMIN_W == null)
                    {
                        _AGEMIN_W = TearOff.AGEMIN;
                    }

                    return _AGEMIN_W;
				}
            }
		
            public AggregateParameter AGEMAX
            {
                get 
                {
                    if(_AGEMAX_W == null)
                    {
                        _AGEMAX_W = TearOff.AGEMAX;
                    }

                    return _AGEMAX_W;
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
		
            public AggregateParameter ORDERNUMBER
            {
                get 
                {
                    if(_ORDERNUMBER_W == null)
                    {
                        _ORDERNUMBER_W = TearOff.ORDERNUMBER;
                    }

                    return _ORDERNUMBER_W;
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
		
            public AggregateParameter TIMING_MODE
            {
                get 
                {
                    if(_TIMING_MODE_W == null)
                    {
                        _TIMING_MODE_W = TearOff.TIMING_MODE;
                    }

                    return _TIMING_MODE_W;
				}
            }
		
            public AggregateParameter VACANT_PLACE_COUNT
            {
                get 
                {
                    if(_VACANT_PLACE_COUNT_W == null)
                    {
                        _VACANT_PLACE_COUNT_W = TearOff.VACANT_PLACE_COUNT;
                    }

                    return _VACANT_PLACE_COUNT_W;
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
		
            public AggregateParameter RELAY_LEG_AMOUNT
            {
                get 
                {
                    if(_RELAY_LEG_AMOUNT_W == null)
                    {
                        _RELAY_LEG_AMOUNT_W = TearOff.RELAY_LEG_AMOUNT;
                    }

                    return _RELAY_LEG_AMOUNT_W;
				}
            }
		
            /// <summary>
            /// Caches the LEG_FINISH_ENDTIME aggregate, whose parameter has the Time type.
            /// </summary>
            public AggregateParameter LEG_FINISH_ENDTIME
            {
                get 
                {
                    if(_LEG_FINISH_ENDTIME_W == null)
                    {
                        _LEG_FINISH_ENDTIME_W = TearOff.LEG_FINISH_ENDTIME;
                    }

                    return _LEG_FINISH_ENDTIME_W;
				}
            }
		
            public AggregateParameter RELAY_MASS_STARTTIME
            {
                get 
                {
                    if(_RELAY_MASS_STARTTIME_W == null)
                    {
                        _RELAY_MASS_STARTTIME_W = TearOff.RELAY_MASS_STARTTIME;
                    }

                    return _RELAY_MASS_STARTTIME_W;
				}
            }
		
            /// <summary>
            /// Drops all twenty cached aggregate references and flushes the aggregate parameters
            /// from the entity's Query. Both steps are needed so that the caches and the query stay
            /// in step.
            /// </summary>
            public void AggregateClauseReset()
            {			
                // With each field back to null, the next property read registers a new aggregate
                // instead of returning one that the flush below removes from the query.
                _ID_W = null;	
                _NAME_W = null;	
                _STARTINGINTERVAL_W = null;	
                _FEEAMOUNT_W = null;	
                _PENALTY_W = null;	
                _LATEFEEAMOUNT_W = null;	
                _PRIZEAMOUNT_W = null;	
                _CORRESPONDING_LICREG_NAME_W = null;	
                _GENDER_W = null;	
                _AGEMIN_W = null;	
                _AGEMAX_W = null;	
                _STATUS_W = null;	
                _ORDERNUMBER_W = null;	
                _ROWVERSION_W = null;	
                _TIMING_MODE_W = null;	
                _VACANT_PLACE_COUNT_W = null;	
                _COMPETITION_ID_W = null;	
                _RELAY_LEG_AMOUNT_W = null;	
                _LEG_FINISH_ENDTIME_W = null;	
                _RELAY_MASS_STARTTIME_W = null;	

                // Without this call the query would keep the old aggregates while the cache fields
                // are null, and later reads would stack new entries on top of them.
                this._entity.Query.FlushAggregateParameters();
			}

            /// <summary>
            /// One cache slot per column, each null until the matching property is read. The slots
            /// live and die with this clause instance.
            /// </summary>
            private AggregateParameter _ID_W = null;
            private AggregateParameter _NAME_W = null;
            private AggregateParameter _STARTINGINTERVAL_W = null;
            private AggregateParameter _FEEAMOUNT_W = null;
            private AggregateParameter _PENALTY_W = null;
            private AggregateParameter _LATEFEEAMOUNT_W = null;
            private AggregateParameter _PRIZEAMOUNT_W = null;
            private AggregateParameter _CORRESPONDING_LICREG_NAME_W = null;
            private AggregateParameter _GENDER_W = null;
            private AggregateParameter _AGEMIN_W = null;
            private AggregateParameter _AGEMAX_W = null;
            private AggregateParameter _STATUS_W = null;
            private AggregateParameter _ORDERNUMBER_W = null;
            private AggregateParameter _ROWVERSION_W = null;
            private AggregateParameter _TIMING_MODE_W = null;
            private AggregateParameter _VACANT_PLACE_COUNT_W = null;
            private AggregateParameter _COMPETITION_ID_W = null;
            private AggregateParameter _RELAY_LEG_AMOUNT_W = null;
            private AggregateParameter _LEG_FINISH_ENDTIME_W = null;
            private AggregateParameter _RELAY_MASS_STARTTIME_W = null;
			
            /// <summary>
            /// Set by the constructor. The tear-off and AggregateClauseReset both reach the Query
            /// through it.
            /// </summary>
            private BusinessEntity _entity = null;
            private TearOffAggregateParameter _tearOff = null;
        }
	
        /// <summary>
        /// Creates the aggregate clause with this entity as owner on first use and returns the same
        /// instance until FlushData sets the field to null.
        /// </summary>
        public _CATEGORY.AggregateClause Aggregate
        { 
            get
            {
                if(_aggregateClause == null)
                {
                    _aggregateClause = new _CATEGORY.AggregateClause(this);
                }
			
                return _aggregateClause;
            }
        }
		
        #endregion
		
        /// <summary>
        /// Backing field for Aggregate. FlushData clears it together with the where clause field.
        /// </summary>
        private _CATEGORY.AggregateClause _aggregateClause = null;
		

		#region Properties
	
            /// <summary>
            /// Typed accessor for the ID column of the current row. Reads and writes go through the
            /// base Getint and Setint by column name, so the string must match the column in the
            /// loaded data.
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
	
            /// <summary>
            /// Text accessor for NAME. Values are read and written as strings, while the insert and
            /// update parameter for this column is VarChar of size 20.
            /// </summary>
            public virtual System.String NAME
            {
                get
                {
                    return base.Getstring("NAME");
                }
	
                set
                {
                    base.Setstring("NAME", value);
                }
            }
	
            /// <summary>
            /// STARTINGINTERVAL is held as a string here and sent as VarChar of size 8, not as a
            /// time or number.
            /// </summary>
            public virtual System.String STARTINGINTERVAL
            {
                get
                {
                    return base.Getstring("STARTINGINTERVAL");
                }
	
                set
                {
                    base.Setstring("STARTINGINTERVAL", value);
                }
            }
	
            /// <summary>
            /// FEEAMOUNT is read and written as a double through Getdouble and Setdouble, and is
            /// sent with the Double parameter type.
            /// </summary>
            public virtual System.Double FEEAMOUNT
            {
                get
                {
                    return base.Getdouble("FEEAMOUNT");
                }
	
                set
                {
                    base.Setdouble("FEEAMOUNT", value);
                }
            }
	
            /// <summary>
            /// PENALTY is an int column, read and written through Getint and Setint.
            /// </summary>
            public virtual System.Int32 PENALTY
            {
                get
                {
                    return base.Getint("PENALTY");
                }
	
                set
                {
                    base.Setint("PENALTY", value);
                }
            }
	
            /// <summary>
            /// LATEFEEAMOUNT uses the same double accessors and parameter type as FEEAMOUNT.
            /// </summary>
            public virtual System.Double LATEFEEAMOUNT
            {
                get
                {
                    return base.Getdouble("LATEFEEAMOUNT");
                }
	
                set
                {
                    base.Setdouble("LATEFEEAMOUNT", value);
                }
            }
	
            public virtual System.Int32 PRIZEAMOUNT
            {
                get
                {
                    return base.Getint("PRIZEAMOUNT");
                }
	
                set
                {
                    base.Setint("PRIZEAMOUNT", value);
                }
            }
	
            public virtual System.String CORRESPONDING_LICREG_NAME
            {
                get
                {
                    return base.Getstring("CORRESPONDING_LICREG_NAME");
                }
	
                set
                {
                    base.Setstring("CORRESPONDING_LICREG_NAME", value);
                }
            }
	
            /// <summary>
            /// GENDER is stored as an int. The mapping of its values is not defined in this class.
            /// </summary>
            public virtual System.Int32 GENDER
            {
                get
                {
                    return base.Getint("GENDER");
                }
	
                set
                {
                    base.Setint("GENDER", value);
                }
            }
	
            public virtual System.Int32 AGEMIN
            {
                get
                {
                    return base.Getint("AGEMIN");
                }
	
                set
                {
                    base.Setint("AGEMIN", value);
                }
            }
	
            public virtual System.Int32 AGEMAX
            {
                get
                {
                    return base.Getint("AGEMAX");
                }
	
                set
                {
                    base.Setint("AGEMAX", value);
                }
            }
	
            public virtual System.Int32 STATUS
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
	
            public virtual System.Int32 ORDERNUMBER
            {
                get
                {
                    return base.Getint("ORDERNUMBER");
                }
	
                set
                {
                    base.Setint("ORDERNUMBER", value);
                }
            }
	
            /// <summary>
            /// ROWVERSION is exposed as DateTime and sent with the TimeStamp parameter type, so it
            /// carries both a date and a time of day.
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
	
            public virtual System.Int32 TIMING_MODE
            {
                get
                {
                    return base.Getint("TIMING_MODE");
                }
	
                set
                {
                    base.Setint("TIMING_MODE", value);
                }
            }
	
            public virtual System.Int32 VACANT_PLACE_COUNT
            {
                get
                {
                    return base.Getint("VACANT_PLACE_COUNT");
                }
	
                set
                {
                    base.Setint("VACANT_PLACE_COUNT", value);
                }
            }
	
            /// <summary>
            /// COMPETITION_ID is a plain int column here. No lookup against another entity takes
            /// place in this accessor.
            /// </summary>
            public virtual System.Int32 COMPETITION_ID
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
	
            public virtual System.Int32 RELAY_LEG_AMOUNT
            {
                get
                {
                    return base.Getint("RELAY_LEG_AMOUNT");
                }
	
                set
                {
                    base.Setint("RELAY_LEG_AMOUNT", value);
                }
            }
	
            /// <summary>
            /// LEG_FINISH_ENDTIME is a TimeSpan property bound to a Time parameter, so it carries a
            /// time of day rather than a date.
            /// </summary>
            public virtual System.TimeSpan LEG_FINISH_ENDTIME
            {
                get
                {
                    return base.GetTimeSpan("LEG_FINISH_ENDTIME");
                }
	
                set
                {
                    base.SetTimeSpan("LEG_FINISH_ENDTIME", value);
                }
            }
	
            /// <summary>
            /// RELAY_MASS_STARTTIME uses the same TimeSpan and Time pairing as LEG_FINISH_ENDTIME.
            /// </summary>
            public virtual System.TimeSpan RELAY_MASS_STARTTIME
            {
                get
                {
                    return base.GetTimeSpan("RELAY_MASS_STARTTIME");
                }
	
                set
                {
                    base.SetTimeSpan("RELAY_MASS_STARTTIME", value);
                }
            }
	
            /// <summary>
            /// String form of ID. The getter returns an empty string for a null column instead of a
            /// number. The setter treats an empty string as a request to store null, and any other
            /// text is converted by SetintAsString and then assigned through the typed ID property.
            /// </summary>
            public virtual System.String s_ID
            {
                get
                {
                    // The null check comes first because the typed getter has no way to express a
                    // missing value.
                    return (this.IsColumnNull("ID")) ?
                    string.Empty : base.GetintAsString("ID");
                }
	
                set
                {
                    // Only string.Empty takes the null branch. Any other text, whitespace
                    // included, goes to SetintAsString for conversion.
                    if(string.Empty == value)
                        this.SetColumnNull("ID");
                    else
                        this.ID = base.SetintAsString("ID", value);
                }
            }
	
            /// <summary>
            /// String form of NAME. Because NAME is already text, the only difference from the
            /// typed property is that an empty string and a null column are treated as the same.
            /// </summary>
            public virtual System.String s_NAME
            {
                get
                {
                    return (this.IsColumnNull("NAME")) ?
                    string.Empty : base.GetstringAsString("NAME");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("NAME");
                    else
                        this.NAME = base.SetstringAsString("NAME", value);
                }
            }
	
            /// <summary>
            /// The same empty-to-null rule applies to STARTINGINTERVAL, so an interval cannot be
            /// stored as an empty string through this property.
            /// </summary>
            public virtual System.String s_STARTINGINTERVAL
            {
                get
                {
                    return (this.IsColumnNull("STARTINGINTERVAL")) ?
                    string.Empty : base.GetstringAsString("STARTINGINTERVAL");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("STARTINGINTERVAL");
                    else
                        this.STARTINGINTERVAL = base.SetstringAsString("STARTINGINTERVAL", value);
                }
            }
	
            /// <summary>
            /// String form of FEEAMOUNT. Text such as "12.5" is converted by SetdoubleAsString and
            /// assigned to FEEAMOUNT, and an empty string stores null instead of 0.
            /// </summary>
            public virtual System.String s_FEEAMOUNT
            {
                get
                {
                    return (this.IsColumnNull("FEEAMOUNT")) ?
                    string.Empty : base.GetdoubleAsString("FEEAMOUNT");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("FEEAMOUNT");
                    else
                        this.FEEAMOUNT = base.SetdoubleAsString("FEEAMOUNT", value);
                }
            }
	
            /// <summary>
            /// For PENALTY, an empty string stores null while "0" stores the number zero. The two
            /// cases stay distinct.
            /// </summary>
            public virtual System.String s_PENALTY
            {
                get
                {
                    return (this.IsColumnNull("PENALTY")) ?
                    string.Empty : base.GetintAsString("PENALTY");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("PENALTY");
                    else
                        this.PENALTY = base.SetintAsString("PENALTY", value);
                }
            }
	
            public virtual System.String s_LATEFEEAMOUNT
            {
                get
                {
                    return (this.IsColumnNull("LATEFEEAMOUNT")) ?
                    string.Empty : base.GetdoubleAsString("LATEFEEAMOUNT");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("LATEFEEAMOUNT");
                    else
                        this.LATEFEEAMOUNT = base.SetdoubleAsString("LATEFEEAMOUNT", value);
                }
            }
	
            public virtual System.String s_PRIZEAMOUNT
            {
                get
                {
                    return (this.IsColumnNull("PRIZEAMOUNT")) ?
                    string.Empty : base.GetintAsString("PRIZEAMOUNT");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("PRIZEAMOUNT");
                    else
                        this.PRIZEAMOUNT = base.SetintAsString("PRIZEAMOUNT", value);
                }
            }
	
            /// <summary>
            /// String form of the VarChar 50 column, with empty text mapped to null in both
            /// directions.
            /// </summary>
            public virtual System.String s_CORRESPONDING_LICREG_NAME
            {
                get
                {
                    return (this.IsColumnNull("CORRESPONDING_LICREG_NAME")) ?
                    string.Empty : base.GetstringAsString("CORRESPONDING_LICREG_NAME");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("CORRESPONDING_LICREG_NAME");
                    else
                        this.CORRESPONDING_LICREG_NAME = base.SetstringAsString("CORRESPONDING_LICREG_NAME", value);
                }
            }
	
            /// <summary>
            /// The getter returns GetintAsString for GENDER only when the column is not null.
            /// </summary>
            public virtual System.String s_GENDER
            {
                get
                {
                    return (this.IsColumnNull("GENDER")) ?
                    string.Empty : base.GetintAsString("GENDER");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("GENDER");
                    else
                        this.GENDER = base.SetintAsString("GENDER", value);
                }
            }
	
            public virtual System.String s_AGEMIN
            {
                get
                {
                    return (this.IsColumnNull("AGEMIN")) ?
                    string.Empty : base.GetintAsString("AGEMIN");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("AGEMIN");
                    else
                        this.AGEMIN = base.SetintAsString("AGEMIN", value);
                }
            }
	
            public virtual System.String s_AGEMAX
            {
                get
                {
                    return (this.IsColumnNull("AGEMAX")) ?
                    string.Empty : base.GetintAsString("AGEMAX");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("AGEMAX");
                    else
                        this.AGEMAX = base.SetintAsString("AGEMAX", value);
                }
            }
	
            public virtual System.String s_STATUS
            {
                get
                {
                    return (this.IsColumnNull("STATUS")) ?
                    string.Empty : base.GetintAsString("STATUS");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("STATUS");
                    else
                        this.STATUS = base.SetintAsString("STATUS", value);
                }
            }
	
            public virtual System.String s_ORDERNUMBER
            {
                get
                {
                    return (this.IsColumnNull("ORDERNUMBER")) ?
                    string.Empty : base.GetintAsString("ORDERNUMBER");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("ORDERNUMBER");
                    else
                        this.ORDERNUMBER = base.SetintAsString("ORDERNUMBER", value);
                }
            }
	
            /// <summary>
            /// String form of ROWVERSION. The text goes through GetDateTimeAsString and
            /// SetDateTimeAsString, and an empty string clears the column to null.
            /// </summary>
            public virtual System.String s_ROWVERSION
            {
                get
                {
                    return (this.IsColumnNull("ROWVERSION")) ?
                    string.Empty : base.GetDateTimeAsString("ROWVERSION");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("ROWVERSION");
                    else
                        this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
                }
            }
	
            public virtual System.String s_TIMING_MODE
            {
                get
                {
                    return (this.IsColumnNull("TIMING_MODE")) ?
                    string.Empty : base.GetintAsString("TIMING_MODE");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("TIMING_MODE");
                    else
                        this.TIMING_MODE = base.SetintAsString("TIMING_MODE", value);
                }
            }
	
            public virtual System.String s_VACANT_PLACE_COUNT
            {
                get
                {
                    return (this.IsColumnNull("VACANT_PLACE_COUNT")) ?
                    string.Empty : base.GetintAsString("VACANT_PLACE_COUNT");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("VACANT_PLACE_COUNT");
                    else
                        this.VACANT_PLACE_COUNT = base.SetintAsString("VACANT_PLACE_COUNT", value);
                }
            }
	
            /// <summary>
            /// String form of COMPETITION_ID. Clearing it with an empty string leaves the column
            /// null, not 0.
            /// </summary>
            public virtual System.String s_COMPETITION_ID
            {
                get
                {
                    return (this.IsColumnNull("COMPETITION_ID")) ?
                    string.Empty : base.GetintAsString("COMPETITION_ID");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("COMPETITION_ID");
                    else
                        this.COMPETITION_ID = base.SetintAsString("COMPETITION_ID", value);
                }
            }
	
            public virtual System.String s_RELAY_LEG_AMOUNT
            {
                get
                {
                    return (this.IsColumnNull("RELAY_LEG_AMOUNT")) ?
                    string.Empty : base.GetintAsString("RELAY_LEG_AMOUNT");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("RELAY_LEG_AMOUNT");
                    else
                        this.RELAY_LEG_AMOUNT = base.SetintAsString("RELAY_LEG_AMOUNT", value);
                }
            }
	
            /// <summary>
            /// String form of LEG_FINISH_ENDTIME. The text is converted by the TimeSpan string
            /// helpers, and an empty string stores null.
            /// </summary>
            public virtual System.String s_LEG_FINISH_ENDTIME
            {
                get
                {
                    return (this.IsColumnNull("LEG_FINISH_ENDTIME")) ?
                    string.Empty : base.GetTimeSpanAsString("LEG_FINISH_ENDTIME");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("LEG_FINISH_ENDTIME");
                    else
                        this.LEG_FINISH_ENDTIME = base.SetTimeSpanAsString("LEG_FINISH_ENDTIME", value);
                }
            }
	
            /// <summary>
            /// String form of RELAY_MASS_STARTTIME, with the same empty-to-null rule as the other
            /// s_ properties.
            /// </summary>
            public virtual System.String s_RELAY_MASS_STARTTIME
            {
                get
                {
                    return (this.IsColumnNull("RELAY_MASS_STARTTIME")) ?
                    string.Empty : base.GetTimeSpanAsString("RELAY_MASS_STARTTIME");
                }
	
                set
                {
                    if(string.Empty == value)
                        this.SetColumnNull("RELAY_MASS_STARTTIME");
                    else
                        this.RELAY_MASS_STARTTIME = base.SetTimeSpanAsString("RELAY_MASS_STARTTIME", value);
                }
            }
	

		#endregion

		#region String Properties

        /// <summary>
        /// Constant names of the s_ properties. Each value is the column name with an s_ prefix,
        /// for example ID maps to "s_ID".
        /// </summary>
        public class StringPropertyNames
        {
	
            public const string ID = "s_ID";
            public const string NAME = "s_NAME";
            public const string STARTINGINTERVAL = "s_STARTINGINTERVAL";
            public const string FEEAMOUNT = "s_FEEAMOUNT";
            public const string PENALTY = "s_PENALTY";
            public const string LATEFEEAMOUNT = "s_LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "s_PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "s_CORRESPONDING_LICREG_NAME";
            public const string GENDER = "s_GENDER";
            public const string AGEMIN = "s_AGEMIN";
            public const string AGEMAX = "s_AGEMAX";
            public const string STATUS = "s_STATUS";
            public const string ORDERNUMBER = "s_ORDERNUMBER";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string TIMING_MODE = "s_TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "s_VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "s_COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "s_RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "s_LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "s_RELAY_MASS_STARTTIME";
        }
		#endregion
		
		#region Advanced Methods
		
	
            /// <summary>
            /// Builds the insert command: a call to PI_CATEGORY with twenty positional
            /// placeholders, bound by CreateParameters to the twenty row columns. ID is switched to
            /// InputOutput so that the value the procedure returns can be taken back into the row.
            /// </summary>
            protected override IDbCommand GetInsertCommand()
            {
                FbCommand cmd = new FbCommand();
                // The command type is StoredProcedure while the text is a complete EXECUTE
                // PROCEDURE statement with placeholders.
                cmd.CommandType = CommandType.StoredProcedure;
                // The placeholders are positional, so their order must match both the order in
                // which CreateParameters adds parameters and the order of the procedure's inputs.
                cmd.CommandText = "EXECUTE PROCEDURE PI_CATEGORY (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
                // The return value is not used. The parameters are added to cmd itself, which is
                // the object returned below.
                this.CreateParameters(cmd);
                // A fresh Parameters.ID is built only to read its name, @ID. That name is then
                // used to look up the parameter CreateParameters already added to this command.
                FbParameter p = (FbParameter)cmd.Parameters[Parameters.ID.ParameterName];
                // Changing the direction after creation affects only the insert command. Update
                // and delete keep ID as an input.
                p.Direction = ParameterDirection.InputOutput;
                return cmd;
            }	
            	
	
            /// <summary>
            /// Builds the update command: a call to PU_CATEGORY with the same twenty parameters in
            /// the same order as the insert, all with the default input direction.
            /// </summary>
            protected override IDbCommand GetUpdateCommand()
            {
                FbCommand cmd = new FbCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                // Shares its placeholder layout with PI_CATEGORY, so a change to the column order
                // has to be made in both procedures and in CreateParameters.
                cmd.CommandText = "EXECUTE PROCEDURE PU_CATEGORY (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
                this.CreateParameters(cmd);
                return cmd;
            }	
            	
	
            /// <summary>
            /// Builds the delete command: a call to PD_CATEGORY with the key as its only argument.
            /// </summary>
            protected override IDbCommand GetDeleteCommand()
            {
                FbCommand cmd = new FbCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                // A single placeholder, filled from the ID column alone.
                cmd.CommandText = "EXECUTE PROCEDURE PD_CATEGORY (?)";
                FbParameter p;
                // Parameters here resolves to the nested _CATEGORY.Parameters class, the same
                // class named explicitly in CreateParameters.
                p = cmd.Parameters.Add(Parameters.ID);
                p.SourceColumn = "ID";
                // The value is taken from the row's Current version, like every parameter
                // CreateParameters binds.
                p.SourceVersion = DataRowVersion.Current;
                return cmd;
            }	
            
            /// <summary>
            /// Adds one parameter per column to the command in a fixed order: ID, NAME,
            /// STARTINGINTERVAL, and so on through RELAY_MASS_STARTTIME. Each parameter is bound to
            /// its source column so that its value is taken from the row being saved.
            /// </summary>
            private IDbCommand CreateParameters(FbCommand cmd)
            {
                FbParameter p;
                // Each Parameters getter returns a new FbParameter, so this command gets its own
                // parameter objects and does not share them with other commands.
                p = cmd.Parameters.Add(_CATEGORY.Parameters.ID);
                p.SourceColumn = "ID";
                // Current makes the parameter send the row's present value, including any edits
                // not yet saved.
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.NAME);
                p.SourceColumn = "NAME";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.STARTINGINTERVAL);
                p.SourceColumn = "STARTINGINTERVAL";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.FEEAMOUNT);
                p.SourceColumn = "FEEAMOUNT";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.PENALTY);
                p.SourceColumn = "PENALTY";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.LATEFEEAMOUNT);
                p.SourceColumn = "LATEFEEAMOUNT";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.PRIZEAMOUNT);
                p.SourceColumn = "PRIZEAMOUNT";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.CORRESPONDING_LICREG_NAME);
                p.SourceColumn = "CORRESPONDING_LICREG_NAME";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.GENDER);
                p.SourceColumn = "GENDER";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.AGEMIN);
                p.SourceColumn = "AGEMIN";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.AGEMAX);
                p.SourceColumn = "AGEMAX";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.STATUS);
                p.SourceColumn = "STATUS";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.ORDERNUMBER);
                p.SourceColumn = "ORDERNUMBER";
                p.SourceVersion = DataRowVersion.Current;
	
                // ROWVERSION is sent along with the other columns on both insert and update.
                p = cmd.Parameters.Add(_CATEGORY.Parameters.ROWVERSION);
                p.SourceColumn = "ROWVERSION";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.TIMING_MODE);
                p.SourceColumn = "TIMING_MODE";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.VACANT_PLACE_COUNT);
                p.SourceColumn = "VACANT_PLACE_COUNT";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.COMPETITION_ID);
                p.SourceColumn = "COMPETITION_ID";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.RELAY_LEG_AMOUNT);
                p.SourceColumn = "RELAY_LEG_AMOUNT";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.LEG_FINISH_ENDTIME);
                p.SourceColumn = "LEG_FINISH_ENDTIME";
                p.SourceVersion = DataRowVersion.Current;
	
                p = cmd.Parameters.Add(_CATEGORY.Parameters.RELAY_MASS_STARTTIME);
                p.SourceColumn = "RELAY_MASS_STARTTIME";
                p.SourceVersion = DataRowVersion.Current;
	 
                // Returns the command that was passed in. The callers in this class ignore the
                // return value and keep using their own reference.
                return cmd;
            }
		
		#endregion
		
		#region Parameters
		
        /// <summary>
        /// Factory for typed Firebird parameters. Each property returns a new FbParameter with an
        /// @-prefixed name, a FbDbType and a size, which is 0 for types that are not text.
        /// </summary>
        protected class Parameters 
        {
            public static FbParameter ID
            {
                // The @ID name is how GetInsertCommand finds this parameter again to change its
                // direction.
                get { return new FbParameter("@ID", FbDbType.Integer, 0); }
            }
            public static FbParameter NAME
            {
                // Size 20 for NAME, the size used for both the where conditions and the insert and
                // update commands.
                get { return new FbParameter("@NAME", FbDbType.VarChar, 20); }
            }
            public static FbParameter STARTINGINTERVAL
            {
                // Size 8 for STARTINGINTERVAL, declared as VarChar.
                get { return new FbParameter("@STARTINGINTERVAL", FbDbType.VarChar, 8); }
            }
            public static FbParameter FEEAMOUNT
            {
                // Double with size 0. Only the VarChar parameters in this class carry a non-zero
                // size.
                get { return new FbParameter("@FEEAMOUNT", FbDbType.Double, 0); }
            }
            public static FbParameter PENALTY
            {
                get { return new FbParameter("@PENALTY", FbDbType.Integer, 0); }
            }
            public static FbParameter LATEFEEAMOUNT
            {
                get { return new FbParameter("@LATEFEEAMOUNT", FbDbType.Double, 0); }
            }
            public static FbParameter PRIZEAMOUNT
            {
                get { return new FbParameter("@PRIZEAMOUNT", FbDbType.Integer, 0); }
            }
            public static FbParameter CORRESPONDING_LICREG_NAME
            {
                // Size 50, the largest text size among the parameters.
                get { return new FbParameter("@CORRESPONDING_LICREG_NAME", FbDbType.VarChar, 50); }
            }
            public static FbParameter GENDER
            {
                get { return new FbParameter("@GENDER", FbDbType.Integer, 0); }
            }
            public static FbParameter AGEMIN
            {
                get { return new FbParameter("@AGEMIN", FbDbType.Integer, 0); }
            }
            public static FbParameter AGEMAX
            {
                get { return new FbParameter("@AGEMAX", FbDbType.Integer, 0); }
            }
            public static FbParameter STATUS
            {
                get { return new FbParameter("@STATUS", FbDbType.Integer, 0); }
            }
            public static FbParameter ORDERNUMBER
            {
                get { return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0); }
            }
            public static FbParameter ROWVERSION
            {
                // TimeStamp type, which pairs with the DateTime property ROWVERSION.
                get { return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0); }
            }
            public static FbParameter TIMING_MODE
            {
                get { return new FbParameter("@TIMING_MODE", FbDbType.Integer, 0); }
            }
            public static FbParameter VACANT_PLACE_COUNT
            {
                get { return new FbParameter("@VACANT_PLACE_COUNT", FbDbType.Integer, 0); }
            }
            public static FbParameter COMPETITION_ID
            {
                get { return new FbParameter("@COMPETITION_ID", FbDbType.Integer, 0); }
            }
            public static FbParameter RELAY_LEG_AMOUNT
            {
                get { return new FbParameter("@RELAY_LEG_AMOUNT", FbDbType.Integer, 0); }
            }
            public static FbParameter LEG_FINISH_ENDTIME
            {
                // Time type, which pairs with the TimeSpan property LEG_FINISH_ENDTIME.
                // RELAY_MASS_STARTTIME below uses the same type.
                get { return new FbParameter("@LEG_FINISH_ENDTIME", FbDbType.Time, 0); }
            }
            public static FbParameter RELAY_MASS_STARTTIME
            {
                get { return new FbParameter("@RELAY_MASS_STARTTIME", FbDbType.Time, 0); }
            }
        }
		#endregion
		
		#region ColumnNames
		
        /// <summary>
        /// Constants naming the database columns, plus a lookup from a column name to the matching
        /// property name. In this class every column name equals its property name.
        /// </summary>
        public class ColumnNames
        {
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string STARTINGINTERVAL = "STARTINGINTERVAL";
            public const string FEEAMOUNT = "FEEAMOUNT";
            public const string PENALTY = "PENALTY";
            public const string LATEFEEAMOUNT = "LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "CORRESPONDING_LICREG_NAME";
            public const string GENDER = "GENDER";
            public const string AGEMIN = "AGEMIN";
            public const string AGEMAX = "AGEMAX";
            public const string STATUS = "STATUS";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";
            public const string TIMING_MODE = "TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "RELAY_MASS_STARTTIME";
		
            /// <summary>
            /// On the first call, fills a static Hashtable that maps each column constant to the
            /// PropertyNames constant. For example, ToPropertyName("AGEMAX") returns "AGEMAX". A
            /// name not in the table returns null, because the Hashtable indexer gives null for a
            /// missing key.
            /// </summary>
            static public string ToPropertyName(string columnName)
            {
                // Lazy fill: the table is built only once per process and reused on later calls.
                if(ht == null)
                {
                    ht = new Hashtable();
				
                    ht[ID] = _CATEGORY.PropertyNames.ID;
                    ht[NAME] = _CATEGORY.PropertyNames.NAME;
                    ht[STARTINGINTERVAL] = _CATEGORY.PropertyNames.STARTINGINTERVAL;
                    ht[FEEAMOUNT] = _CATEGORY.PropertyNames.FEEAMOUNT;
                    ht[PENALTY] = _CATEGORY.PropertyNames.PENALTY;
                    ht[LATEFEEAMOUNT] = _CATEGORY.PropertyNames.LATEFEEAMOUNT;
                    ht[PRIZEAMOUNT] = _CATEGORY.PropertyNames.PRIZEAMOUNT;
                    ht[CORRESPONDING_LICREG_NAME] = _CATEGORY.PropertyNames.CORRESPONDING_LICREG_NAME;
                    ht[GENDER] = _CATEGORY.PropertyNames.GENDER;
                    ht[AGEMIN] = _CATEGORY.PropertyNames.AGEMIN;
                    ht[AGEMAX] = _CATEGORY.PropertyNames.AGEMAX;
                    ht[STATUS] = _CATEGORY.PropertyNames.STATUS;
                    ht[ORDERNUMBER] = _CATEGORY.PropertyNames.ORDERNUMBER;
                    ht[ROWVERSION] = _CATEGORY.PropertyNames.ROWVERSION;
                    ht[TIMING_MODE] = _CATEGORY.PropertyNames.TIMING_MODE;
                    ht[VACANT_PLACE_COUNT] = _CATEGORY.PropertyNames.VACANT_PLACE_COUNT;
                    ht[COMPETITION_ID] = _CATEGORY.PropertyNames.COMPETITION_ID;
                    ht[RELAY_LEG_AMOUNT] = _CATEGORY.PropertyNames.RELAY_LEG_AMOUNT;
                    ht[LEG_FINISH_ENDTIME] = _CATEGORY.PropertyNames.LEG_FINISH_ENDTIME;
                    ht[RELAY_MASS_STARTTIME] = _CATEGORY.PropertyNames.RELAY_MASS_STARTTIME;
			
                }

                // The cast of a null lookup result to string is allowed and yields null. Callers
                // get null, not an exception, for an unknown column.
                return (string)ht[columnName];
            }

            /// <summary>
            /// Static, so it is shared by all instances and all callers of ToPropertyName.
            /// </summary>
            static private Hashtable ht = null;
        }
		#endregion

        #region PropertyNames
        /// <summary>
        /// Constants naming the typed properties, plus the reverse lookup from a property name to a
        /// column name. The values match ColumnNames one for one.
        /// </summary>
        public class PropertyNames
        {
            public const string ID = "ID";
            public const string NAME = "NAME";
            public const string STARTINGINTERVAL = "STARTINGINTERVAL";
            public const string FEEAMOUNT = "FEEAMOUNT";
            public const string PENALTY = "PENALTY";
            public const string LATEFEEAMOUNT = "LATEFEEAMOUNT";
            public const string PRIZEAMOUNT = "PRIZEAMOUNT";
            public const string CORRESPONDING_LICREG_NAME = "CORRESPONDING_LICREG_NAME";
            public const string GENDER = "GENDER";
            public const string AGEMIN = "AGEMIN";
            public const string AGEMAX = "AGEMAX";
            public const string STATUS = "STATUS";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";
            public const string TIMING_MODE = "TIMING_MODE";
            public const string VACANT_PLACE_COUNT = "VACANT_PLACE_COUNT";
            public const string COMPETITION_ID = "COMPETITION_ID";
            public const string RELAY_LEG_AMOUNT = "RELAY_LEG_AMOUNT";
            public const string LEG_FINISH_ENDTIME = "LEG_FINISH_ENDTIME";
            public const string RELAY_MASS_STARTTIME = "RELAY_MASS_STARTTIME";

            /// <summary>
            /// Mirrors ToPropertyName in the other direction. For example, ToColumnName("NAME")
            /// returns "NAME", and an unknown name such as "s_NAME" returns null, because only
            /// plain property names are keys in the table.
            /// </summary>
            static public string ToColumnName(string propertyName)
            {

                // Built on first call and kept for later calls, as with the ColumnNames table.
                if(ht == null)
                {
                    ht = new Hashtable();
				
                    ht[ID] = _CATEGORY.ColumnNames.ID;
                    ht[NAME] = _CATEGORY.ColumnNames.NAME;
                    ht[STARTINGINTERVAL] = _CATEGORY.ColumnNames.STARTINGINTERVAL;
                    ht[FEEAMOUNT] = _CATEGORY.ColumnNames.FEEAMOUNT;
                    ht[PENALTY] = _CATEGORY.ColumnNames.PENALTY;
                    ht[LATEFEEAMOUNT] = _CATEGORY.ColumnNames.LATEFEEAMOUNT;
                    ht[PRIZEAMOUNT] = _CATEGORY.ColumnNames.PRIZEAMOUNT;
                    ht[CORRESPONDING_LICREG_NAME] = _CATEGORY.ColumnNames.CORRESPONDING_LICREG_NAME;
                    ht[GENDER] = _CATEGORY.ColumnNames.GENDER;
                    ht[AGEMIN] = _CATEGORY.ColumnNames.AGEMIN;
                    ht[AGEMAX] = _CATEGORY.ColumnNames.AGEMAX;
                    ht[STATUS] = _CATEGORY.ColumnNames.STATUS;
                    ht[ORDERNUMBER] = _CATEGORY.ColumnNames.ORDERNUMBER;
                    ht[ROWVERSION] = _CATEGORY.ColumnNames.ROWVERSION;
                    ht[TIMING_MODE] = _CATEGORY.ColumnNames.TIMING_MODE;
                    ht[VACANT_PLACE_COUNT] = _CATEGORY.ColumnNames.VACANT_PLACE_COUNT;
                    ht[COMPETITION_ID] = _CATEGORY.ColumnNames.COMPETITION_ID;
                    ht[RELAY_LEG_AMOUNT] = _CATEGORY.ColumnNames.RELAY_LEG_AMOUNT;
                    ht[LEG_FINISH_ENDTIME] = _CATEGORY.ColumnNames.LEG_FINISH_ENDTIME;
                    ht[RELAY_MASS_STARTTIME] = _CATEGORY.ColumnNames.RELAY_MASS_STARTTIME;
			
                }

                // Returns null for any property name that was not added to the table above.
                return (string)ht[propertyName];
            }

            /// <summary>
            /// A separate static table from the one in ColumnNames. The two are filled
            /// independently, each on its own first call.
            /// </summary>
            static private Hashtable ht = null;
        }		
        #endregion
    }
}

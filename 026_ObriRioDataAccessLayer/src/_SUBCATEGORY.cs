/*
 * Maps the SUBCATEGORY table to a row-based entity on top of the FirebirdSqlEntity base, with one
 * typed and one string property per column. Reads go through the PL_SUBCATEGORY and PK_SUBCATEGORY
 * stored procedures. Writes go through the commands built by the three Get...Command overrides,
 * which bind each parameter to a column through SourceColumn. The nested WhereClause and
 * AggregateClause attach conditions and aggregates to the entity's Query object; the entity keeps
 * one of each, created on first use and dropped by FlushData. Parameters, ColumnNames,
 * PropertyNames and StringPropertyNames hold the names and types that tie columns, properties and
 * procedure arguments together.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Common;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so only a concrete subclass can be created. Every column property is virtual, and
	/// each string setter writes through its typed property, so an override of a typed property
	/// also sees values set through the matching s_ property.
	/// </summary>
	public abstract class _SUBCATEGORY : FirebirdSqlEntity
	{
		public _SUBCATEGORY()
		{
			// QuerySource and MappingName both name the table, and Dialect 3 selects Firebird's
			// SQL dialect 3 for statements the base builds.
			this.QuerySource = "SUBCATEGORY";
			this.MappingName = "SUBCATEGORY";
			this.Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}
		
		public override void FlushData()
		{
			// Dropping both cached clauses means the next read of Where or Aggregate builds a new
			// clause with empty caches, instead of handing back parameter objects from an earlier
			// query.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		public Boolean LoadAll() 
		{
			// A null parameter list means PL_SUBCATEGORY is called without arguments, and the
			// method returns whatever the base loader reports.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_SUBCATEGORY", parameters);
		}
		
		public virtual Boolean LoadByPrimaryKey(System.Int32 ID)
		{
			// The ListDictionary key is a fresh @ID parameter object and its value is the
			// requested key, so PK_SUBCATEGORY receives that key as its single argument.
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_SUBCATEGORY.Parameters.ID, ID);

			return base.LoadFromSql("PK_SUBCATEGORY", parameters);
		}
		
		public virtual System.Int32 ID
		{
			get
			{
				// The int result cannot express null, so check IsColumnNull or read s_ID when the
				// column may be empty.
				return base.Getint(ColumnNames.ID);
			}
			set
			{
				base.Setint(ColumnNames.ID, value);
			}
		}
		
		/// <summary>
		/// Holds the key of the owning category as a plain int; nothing in this entity checks that
		/// such a category exists.
		/// </summary>
		public virtual System.Int32 CATEGORYID
		{
			get
			{
				return base.Getint(ColumnNames.CATEGORYID);
			}
			set
			{
				base.Setint(ColumnNames.CATEGORYID, value);
			}
		}
		
		public virtual System.String NAME
		{
			get
			{
				return base.Getstring(ColumnNames.NAME);
			}
			set
			{
				base.Setstring(ColumnNames.NAME, value);
			}
		}
		
		/// <summary>
		/// STARTNUMBER and FINISHNUMBER are stored exactly as given; no property here checks that
		/// STARTNUMBER is not above FINISHNUMBER.
		/// </summary>
		public virtual System.Int32 STARTNUMBER
		{
			get
			{
				return base.Getint(ColumnNames.STARTNUMBER);
			}
			set
			{
				base.Setint(ColumnNames.STARTNUMBER, value);
			}
		}
		
		public virtual System.Int32 FINISHNUMBER
		{
			get
			{
				return base.Getint(ColumnNames.FINISHNUMBER);
			}
			set
			{
				base.Setint(ColumnNames.FINISHNUMBER, value);
			}
		}
		
		public virtual System.Int32 MINCOMPETITORSTARTNUMBER
		{
			get
			{
				return base.Getint(ColumnNames.MINCOMPETITORSTARTNUMBER);
			}
			set
			{
				base.Setint(ColumnNames.MINCOMPETITORSTARTNUMBER, value);
			}
		}
		
		public virtual System.String FIRSTSTARTTIME
		{
			get
			{
				return base.Getstring(ColumnNames.FIRSTSTARTTIME);
			}
			set
			{
				base.Setstring(ColumnNames.FIRSTSTARTTIME, value);
			}
		}
		
		public virtual System.Int32 ORDERNUMBER
		{
			get
			{
				return base.Getint(ColumnNames.ORDERNUMBER);
			}
			set
			{
				base.Setint(ColumnNames.ORDERNUMBER, value);
			}
		}
		
		/// <summary>
		/// A timestamp column that CreateParameters passes to the insert and update procedures like
		/// any other column; no code in this entity sets it.
		/// </summary>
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
		
		public virtual System.String s_ID
		{
			get
			{
				// A null ID reads as an empty string, and any other value reads as the base's text
				// form of the int. For example, an ID of 42 gives the text form of 42, and a null
				// column gives "".
				return IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}
			set
			{
				// Only the exact empty string clears the column. Any other text, including
				// whitespace or null, goes to SetintAsString, and its int result is then stored
				// through the virtual ID property.
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
		}
		
		public virtual System.String s_CATEGORYID
		{
			get
			{
				return IsColumnNull(ColumnNames.CATEGORYID) ? string.Empty : base.GetintAsString(ColumnNames.CATEGORYID);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.CATEGORYID);
				else
					this.CATEGORYID = base.SetintAsString(ColumnNames.CATEGORYID, value);
			}
		}
		
		public virtual System.String s_NAME
		{
			get
			{
				// A null NAME reads as an empty string, so call IsColumnNull when null must be
				// told apart from a stored value.
				return IsColumnNull(ColumnNames.NAME) ? string.Empty : base.GetstringAsString(ColumnNames.NAME);
			}
			set
			{
				// Because an empty string means null here, s_NAME never writes an empty name; it
				// nulls the column instead.
				if(string.Empty == value)
					SetColumnNull(ColumnNames.NAME);
				else
					this.NAME = base.SetstringAsString(ColumnNames.NAME, value);
			}
		}
		
		public virtual System.String s_STARTNUMBER
		{
			get
			{
				return IsColumnNull(ColumnNames.STARTNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.STARTNUMBER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.STARTNUMBER);
				else
					this.STARTNUMBER = base.SetintAsString(ColumnNames.STARTNUMBER, value);
			}
		}
		
		public virtual System.String s_FINISHNUMBER
		{
			get
			{
				return IsColumnNull(ColumnNames.FINISHNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.FINISHNUMBER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.FINISHNUMBER);
				else
					this.FINISHNUMBER = base.SetintAsString(ColumnNames.FINISHNUMBER, value);
			}
		}
		
		public virtual System.String s_MINCOMPETITORSTARTNUMBER
		{
			get
			{
				return IsColumnNull(ColumnNames.MINCOMPETITORSTARTNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.MINCOMPETITORSTARTNUMBER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.MINCOMPETITORSTARTNUMBER);
				else
					this.MINCOMPETITORSTARTNUMBER = base.SetintAsString(ColumnNames.MINCOMPETITORSTARTNUMBER, value);
			}
		}
		
		public virtual System.String s_FIRSTSTARTTIME
		{
			get
			{
				// Same rule as s_NAME: a null start time comes back as an empty string.
				return IsColumnNull(ColumnNames.FIRSTSTARTTIME) ? string.Empty : base.GetstringAsString(ColumnNames.FIRSTSTARTTIME);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.FIRSTSTARTTIME);
				else
					this.FIRSTSTARTTIME = base.SetstringAsString(ColumnNames.FIRSTSTARTTIME, value);
			}
		}
		
		public virtual System.String s_ORDERNUMBER
		{
			get
			{
				return IsColumnNull(ColumnNames.ORDERNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.ORDERNUMBER);
			}
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ORDERNUMBER);
				else
					this.ORDERNUMBER = base.SetintAsString(ColumnNames.ORDERNUMBER, value);
			}
		}
		
		public virtual System.String s_ROWVERSION
		{
			get
			{
				return IsColumnNull(ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
			}
			set
			{
				// Text goes through SetDateTimeAsString, whose parsing decides which date formats
				// are accepted before the value reaches ROWVERSION.
				if(string.Empty == value)
					SetColumnNull(ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(ColumnNames.ROWVERSION, value);
			}
		}
		
		#region Where Clause
		/// <summary>
		/// Builds filter conditions on the owning entity's Query. Each column has a cached getter
		/// that adds its condition once and returns the same WhereParameter on later reads, while
		/// TearOff adds a new condition on every read.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created once per clause and then reused; it holds nothing but a link back to this
			/// clause.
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
			/// Every getter here creates a WhereParameter and registers it with the entity's Query
			/// at once, so even reading a property changes the query. Reading STARTNUMBER twice
			/// gives two separate conditions on that column, which allows a lower and an upper
			/// bound on the same column.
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
						// Pairs the column name with a fresh @ID parameter, which carries the
						// column's Firebird type and size into the condition.
						WhereParameter where = new WhereParameter(ColumnNames.ID, Parameters.ID);
						// The condition joins the query before the caller sets a value or
						// operator, so it stays in the query even if the returned object is then
						// ignored.
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter CATEGORYID
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.CATEGORYID, Parameters.CATEGORYID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter NAME
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.NAME, Parameters.NAME);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter STARTNUMBER
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.STARTNUMBER, Parameters.STARTNUMBER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter FINISHNUMBER
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.FINISHNUMBER, Parameters.FINISHNUMBER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter MINCOMPETITORSTARTNUMBER
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.MINCOMPETITORSTARTNUMBER, Parameters.MINCOMPETITORSTARTNUMBER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter FIRSTSTARTTIME
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.FIRSTSTARTTIME, Parameters.FIRSTSTARTTIME);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter ORDERNUMBER
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.ORDERNUMBER, Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter ROWVERSION
				{
					get 
					{
						WhereParameter where = new WhereParameter(ColumnNames.ROWVERSION, Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
				
				private WhereClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Caches the first TearOff result, so repeated reads of Where.ID reach the same
			/// condition instead of adding more. For example, setting a value on Where.ID and then
			/// reading Where.ID again still leaves one ID condition in the query.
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
		
			public WhereParameter CATEGORYID
			{
				get
				{
					if(_CATEGORYID_W == null)
					{
						_CATEGORYID_W = TearOff.CATEGORYID;
					}

					return _CATEGORYID_W;
				}
			}
		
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
		
			public WhereParameter STARTNUMBER
			{
				get
				{
					if(_STARTNUMBER_W == null)
					{
						_STARTNUMBER_W = TearOff.STARTNUMBER;
					}

					return _STARTNUMBER_W;
				}
			}
		
			public WhereParameter FINISHNUMBER
			{
				get
				{
					if(_FINISHNUMBER_W == null)
					{
						_FINISHNUMBER_W = TearOff.FINISHNUMBER;
					}

					return _FINISHNUMBER_W;
				}
			}
		
			public WhereParameter MINCOMPETITORSTARTNUMBER
			{
				get
				{
					if(_MINCOMPETITORSTARTNUMBER_W == null)
					{
						_MINCOMPETITORSTARTNUMBER_W = TearOff.MINCOMPETITORSTARTNUMBER;
					}

					return _MINCOMPETITORSTARTNUMBER_W;
				}
			}
		
			public WhereParameter FIRSTSTARTTIME
			{
				get
				{
					if(_FIRSTSTARTTIME_W == null)
					{
						_FIRSTSTARTTIME_W = TearOff.FIRSTSTARTTIME;
					}

					return _FIRSTSTARTTIME_W;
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
			/// Both halves are needed. Clearing only the caches would leave the old conditions in
			/// the query. Flushing only the query would leave the cached getters returning
			/// parameters that are no longer part of it, so values set on them would not reach the
			/// query.
			/// </summary>
			public void WhereClauseReset()
			{
				this._ID_W = null;
				this._CATEGORYID_W = null;
				this._NAME_W = null;
				this._STARTNUMBER_W = null;
				this._FINISHNUMBER_W = null;
				this._MINCOMPETITORSTARTNUMBER_W = null;
				this._FIRSTSTARTTIME_W = null;
				this._ORDERNUMBER_W = null;
				this._ROWVERSION_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
			/// <summary>
			/// One cache field per column; null means that column's condition has not been added
			/// since the clause was created or last reset.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _CATEGORYID_W = null;
			private WhereParameter _NAME_W = null;
			private WhereParameter _STARTNUMBER_W = null;
			private WhereParameter _FINISHNUMBER_W = null;
			private WhereParameter _MINCOMPETITORSTARTNUMBER_W = null;
			private WhereParameter _FIRSTSTARTTIME_W = null;
			private WhereParameter _ORDERNUMBER_W = null;
			private WhereParameter _ROWVERSION_W = null;
			/// <summary>
			/// Typed as BusinessEntity, so the clause relies only on the Query object that the base
			/// exposes.
			/// </summary>
			private BusinessEntity _entity = null;
			private TearOffWhereParameter _tearOff;
			
		}

		/// <summary>
		/// Built on the first read and kept until FlushData sets the field back to null.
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
		/// Mirrors WhereClause for aggregates. Cached getters add one AggregateParameter per
		/// column, TearOff adds one per read, and all of them are registered on the same Query
		/// object as the where conditions.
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
			/// Each read creates and registers a new aggregate, so two reads of one property give
			/// two aggregates on that column.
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
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.ID, Parameters.ID);
						// Registered at once, so the aggregate is part of the query whether or not
						// the caller keeps the returned object.
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter CATEGORYID
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.CATEGORYID, Parameters.CATEGORYID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter NAME
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.NAME, Parameters.NAME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter STARTNUMBER
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.STARTNUMBER, Parameters.STARTNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter FINISHNUMBER
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.FINISHNUMBER, Parameters.FINISHNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter MINCOMPETITORSTARTNUMBER
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.MINCOMPETITORSTARTNUMBER, Parameters.MINCOMPETITORSTARTNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter FIRSTSTARTTIME
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.FIRSTSTARTTIME, Parameters.FIRSTSTARTTIME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter ORDERNUMBER
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.ORDERNUMBER, Parameters.ORDERNUMBER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
			
				public AggregateParameter ROWVERSION
				{
					get 
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.ROWVERSION, Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
				
				private AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// The cache fields reuse the _W suffix from WhereClause but hold AggregateParameter
			/// objects; null means the aggregate has not been added yet.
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
		
			public AggregateParameter CATEGORYID
			{
				get
				{
					if(_CATEGORYID_W == null)
					{
						_CATEGORYID_W = TearOff.CATEGORYID;
					}

					return _CATEGORYID_W;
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
		
			public AggregateParameter STARTNUMBER
			{
				get
				{
					if(_STARTNUMBER_W == null)
					{
						_STARTNUMBER_W = TearOff.STARTNUMBER;
					}

					return _STARTNUMBER_W;
				}
			}
		
			public AggregateParameter FINISHNUMBER
			{
				get
				{
					if(_FINISHNUMBER_W == null)
					{
						_FINISHNUMBER_W = TearOff.FINISHNUMBER;
					}

					return _FINISHNUMBER_W;
				}
			}
		
			public AggregateParameter MINCOMPETITORSTARTNUMBER
			{
				get
				{
					if(_MINCOMPETITORSTARTNUMBER_W == null)
					{
						_MINCOMPETITORSTARTNUMBER_W = TearOff.MINCOMPETITORSTARTNUMBER;
					}

					return _MINCOMPETITORSTARTNUMBER_W;
				}
			}
		
			public AggregateParameter FIRSTSTARTTIME
			{
				get
				{
					if(_FIRSTSTARTTIME_W == null)
					{
						_FIRSTSTARTTIME_W = TearOff.FIRSTSTARTTIME;
					}

					return _FIRSTSTARTTIME_W;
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
			
			/// <summary>
			/// Clears the caches and the query's aggregate list together, for the same reason
			/// WhereClauseReset clears both; where conditions are left untouched.
			/// </summary>
			public void AggregateClauseReset()
			{
				this._ID_W = null;
				this._CATEGORYID_W = null;
				this._NAME_W = null;
				this._STARTNUMBER_W = null;
				this._FINISHNUMBER_W = null;
				this._MINCOMPETITORSTARTNUMBER_W = null;
				this._FIRSTSTARTTIME_W = null;
				this._ORDERNUMBER_W = null;
				this._ROWVERSION_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			private AggregateParameter _ID_W = null;
			private AggregateParameter _CATEGORYID_W = null;
			private AggregateParameter _NAME_W = null;
			private AggregateParameter _STARTNUMBER_W = null;
			private AggregateParameter _FINISHNUMBER_W = null;
			private AggregateParameter _MINCOMPETITORSTARTNUMBER_W = null;
			private AggregateParameter _FIRSTSTARTTIME_W = null;
			private AggregateParameter _ORDERNUMBER_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private BusinessEntity _entity = null;
			private TearOffAggregateParameter _tearOff;
			
		}

		/// <summary>
		/// Same lifetime as Where: created on first read and dropped by FlushData.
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
		
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The nine placeholders are positional, so they must line up with the nine parameters
			// CreateParameters adds, in this order: ID, CATEGORYID, NAME, STARTNUMBER,
			// FINISHNUMBER, MINCOMPETITORSTARTNUMBER, FIRSTSTARTTIME, ORDERNUMBER, ROWVERSION.
			cmd.CommandText = "EXECUTE PROCEDURE PI_SUBCATEGORY (?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			// Only the insert marks ID as InputOutput. Because its SourceColumn is ID, a key value
			// returned by PI_SUBCATEGORY can be written back into the row's ID column.
			cmd.Parameters[Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Uses the same argument order as the insert, but ID stays input only, so nothing is
			// read back from PU_SUBCATEGORY into the row.
			cmd.CommandText = "EXECUTE PROCEDURE PU_SUBCATEGORY (?,?,?,?,?,?,?,?,?)";
			CreateParameters(cmd);
			return cmd;
		}
	
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Takes only the key, so no other column, ROWVERSION included, reaches PD_SUBCATEGORY.
			cmd.CommandText = "EXECUTE PROCEDURE PD_SUBCATEGORY (?)";
			FbParameter p;
			p = (FbParameter)cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			// Reads the key from the row's Current version, as every parameter in this entity
			// does.
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		
		/// <summary>
		/// Adds one parameter per column, each bound by SourceColumn so the adapter fills it from
		/// the row being saved. The order of these Add calls is the argument order the procedures
		/// receive, so moving one shifts every later value into the wrong argument. It returns the
		/// same command it was given.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = (FbParameter)cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.CATEGORYID);
			p.SourceColumn = ColumnNames.CATEGORYID;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.NAME);
			p.SourceColumn = ColumnNames.NAME;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.STARTNUMBER);
			p.SourceColumn = ColumnNames.STARTNUMBER;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.FINISHNUMBER);
			p.SourceColumn = ColumnNames.FINISHNUMBER;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.MINCOMPETITORSTARTNUMBER);
			p.SourceColumn = ColumnNames.MINCOMPETITORSTARTNUMBER;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.FIRSTSTARTTIME);
			p.SourceColumn = ColumnNames.FIRSTSTARTTIME;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.ORDERNUMBER);
			p.SourceColumn = ColumnNames.ORDERNUMBER;
			p.SourceVersion = DataRowVersion.Current;
			p = (FbParameter)cmd.Parameters.Add(Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		
    	#region Parameters
		/// <summary>
		/// Each getter returns a new FbParameter, so every command gets its own instances. Setting
		/// a value or Direction on one, as GetInsertCommand does for ID, never affects another
		/// command or a where or aggregate condition.
		/// </summary>
		protected class Parameters 
		{
			public static FbParameter ID
			{
				get { return new FbParameter("@ID", FbDbType.Integer, 0); }
			}
			public static FbParameter CATEGORYID
			{
				get { return new FbParameter("@CATEGORYID", FbDbType.Integer, 0); }
			}
			public static FbParameter NAME
			{
				// NAME is sized 20 and FIRSTSTARTTIME 8, while the integer and timestamp
				// parameters pass size 0 and leave the size to their type.
				get { return new FbParameter("@NAME", FbDbType.VarChar, 20); }
			}
			public static FbParameter STARTNUMBER
			{
				get { return new FbParameter("@STARTNUMBER", FbDbType.Integer, 0); }
			}
			public static FbParameter FINISHNUMBER
			{
				get { return new FbParameter("@FINISHNUMBER", FbDbType.Integer, 0); }
			}
			public static FbParameter MINCOMPETITORSTARTNUMBER
			{
				get { return new FbParameter("@MINCOMPETITORSTARTNUMBER", FbDbType.Integer, 0); }
			}
			public static FbParameter FIRSTSTARTTIME
			{
				get { return new FbParameter("@FIRSTSTARTTIME", FbDbType.VarChar, 8); }
			}
			public static FbParameter ORDERNUMBER
			{
				get { return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0); }
			}
			public static FbParameter ROWVERSION
			{
				get { return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0); }
			}
		}
		#endregion
		
		#region ColumnNames
		/// <summary>
		/// Database column names. Here they match the property names character for character, so
		/// each mapping method below returns its own input for any known name.
		/// </summary>
		public class ColumnNames
		{
            public const string ID = "ID";
            public const string CATEGORYID = "CATEGORYID";
            public const string NAME = "NAME";
            public const string STARTNUMBER = "STARTNUMBER";
            public const string FINISHNUMBER = "FINISHNUMBER";
            public const string MINCOMPETITORSTARTNUMBER = "MINCOMPETITORSTARTNUMBER";
            public const string FIRSTSTARTTIME = "FIRSTSTARTTIME";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// Fills the table on the first call and then looks the name up. Hashtable keys compare
			/// case-sensitively by default, so ToPropertyName("NAME") returns "NAME", while "name"
			/// or any unknown name finds no entry and yields null through the cast.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _SUBCATEGORY.PropertyNames.ID;
					ht[CATEGORYID] = _SUBCATEGORY.PropertyNames.CATEGORYID;
					ht[NAME] = _SUBCATEGORY.PropertyNames.NAME;
					ht[STARTNUMBER] = _SUBCATEGORY.PropertyNames.STARTNUMBER;
					ht[FINISHNUMBER] = _SUBCATEGORY.PropertyNames.FINISHNUMBER;
					ht[MINCOMPETITORSTARTNUMBER] = _SUBCATEGORY.PropertyNames.MINCOMPETITORSTARTNUMBER;
					ht[FIRSTSTARTTIME] = _SUBCATEGORY.PropertyNames.FIRSTSTARTTIME;
					ht[ORDERNUMBER] = _SUBCATEGORY.PropertyNames.ORDERNUMBER;
					ht[ROWVERSION] = _SUBCATEGORY.PropertyNames.ROWVERSION;

				}
				return (string)ht[columnName];
			}

			/// <summary>
			/// Shared by all callers and built lazily; it stays null until the first lookup.
			/// </summary>
			static private Hashtable ht = null;
		}
		#endregion		
		
		#region PropertyNames
		public class PropertyNames
		{
            public const string ID = "ID";
            public const string CATEGORYID = "CATEGORYID";
            public const string NAME = "NAME";
            public const string STARTNUMBER = "STARTNUMBER";
            public const string FINISHNUMBER = "FINISHNUMBER";
            public const string MINCOMPETITORSTARTNUMBER = "MINCOMPETITORSTARTNUMBER";
            public const string FIRSTSTARTTIME = "FIRSTSTARTTIME";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// The inverse of ColumnNames.ToPropertyName with the same rules: only an exact,
			/// case-sensitive match is found, and an unknown name gives null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _SUBCATEGORY.ColumnNames.ID;
					ht[CATEGORYID] = _SUBCATEGORY.ColumnNames.CATEGORYID;
					ht[NAME] = _SUBCATEGORY.ColumnNames.NAME;
					ht[STARTNUMBER] = _SUBCATEGORY.ColumnNames.STARTNUMBER;
					ht[FINISHNUMBER] = _SUBCATEGORY.ColumnNames.FINISHNUMBER;
					ht[MINCOMPETITORSTARTNUMBER] = _SUBCATEGORY.ColumnNames.MINCOMPETITORSTARTNUMBER;
					ht[FIRSTSTARTTIME] = _SUBCATEGORY.ColumnNames.FIRSTSTARTTIME;
					ht[ORDERNUMBER] = _SUBCATEGORY.ColumnNames.ORDERNUMBER;
					ht[ROWVERSION] = _SUBCATEGORY.ColumnNames.ROWVERSION;

				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
		}		
		#endregion
		
		#region StringPropertyNames
		/// <summary>
		/// Names of the s_ properties, for code that binds to the text form of a column by name;
		/// this class has no lookup method of its own.
		/// </summary>
		public class StringPropertyNames
		{
            public const string ID = "s_ID";
            public const string CATEGORYID = "s_CATEGORYID";
            public const string NAME = "s_NAME";
            public const string STARTNUMBER = "s_STARTNUMBER";
            public const string FINISHNUMBER = "s_FINISHNUMBER";
            public const string MINCOMPETITORSTARTNUMBER = "s_MINCOMPETITORSTARTNUMBER";
            public const string FIRSTSTARTTIME = "s_FIRSTSTARTTIME";
            public const string ORDERNUMBER = "s_ORDERNUMBER";
            public const string ROWVERSION = "s_ROWVERSION";
		}		
		#endregion
	}
}

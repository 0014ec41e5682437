/*
 * Maps rows of the Firebird table CATEGORY_COURSE onto a dOOdads entity, with typed and string
 * accessors for the four columns ID, COURSEID, SUBCATEGORYID and ROWVERSION. Reads go through the
 * stored procedures PL_CATEGORY_COURSE and PK_CATEGORY_COURSE by way of LoadFromSql. Saves use the
 * insert, update and delete commands built here, which call PI_, PU_ and PD_ procedures with
 * parameters bound to the row's columns. The Where and Aggregate clause objects are created lazily
 * and register parameters on the entity's Query. FlushData drops them, so the next access builds
 * fresh ones.
 */
#region Using Directives
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

using System.Collections;
using System.Collections.Specialized;

using MyGeneration.dOOdads;
#endregion

namespace ObriRio.DataAccessLayer
{
	public abstract class _CATEGORY_COURSE : FirebirdSqlEntity
	{
		/// <summary>
		/// Stays null until Where is first read, and is reset to null by FlushData.
		/// </summary>
		private _CATEGORY_COURSE.WhereClause _whereClause = null;
		private _CATEGORY_COURSE.AggregateClause _aggregateClause = null;						
		public _CATEGORY_COURSE()
		{
			this.QuerySource = "CATEGORY_COURSE";
			this.MappingName = "CATEGORY_COURSE";
			base.Dialect = 3;
		}

		public override void AddNew() 
		{
			base.AddNew();
		}
		
		/// <summary>
		/// Clears the cached clause objects before the base flush, so that Where and Aggregate
		/// afterwards build new objects instead of handing back ones from the flushed state.
		/// </summary>
		public override void FlushData() 
		{
			_whereClause = null;
			_aggregateClause = null;		
			base.FlushData();
		}
		
		/// <summary>
		/// Passes a null parameter list, so the PL_CATEGORY_COURSE procedure runs without
		/// arguments; the result is whatever LoadFromSql reports.
		/// </summary>
		public Boolean LoadAll() 
		{
			System.Collections.Specialized.ListDictionary parameters = null;
			return base.LoadFromSql("PL_CATEGORY_COURSE", parameters);
		}		
			
		public virtual Boolean LoadByPrimaryKey(Int32 ID)
		{
			System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			parameters.Add(_CATEGORY_COURSE.Parameters.ID, ID);

			return base.LoadFromSql("PK_CATEGORY_COURSE", parameters);
		}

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
		
		public virtual int COURSEID
		{
			get
			{
				return base.Getint("COURSEID");
			}
			set
			{
				base.Setint("COURSEID", value);
			}
		}
		
		public virtual int SUBCATEGORYID
		{
			get
			{
				return base.Getint("SUBCATEGORYID");
			}
			set
			{
				base.Setint("SUBCATEGORYID", value);
			}
		}
		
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
		
		/// <summary>
		/// Exposes ID as text. A null column reads as an empty string, and assigning exactly
		/// string.Empty stores null. Any other string is converted by SetintAsString and assigned
		/// through the virtual ID property, so an override of ID also sees it. For example, "42"
		/// stores 42.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			set
			{
				if (string.Empty == value)
					SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
		
		public virtual string s_COURSEID
		{
			get
			{
				return IsColumnNull("COURSEID") ? string.Empty : base.GetintAsString("COURSEID");
			}
			set
			{
				if (string.Empty == value)
					SetColumnNull("COURSEID");
				else
					this.COURSEID = base.SetintAsString("COURSEID", value);
			}
		}
		
		public virtual string s_SUBCATEGORYID
		{
			get
			{
				return IsColumnNull("SUBCATEGORYID") ? string.Empty : base.GetintAsString("SUBCATEGORYID");
			}
			set
			{
				if (string.Empty == value)
					SetColumnNull("SUBCATEGORYID");
				else
					this.SUBCATEGORYID = base.SetintAsString("SUBCATEGORYID", value);
			}
		}
		
		/// <summary>
		/// Same pattern for the timestamp column: empty string means null, and any other text goes
		/// through SetDateTimeAsString and then the ROWVERSION property.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			set
			{
				if (string.Empty == value)
					SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}			

		/// <summary>
		/// One WhereClause per entity is created on first access and reused until FlushData clears
		/// it.
		/// </summary>
		public _CATEGORY_COURSE.WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new _CATEGORY_COURSE.WhereClause(this);
				}
				
				return _whereClause;
			}
		}
		
		public _CATEGORY_COURSE.AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _CATEGORY_COURSE.AggregateClause(this);
				}
				
				return _aggregateClause;
			}
		}
		
		/// <summary>
		/// The "?" placeholders are positional, so the order in which CreateParameters adds
		/// parameters must match the order of the procedure's arguments.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PI_CATEGORY_COURSE (?,?,?,?)";
            CreateParameters(cmd);

            //Return the ID which is of type InputOutput
            FbParameter parameter = (FbParameter)(cmd.Parameters[_CATEGORY_COURSE.Parameters.ID.ParameterName]);
            // With the direction set to InputOutput and SourceColumn set to ID, a value the
            // procedure returns for ID can be written back into the row's ID column after the
            // insert.
            parameter.Direction = ParameterDirection.InputOutput;		
			
			return cmd;
		}
		
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_CATEGORY_COURSE (?,?,?,?)";
			CreateParameters(cmd);
			return cmd;	
		}
		
		/// <summary>
		/// Sends only the key column, taken from the row's current version.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();		
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_CATEGORY_COURSE (?)";
			FbParameter p;
			
			p = cmd.Parameters.Add(_CATEGORY_COURSE.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
		/// <summary>
		/// Adds the four column parameters in the fixed order ID, COURSEID, SUBCATEGORYID,
		/// ROWVERSION, each bound to the row's current value. It returns the same command it was
		/// given; the callers ignore that return value.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			
			p = cmd.Parameters.Add(_CATEGORY_COURSE.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_CATEGORY_COURSE.Parameters.COURSEID);
			p.SourceColumn = "COURSEID";
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_CATEGORY_COURSE.Parameters.SUBCATEGORYID);
			p.SourceColumn = "SUBCATEGORYID";
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_CATEGORY_COURSE.Parameters.ROWVERSION);
			p.SourceColumn = "ROWVERSION";
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		
    	/// <summary>
    	/// Each property read builds a new FbParameter, so every command and where or aggregate
    	/// entry gets its own instance rather than sharing one.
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
			
			public static FbParameter COURSEID
			{
				get
				{
					return new FbParameter("@COURSEID", FbDbType.Integer, 0);
				}
			}
			
			public static FbParameter SUBCATEGORYID
			{
				get
				{
					return new FbParameter("@SUBCATEGORYID", FbDbType.Integer, 0);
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

		/// <summary>
		/// Here the column names and property names are identical strings, so both lookup tables
		/// map each of the four names to itself.
		/// </summary>
		public class ColumnNames
		{  
            public const string ID = "ID";
            public const string COURSEID = "COURSEID";
            public const string SUBCATEGORYID = "SUBCATEGORYID";
            public const string ROWVERSION = "ROWVERSION";

			/// <summary>
			/// The table is filled on the first call. A name that is not one of the four gives
			/// null, because a Hashtable indexer returns null for a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CATEGORY_COURSE.PropertyNames.ID;
					ht[COURSEID] = _CATEGORY_COURSE.PropertyNames.COURSEID;
					ht[SUBCATEGORYID] = _CATEGORY_COURSE.PropertyNames.SUBCATEGORYID;
					ht[ROWVERSION] = _CATEGORY_COURSE.PropertyNames.ROWVERSION;

				}

				return (string)ht[columnName];
			}

			static private Hashtable ht = null; 			
		}
		
		public class PropertyNames
		{  
            public const string ID = "ID";
            public const string COURSEID = "COURSEID";
            public const string SUBCATEGORYID = "SUBCATEGORYID";
            public const string ROWVERSION = "ROWVERSION";

			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CATEGORY_COURSE.ColumnNames.ID;
					ht[COURSEID] = _CATEGORY_COURSE.ColumnNames.COURSEID;
					ht[SUBCATEGORYID] = _CATEGORY_COURSE.ColumnNames.SUBCATEGORYID;
					ht[ROWVERSION] = _CATEGORY_COURSE.ColumnNames.ROWVERSION;

				}

				return (string)ht[propertyName];
			}

			static private Hashtable ht = null; 			
		}
		
		/// <summary>
		/// Names of the string-typed s_ properties, which differ from the column names by the s_
		/// prefix.
		/// </summary>
		public class StringPropertyNames
		{  
            public const string ID = "s_ID";
            public const string COURSEID = "s_COURSEID";
            public const string SUBCATEGORYID = "s_SUBCATEGORYID";
            public const string ROWVERSION = "s_ROWVERSION";
		}

		/// <summary>
		/// Builds filter conditions for the owning entity's Query. Each column property caches the
		/// parameter it registers first.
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
			/// <summary>
			/// Every read of a property here creates a new WhereParameter and adds it to the query.
			/// Reading TearOff.ID twice therefore adds two separate conditions on ID, for example a
			/// lower and an upper bound.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(_CATEGORY_COURSE.WhereClause clause)
				{
					this._clause = clause;
				}
				

				public WhereParameter ID
				{
					get 
					{
						WhereParameter parm = new WhereParameter("ID", _CATEGORY_COURSE.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter COURSEID
				{
					get 
					{
						WhereParameter parm = new WhereParameter("COURSEID", _CATEGORY_COURSE.Parameters.COURSEID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter SUBCATEGORYID
				{
					get 
					{
						WhereParameter parm = new WhereParameter("SUBCATEGORYID", _CATEGORY_COURSE.Parameters.SUBCATEGORYID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public WhereParameter ROWVERSION
				{
					get 
					{
						WhereParameter parm = new WhereParameter("ROWVERSION", _CATEGORY_COURSE.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				private _CATEGORY_COURSE.WhereClause _clause;
			}
			#endregion

			/// <summary>
			/// The first read registers a condition through TearOff; later reads return that same
			/// object, so repeated use of Where.ID adds only one condition.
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

			public WhereParameter COURSEID
			{
				get 
				{
					if(_COURSEID_W == null)
					{
						_COURSEID_W = TearOff.COURSEID;
					}

					return _COURSEID_W;
				}
			}

			public WhereParameter SUBCATEGORYID
			{
				get 
				{
					if(_SUBCATEGORYID_W == null)
					{
						_SUBCATEGORYID_W = TearOff.SUBCATEGORYID;
					}

					return _SUBCATEGORYID_W;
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
			/// Both steps are needed: clearing the cached fields keeps them from pointing at
			/// parameters that the query flush has removed, and the flush removes the conditions
			/// from the query itself.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_COURSEID_W = null;
				_SUBCATEGORYID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
			#region Where Members
			/// <summary>
			/// Created on first use of TearOff and kept for the life of this clause.
			/// </summary>
			private _CATEGORY_COURSE.WhereClause.TearOffWhereParameter _tearOff;		
			
			private WhereParameter _ID_W = null;
			private WhereParameter _COURSEID_W = null;
			private WhereParameter _SUBCATEGORYID_W = null;
			private WhereParameter _ROWVERSION_W = null;
			
			/// <summary>
			/// Typed as BusinessEntity, which is all the tear-off needs to reach Query.
			/// </summary>
			private BusinessEntity _entity = null;
			#endregion
		}
	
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
			/// <summary>
			/// As with the where tear-off, each property read adds another aggregate parameter for
			/// that column to the query.
			/// </summary>
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(_CATEGORY_COURSE.AggregateClause clause)
				{
					this._clause = clause;
				}
				

				public AggregateParameter ID
				{
					get 
					{
						AggregateParameter parm = new AggregateParameter("ID", _CATEGORY_COURSE.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				public AggregateParameter COURSEID
				{
					get 
					{
						AggregateParameter parm = new AggregateParameter("COURSEID", _CATEGORY_COURSE.Parameters.COURSEID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				public AggregateParameter SUBCATEGORYID
				{
					get 
					{
						AggregateParameter parm = new AggregateParameter("SUBCATEGORYID", _CATEGORY_COURSE.Parameters.SUBCATEGORYID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				public AggregateParameter ROWVERSION
				{
					get 
					{
						AggregateParameter parm = new AggregateParameter("ROWVERSION", _CATEGORY_COURSE.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
				
				private _CATEGORY_COURSE.AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Caches the first aggregate parameter for ID. The field naming follows the where
			/// clause even though these hold aggregate parameters.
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

			public AggregateParameter COURSEID
			{
				get 
				{
					if(_COURSEID_W == null)
					{
						_COURSEID_W = TearOff.COURSEID;
					}

					return _COURSEID_W;
				}
			}

			public AggregateParameter SUBCATEGORYID
			{
				get 
				{
					if(_SUBCATEGORYID_W == null)
					{
						_SUBCATEGORYID_W = TearOff.SUBCATEGORYID;
					}

					return _SUBCATEGORYID_W;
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
			/// Drops the cached aggregate parameters and flushes them from the query, so that the
			/// next property read registers afresh.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_COURSEID_W = null;
				_SUBCATEGORYID_W = null;
				_ROWVERSION_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			#region Aggregate Members
			private _CATEGORY_COURSE.AggregateClause.TearOffAggregateParameter _tearOff;
			
			private AggregateParameter _ID_W = null;
			private AggregateParameter _COURSEID_W = null;
			private AggregateParameter _SUBCATEGORYID_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			
			private BusinessEntity _entity = null;
			#endregion
		}
		
		
	}
}

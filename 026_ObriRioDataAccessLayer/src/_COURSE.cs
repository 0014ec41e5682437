/*
 * Maps the COURSE table to an entity whose typed and text properties read and write columns of the
 * base class's row data by column name. Loading goes through the PL_COURSE and PK_COURSE
 * procedures, and saving goes through three command builders. The insert, update and delete
 * commands call the PI_COURSE, PU_COURSE and PD_COURSE procedures with positional parameters, each
 * bound to a row column. The Where and Aggregate properties build clause objects on first read and
 * cache them on the entity. Reading a column on either clause registers a parameter with the
 * entity's Query, and FlushData drops both cached clauses.
 */
using System;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Encapsulates the 'COURSE' table
	/// </summary>
	public abstract class _COURSE : MyGeneration.dOOdads.FirebirdSqlEntity
	{
		/// <summary>
		/// Initializes a new instance of the _COURSE object.
		/// </summary>
		public _COURSE()
		{
			// QuerySource and MappingName both name the COURSE table, and Dialect selects Firebird
			// SQL dialect 3 for the generated statements.
			this.QuerySource = "COURSE";
			this.MappingName = "COURSE";
			this.Dialect = 3;
		}

		/// <summary>
		/// Only delegates to the base, so a new row is added exactly as the base class does it.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
		}

		public override void FlushData()
		{
			// Dropping the cached clauses makes the next read of Where or Aggregate build a new
			// clause object. Without this, the old clause would hand back its cached parameters
			// from the earlier query.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}

		public bool LoadAll()
		{
			// Passes the procedure name with no parameters, and returns the base method's result.
			return base.LoadFromSql("PL_COURSE", null);
		}

		public virtual bool LoadByPrimaryKey(System.Int32 ID)
		{
			// The key is the FbParameter object rather than its name. Parameters.ID builds a new
			// instance on each read, so this dictionary owns the one added here.
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_COURSE.Parameters.ID, ID);

			return base.LoadFromSql("PK_COURSE", parameters);
		}

		#region Parameters

		/// <summary>
		/// Each getter builds a new FbParameter on every read, so no two commands or clause
		/// parameters share an instance. NAME carries a size of 50 and the fixed-width types carry
		/// 0.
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
			
			public static FbParameter NAME
			{
				get
				{
					return new FbParameter("@NAME", FbDbType.VarChar, 50);
				}
			}
			
			public static FbParameter COURSE_LENGTH
			{
				get
				{
					return new FbParameter("@COURSE_LENGTH", FbDbType.Double, 0);
				}
			}
			
			public static FbParameter CLIMBAMOUNT
			{
				get
				{
					return new FbParameter("@CLIMBAMOUNT", FbDbType.Integer, 0);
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
		/// Column-name constants, used as keys into the row data and as SourceColumn on command
		/// parameters.
		/// </summary>
		public class ColumnNames
		{ 
			public const string ID = "ID";
			public const string NAME = "NAME";
			public const string COURSE_LENGTH = "COURSE_LENGTH";
			public const string CLIMBAMOUNT = "CLIMBAMOUNT";
			public const string ROWVERSION = "ROWVERSION";
			public const string COMPETITION_ID = "COMPETITION_ID";
	
			/// <summary>
			/// Builds the lookup table on the first call and reuses it afterwards. Every column and
			/// property name here is the same text, so ToPropertyName("NAME") returns "NAME". A
			/// name that isn't in the table reads back as null from the Hashtable, so the method
			/// returns null rather than throwing.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _COURSE.PropertyNames.ID;
					ht[NAME] = _COURSE.PropertyNames.NAME;
					ht[COURSE_LENGTH] = _COURSE.PropertyNames.COURSE_LENGTH;
					ht[CLIMBAMOUNT] = _COURSE.PropertyNames.CLIMBAMOUNT;
					ht[ROWVERSION] = _COURSE.PropertyNames.ROWVERSION;
					ht[COMPETITION_ID] = _COURSE.PropertyNames.COMPETITION_ID;
				}
				return (string)ht[columnName];
			}
			
			/// <summary>
			/// Static, so one table is shared by every instance and built at most once per
			/// first-call race.
			/// </summary>
			static private Hashtable ht = null; 
		}
		#endregion		
		
		#region PropertyNames
		
		public class PropertyNames
		{ 
			public const string ID = "ID";
			public const string NAME = "NAME";
			public const string COURSE_LENGTH = "COURSE_LENGTH";
			public const string CLIMBAMOUNT = "CLIMBAMOUNT";
			public const string ROWVERSION = "ROWVERSION";
			public const string COMPETITION_ID = "COMPETITION_ID";
	
			/// <summary>
			/// Mirror of ToPropertyName, mapping property names back to column names. An unknown
			/// name also returns null here.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _COURSE.ColumnNames.ID;
					ht[NAME] = _COURSE.ColumnNames.NAME;
					ht[COURSE_LENGTH] = _COURSE.ColumnNames.COURSE_LENGTH;
					ht[CLIMBAMOUNT] = _COURSE.ColumnNames.CLIMBAMOUNT;
					ht[ROWVERSION] = _COURSE.ColumnNames.ROWVERSION;
					ht[COMPETITION_ID] = _COURSE.ColumnNames.COMPETITION_ID;
				}
				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null; 
		}
		#endregion		

		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ text properties, each being the column name with an s_ prefix, for
		/// example s_NAME.
		/// </summary>
		public class StringPropertyNames
		{ 
			public const string ID = "s_ID";
			public const string NAME = "s_NAME";
			public const string COURSE_LENGTH = "s_COURSE_LENGTH";
			public const string CLIMBAMOUNT = "s_CLIMBAMOUNT";
			public const string ROWVERSION = "s_ROWVERSION";
			public const string COMPETITION_ID = "s_COMPETITION_ID";
		}
		#endregion		
		
		#region Properties
	
		/// <summary>
		/// Typed accessors pass the column name to the base getters and setters. The s_
		/// counterparts check IsColumnNull first, so use them when a column may hold null.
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
		
		public virtual string NAME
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
		
		public virtual double COURSE_LENGTH
		{
			get
			{
				return base.Getdouble(ColumnNames.COURSE_LENGTH);
			}
			
			set
			{
				base.Setdouble(ColumnNames.COURSE_LENGTH, value);
			}
		}
		
		public virtual int CLIMBAMOUNT
		{
			get
			{
				return base.Getint(ColumnNames.CLIMBAMOUNT);
			}
			
			set
			{
				base.Setint(ColumnNames.CLIMBAMOUNT, value);
			}
		}
		
		public virtual DateTime ROWVERSION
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
		
		public virtual int COMPETITION_ID
		{
			get
			{
				return base.Getint(ColumnNames.COMPETITION_ID);
			}
			
			set
			{
				base.Setint(ColumnNames.COMPETITION_ID, value);
			}
		}
		

		#endregion
		
		#region String Properties
		
		
		/// <summary>
		/// The text accessor maps database null to string.Empty and back. Setting "" marks ID null.
		/// Setting "42" parses through SetintAsString and assigns 42 through the ID property. A
		/// null value is not equal to string.Empty, so it takes the parsing branch rather than the
		/// null branch.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}	
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
		}
		
		/// <summary>
		/// Same null-to-empty mapping as s_ID; the non-empty text goes through SetstringAsString
		/// before being stored by the NAME setter.
		/// </summary>
		public virtual string s_NAME
		{
			get
			{
				return this.IsColumnNull(ColumnNames.NAME) ? string.Empty : base.GetstringAsString(ColumnNames.NAME);
			}	
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.NAME);
				else
					this.NAME = base.SetstringAsString(ColumnNames.NAME, value);
			}
		}
		
		/// <summary>
		/// Formatting and parsing of the double are left to GetdoubleAsString and
		/// SetdoubleAsString. An empty string is the only text that stores null.
		/// </summary>
		public virtual string s_COURSE_LENGTH
		{
			get
			{
				return this.IsColumnNull(ColumnNames.COURSE_LENGTH) ? string.Empty : base.GetdoubleAsString(ColumnNames.COURSE_LENGTH);
			}	
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.COURSE_LENGTH);
				else
					this.COURSE_LENGTH = base.SetdoubleAsString(ColumnNames.COURSE_LENGTH, value);
			}
		}
		
		public virtual string s_CLIMBAMOUNT
		{
			get
			{
				return this.IsColumnNull(ColumnNames.CLIMBAMOUNT) ? string.Empty : base.GetintAsString(ColumnNames.CLIMBAMOUNT);
			}	
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.CLIMBAMOUNT);
				else
					this.CLIMBAMOUNT = base.SetintAsString(ColumnNames.CLIMBAMOUNT, value);
			}
		}
		
		/// <summary>
		/// Text round trip of the timestamp through the base DateTime string helpers, with ""
		/// standing for a null column.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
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
		
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.COMPETITION_ID) ? string.Empty : base.GetintAsString(ColumnNames.COMPETITION_ID);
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
		/// Builds filter parameters against the owning entity's Query. Each named property caches
		/// one parameter, so reading Where.NAME twice registers a single filter. Each TearOff
		/// property registers a new one on every read, so reading Where.TearOff.NAME twice adds two
		/// filters on NAME.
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
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.ID, _COURSE.Parameters.ID);
						// Registration happens as soon as the property is read, before the caller
						// has configured the returned parameter. Merely reading a TearOff property
						// therefore adds a filter to the query.
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter NAME
				{
					get
					{
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.NAME, _COURSE.Parameters.NAME);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter COURSE_LENGTH
				{
					get
					{
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.COURSE_LENGTH, _COURSE.Parameters.COURSE_LENGTH);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter CLIMBAMOUNT
				{
					get
					{
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.CLIMBAMOUNT, _COURSE.Parameters.CLIMBAMOUNT);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.ROWVERSION, _COURSE.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parameter = new WhereParameter(_COURSE.ColumnNames.COMPETITION_ID, _COURSE.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}
	
				/// <summary>
				/// Back reference used to reach the clause's entity and, through it, the Query that
				/// collects the parameters.
				/// </summary>
				private _COURSE.WhereClause _clause;
			}
			#endregion

			/// <summary>
			/// Lazily takes one parameter from TearOff and keeps it until WhereClauseReset, so
			/// repeated reads return the same registered object.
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

			public WhereParameter COURSE_LENGTH
			{
				get
				{
					if(_COURSE_LENGTH_W == null)
					{
						_COURSE_LENGTH_W = TearOff.COURSE_LENGTH;
					}
					return _COURSE_LENGTH_W;
				}
			}

			public WhereParameter CLIMBAMOUNT
			{
				get
				{
					if(_CLIMBAMOUNT_W == null)
					{
						_CLIMBAMOUNT_W = TearOff.CLIMBAMOUNT;
					}
					return _CLIMBAMOUNT_W;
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

			private WhereParameter _ID_W = null;
			private WhereParameter _NAME_W = null;
			private WhereParameter _COURSE_LENGTH_W = null;
			private WhereParameter _CLIMBAMOUNT_W = null;
			private WhereParameter _ROWVERSION_W = null;
			private WhereParameter _COMPETITION_ID_W = null;

			/// <summary>
			/// Both halves are needed. Clearing only the caches would leave the old filters in
			/// Query, while flushing only the Query would leave cached parameters that are no
			/// longer registered.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_NAME_W = null;
				_COURSE_LENGTH_W = null;
				_CLIMBAMOUNT_W = null;
				_ROWVERSION_W = null;
				_COMPETITION_ID_W = null;

				this._entity.Query.FlushWhereParameters();
			}
			
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}

		/// <summary>
		/// Created on first read and kept until FlushData clears _whereClause.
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
		/// Same structure as WhereClause, but the parameters go into the Query's aggregate list
		/// instead of its filters.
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
				
	
				public AggregateParameter ID
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.ID, _COURSE.Parameters.ID);
						// As with the where tear-offs, the parameter joins the query as soon as
						// the property is read, and each read adds another.
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter NAME
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.NAME, _COURSE.Parameters.NAME);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter COURSE_LENGTH
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.COURSE_LENGTH, _COURSE.Parameters.COURSE_LENGTH);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter CLIMBAMOUNT
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.CLIMBAMOUNT, _COURSE.Parameters.CLIMBAMOUNT);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.ROWVERSION, _COURSE.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter(_COURSE.ColumnNames.COMPETITION_ID, _COURSE.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}
	
				private _COURSE.AggregateClause _clause;
			}
			#endregion

			/// <summary>
			/// Cached per clause until AggregateClauseReset, so Aggregate.ID read twice registers
			/// one aggregate parameter.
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

			public AggregateParameter COURSE_LENGTH
			{
				get
				{
					if(_COURSE_LENGTH_W == null)
					{
						_COURSE_LENGTH_W = TearOff.COURSE_LENGTH;
					}
					return _COURSE_LENGTH_W;
				}
			}

			public AggregateParameter CLIMBAMOUNT
			{
				get
				{
					if(_CLIMBAMOUNT_W == null)
					{
						_CLIMBAMOUNT_W = TearOff.CLIMBAMOUNT;
					}
					return _CLIMBAMOUNT_W;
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

			private AggregateParameter _ID_W = null;
			private AggregateParameter _NAME_W = null;
			private AggregateParameter _COURSE_LENGTH_W = null;
			private AggregateParameter _CLIMBAMOUNT_W = null;
			private AggregateParameter _ROWVERSION_W = null;
			private AggregateParameter _COMPETITION_ID_W = null;

			/// <summary>
			/// Clears the cached parameters and the Query's aggregate list together, for the same
			/// reason as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_NAME_W = null;
				_COURSE_LENGTH_W = null;
				_CLIMBAMOUNT_W = null;
				_ROWVERSION_W = null;
				_COMPETITION_ID_W = null;

				this._entity.Query.FlushAggregateParameters();
			}
			
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}

		/// <summary>
		/// Lazily created like Where, and dropped by FlushData so a later read starts over.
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
	
		/// <summary>
		/// The six placeholders are positional, so they take values in the order CreateParameters
		/// adds them: ID, NAME, COURSE_LENGTH, CLIMBAMOUNT, ROWVERSION and COMPETITION_ID.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_COURSE (?,?,?,?,?,?)";
			this.CreateParameters(cmd);
			// A fresh Parameters.ID is read only for its name "@ID", which finds the instance
			// already in the collection. InputOutput lets a value the procedure returns for ID
			// flow back to the bound ID column.
			cmd.Parameters[_COURSE.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}
		
		/// <summary>
		/// Uses the same six parameters in the same order as insert, all left as input.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_COURSE (?,?,?,?,?,?)";
			this.CreateParameters(cmd);
			return cmd;
		}
		
		/// <summary>
		/// Deleting needs only the key, so this command adds just the ID parameter bound to the ID
		/// column.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_COURSE (?)";
			DbParameter p;
			p = cmd.Parameters.Add(_COURSE.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
	
		/// <summary>
		/// The order of the Add calls is the contract with the positional placeholders in the
		/// insert and update procedures. Reordering these calls would pass values into the wrong
		/// procedure arguments. SourceColumn with the Current version binds each parameter to that
		/// column's current value in the row being saved.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			DbParameter p;
			p = cmd.Parameters.Add(_COURSE.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.NAME);
			p.SourceColumn = ColumnNames.NAME;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.COURSE_LENGTH);
			p.SourceColumn = ColumnNames.COURSE_LENGTH;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.CLIMBAMOUNT);
			p.SourceColumn = ColumnNames.CLIMBAMOUNT;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.COMPETITION_ID);
			p.SourceColumn = ColumnNames.COMPETITION_ID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
	}
}

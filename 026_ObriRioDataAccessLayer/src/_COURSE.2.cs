/*
 * Maps the COURSE table onto a typed entity for the dOOdads framework, working over Firebird
 * stored procedures. Reads go through PL_COURSE and PK_COURSE, while inserts, updates and deletes
 * get their commands from the GetInsert, GetUpdate and GetDelete overrides. Each column has a
 * typed property and a string property, where an empty string stands for a database null. The
 * Where and Aggregate clause objects are created lazily and cached on the entity, and FlushData
 * drops them. Their parameters are registered with the entity's Query when first touched.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using MyGeneration.dOOdads;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so a concrete subclass is the type that gets instantiated; all column access goes
	/// through the base class getters and setters, keyed by column name.
	/// </summary>
	public abstract class _COURSE : FirebirdSqlEntity
	{

		/// <summary>
		/// Points both the query source and the mapping name at COURSE and sets Firebird SQL
		/// dialect 3, before any load or save.
		/// </summary>
		public _COURSE()
		{
			this.QuerySource = "COURSE";
			this.MappingName = "COURSE";
			this.Dialect = 3;
		}

	#region Private Methods

		public override void AddNew()
		{
			base.AddNew();
		}

		/// <summary>
		/// Clears the cached clause objects before the base flush, so the next read of Where or
		/// Aggregate builds a fresh object instead of returning one tied to the old query state.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;			
			base.FlushData();
		}

		/// <summary>
		/// Passes a null parameter list, so PL_COURSE is called with no arguments; the result is
		/// whatever LoadFromSql returns for that procedure.
		/// </summary>
		public bool LoadAll()
		{
			ListDictionary parameters = null;
		
			return base.LoadFromSql("PL_COURSE", parameters);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			parameters.Add(_COURSE.Parameters.ID, ID);
		
			return base.LoadFromSql("PK_COURSE", parameters);
		}

	#endregion
		
	#region Public Properties

		/// <summary>
		/// Typed accessors read and write the current row by column name; the string-form
		/// properties below handle nulls.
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
		
		public virtual string NAME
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
		
		public virtual double COURSE_LENGTH
		{
			get
			{
				return base.Getdouble("COURSE_LENGTH");
			}
			set
			{
				base.Setdouble("COURSE_LENGTH", value);
			}
		}
		
		public virtual int CLIMBAMOUNT
		{
			get
			{
				return base.Getint("CLIMBAMOUNT");
			}
			set
			{
				base.Setint("CLIMBAMOUNT", value);
			}
		}
		
		/// <summary>
		/// Held as DateTime here, and sent to the database as a TimeStamp parameter by
		/// Parameters.ROWVERSION.
		/// </summary>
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
		
		#region String Properties

		/// <summary>
		/// Each string property maps an empty string to a database null in both directions. For
		/// example, setting s_CLIMBAMOUNT to "" marks the column null, and reading it back then
		/// gives "" rather than a number.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull("ID") ? String.Empty : base.GetintAsString("ID");
			}
			set
			{
				// Only an exact empty string clears the column; any other text goes through the
				// base conversion and is then stored through the typed property.
				if(String.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
		
		public virtual string s_NAME
		{
			get
			{
				return this.IsColumnNull("NAME") ? String.Empty : base.GetstringAsString("NAME");
			}
			set
			{
				if(String.Empty == value)
					this.SetColumnNull("NAME");
				else
					this.NAME = base.SetstringAsString("NAME", value);
			}
		}
		
		public virtual string s_COURSE_LENGTH
		{
			get
			{
				return this.IsColumnNull("COURSE_LENGTH") ? String.Empty : base.GetdoubleAsString("COURSE_LENGTH");
			}
			set
			{
				if(String.Empty == value)
					this.SetColumnNull("COURSE_LENGTH");
				else
					this.COURSE_LENGTH = base.SetdoubleAsString("COURSE_LENGTH", value);
			}
		}
		
		public virtual string s_CLIMBAMOUNT
		{
			get
			{
				return this.IsColumnNull("CLIMBAMOUNT") ? String.Empty : base.GetintAsString("CLIMBAMOUNT");
			}
			set
			{
				if(String.Empty == value)
					this.SetColumnNull("CLIMBAMOUNT");
				else
					this.CLIMBAMOUNT = base.SetintAsString("CLIMBAMOUNT", value);
			}
		}
		
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull("ROWVERSION") ? String.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			set
			{
				if(String.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
		
		public virtual string s_COMPETITION_ID
		{
			get
			{
				return this.IsColumnNull("COMPETITION_ID") ? String.Empty : base.GetintAsString("COMPETITION_ID");
			}
			set
			{
				if(String.Empty == value)
					this.SetColumnNull("COMPETITION_ID");
				else
					this.COMPETITION_ID = base.SetintAsString("COMPETITION_ID", value);
			}
		}
		
		#endregion
		
	#endregion
	
	#region Where Clause
		/// <summary>
		/// Built on first access and kept until FlushData clears it, so all conditions set between
		/// flushes land on the same clause object.
		/// </summary>
		public _COURSE.WhereClause Where
		{
			get
			{
				if(this._whereClause == null)
				{
					this._whereClause = new _COURSE.WhereClause(this);
				}
				
				return this._whereClause;
			}
		}
		
		private _COURSE.WhereClause _whereClause = null;
	#endregion
	
	#region Aggregate Clause
		/// <summary>
		/// Lazily created and cached the same way as Where, and reset by FlushData.
		/// </summary>
		public _COURSE.AggregateClause Aggregate
		{
			get
			{
				if(this._aggregateClause == null)
				{
					this._aggregateClause = new _COURSE.AggregateClause(this);
				}
				
				return this._aggregateClause;
			}
		}
		
		private _COURSE.AggregateClause _aggregateClause = null;
	#endregion

		/// <summary>
		/// The six placeholders line up with the six parameters that CreateParameters adds, in the
		/// order ID, NAME, COURSE_LENGTH, CLIMBAMOUNT, ROWVERSION, COMPETITION_ID. Changing either
		/// side alone misaligns the arguments.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_COURSE (?,?,?,?,?,?)";
			this.CreateParameters(cmd);
			FbParameter p;
			// Marking ID as InputOutput lets the value PI_COURSE hands back for ID flow into the
			// row's ID column after the insert.
			p = cmd.Parameters[_COURSE.Parameters.ID.ParameterName];
			p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
	
		/// <summary>
		/// Same parameter list as the insert, but every parameter stays input-only, because ID
		/// identifies the row instead of being produced.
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
		/// Only the key is needed to delete, so this builds its single ID parameter directly
		/// instead of calling CreateParameters.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_COURSE (?)";

			FbParameter p;
			p = cmd.Parameters.Add(_COURSE.Parameters.ID);
			p.SourceColumn = "ID";
			// Reads the Current version of the row's ID for the delete.
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
	
		/// <summary>
		/// Binds each parameter to its source column using the Current row version, so the adapter
		/// fills values from the row being saved. The order of the Add calls is the positional
		/// order the procedures receive.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
			p = cmd.Parameters.Add(_COURSE.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.NAME);
			p.SourceColumn = "NAME";
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.COURSE_LENGTH);
			p.SourceColumn = "COURSE_LENGTH";
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.CLIMBAMOUNT);
			p.SourceColumn = "CLIMBAMOUNT";
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.ROWVERSION);
			p.SourceColumn = "ROWVERSION";
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(_COURSE.Parameters.COMPETITION_ID);
			p.SourceColumn = "COMPETITION_ID";
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

		#region Parameters

		/// <summary>
		/// Each getter builds a new FbParameter on every call, so no parameter instance is shared
		/// between commands or clauses. The names, types and sizes defined here are reused for
		/// loads, saves and where or aggregate conditions.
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
					// Size 50 is the declared length for NAME; the numeric and timestamp
					// parameters pass 0.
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
		/// Database column names as constants. Here they are spelled the same as the property
		/// names, so the lookups below map each name to itself.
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
			/// Builds the lookup table on the first call only. A name that isn't one of the six
			/// columns gives null, because a Hashtable returns null for a missing key.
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
			/// The reverse of ToPropertyName, filled lazily on the first call in the same way; an
			/// unknown property name also yields null.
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
		/// Names of the string-form s_ properties, for code that binds to them by name.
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
		
		#region WhereClause

		/// <summary>
		/// Holds one cached where parameter per column, plus the entity whose Query receives them.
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
			/// Every property read here creates a new condition and adds it to the query. Reading
			/// TearOff.ID twice therefore registers two ID conditions, which is how two tests on
			/// the same column are made.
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
						WhereParameter parm = new WhereParameter("ID", _COURSE.Parameters.ID);
						
						// Registration happens inside the getter, so merely reading the property
						// adds the condition to the query.
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}

				public WhereParameter NAME
				{
					get
					{
						WhereParameter parm = new WhereParameter("NAME", _COURSE.Parameters.NAME);
						
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}

				public WhereParameter COURSE_LENGTH
				{
					get
					{
						WhereParameter parm = new WhereParameter("COURSE_LENGTH", _COURSE.Parameters.COURSE_LENGTH);
						
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}

				public WhereParameter CLIMBAMOUNT
				{
					get
					{
						WhereParameter parm = new WhereParameter("CLIMBAMOUNT", _COURSE.Parameters.CLIMBAMOUNT);
						
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}

				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parm = new WhereParameter("ROWVERSION", _COURSE.Parameters.ROWVERSION);
						
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}

				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parm = new WhereParameter("COMPETITION_ID", _COURSE.Parameters.COMPETITION_ID);
						
						this._clause._entity.Query.AddWhereParameter(parm);
						
						return parm;
					}
				}
				
				private _COURSE.WhereClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Caches the first tear-off, so repeated reads of Where.ID return and alter one
			/// registered condition instead of adding more.
			/// </summary>
			public WhereParameter ID
			{
				get 
				{ 
					if(null == this._ID_W)
					{
						this._ID_W = TearOff.ID;
					}
					return this._ID_W; 
				}
			}
			private WhereParameter _ID_W = null;
			
			public WhereParameter NAME
			{
				get 
				{ 
					if(null == this._NAME_W)
					{
						this._NAME_W = TearOff.NAME;
					}
					return this._NAME_W; 
				}
			}
			private WhereParameter _NAME_W = null;
			
			public WhereParameter COURSE_LENGTH
			{
				get 
				{ 
					if(null == this._COURSE_LENGTH_W)
					{
						this._COURSE_LENGTH_W = TearOff.COURSE_LENGTH;
					}
					return this._COURSE_LENGTH_W; 
				}
			}
			private WhereParameter _COURSE_LENGTH_W = null;
			
			public WhereParameter CLIMBAMOUNT
			{
				get 
				{ 
					if(null == this._CLIMBAMOUNT_W)
					{
						this._CLIMBAMOUNT_W = TearOff.CLIMBAMOUNT;
					}
					return this._CLIMBAMOUNT_W; 
				}
			}
			private WhereParameter _CLIMBAMOUNT_W = null;
			
			public WhereParameter ROWVERSION
			{
				get 
				{ 
					if(null == this._ROWVERSION_W)
					{
						this._ROWVERSION_W = TearOff.ROWVERSION;
					}
					return this._ROWVERSION_W; 
				}
			}
			private WhereParameter _ROWVERSION_W = null;
			
			public WhereParameter COMPETITION_ID
			{
				get 
				{ 
					if(null == this._COMPETITION_ID_W)
					{
						this._COMPETITION_ID_W = TearOff.COMPETITION_ID;
					}
					return this._COMPETITION_ID_W; 
				}
			}
			private WhereParameter _COMPETITION_ID_W = null;
			/// <summary>
			/// Clears the per-column caches and also flushes the query's where parameters. Without
			/// the flush, the old conditions would stay registered even though the cached fields
			/// are gone.
			/// </summary>
			public void WhereClauseReset()
			{
				this._ID_W = null;
				this._NAME_W = null;
				this._COURSE_LENGTH_W = null;
				this._CLIMBAMOUNT_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				
				this._entity.Query.FlushWhereParameters();
			}
			
			private TearOffWhereParameter _tearOff;
			private BusinessEntity _entity;
		}
		#endregion
		
		#region AggregateClause

		/// <summary>
		/// Mirrors WhereClause for aggregate parameters, with one cached parameter per column and a
		/// tear-off for extra ones.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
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
						AggregateParameter parm = new AggregateParameter("ID", _COURSE.Parameters.ID);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}

				public AggregateParameter NAME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("NAME", _COURSE.Parameters.NAME);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}

				public AggregateParameter COURSE_LENGTH
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("COURSE_LENGTH", _COURSE.Parameters.COURSE_LENGTH);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}

				public AggregateParameter CLIMBAMOUNT
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("CLIMBAMOUNT", _COURSE.Parameters.CLIMBAMOUNT);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}

				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("ROWVERSION", _COURSE.Parameters.ROWVERSION);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}

				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("COMPETITION_ID", _COURSE.Parameters.COMPETITION_ID);
						
						this._clause._entity.Query.AddAggregateParameter(parm);
						
						return parm;
					}
				}
				
				private _COURSE.AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Reading this once registers an aggregate on ID; later reads return the same object.
			/// </summary>
			public AggregateParameter ID
			{
				get 
				{ 
					if(null == this._ID_W)
					{
						this._ID_W = TearOff.ID;
					}
					return this._ID_W; 
				}
			}
			
			private AggregateParameter _ID_W = null;
			
			public AggregateParameter NAME
			{
				get 
				{ 
					if(null == this._NAME_W)
					{
						this._NAME_W = TearOff.NAME;
					}
					return this._NAME_W; 
				}
			}
			
			private AggregateParameter _NAME_W = null;
			
			public AggregateParameter COURSE_LENGTH
			{
				get 
				{ 
					if(null == this._COURSE_LENGTH_W)
					{
						this._COURSE_LENGTH_W = TearOff.COURSE_LENGTH;
					}
					return this._COURSE_LENGTH_W; 
				}
			}
			
			private AggregateParameter _COURSE_LENGTH_W = null;
			
			public AggregateParameter CLIMBAMOUNT
			{
				get 
				{ 
					if(null == this._CLIMBAMOUNT_W)
					{
						this._CLIMBAMOUNT_W = TearOff.CLIMBAMOUNT;
					}
					return this._CLIMBAMOUNT_W; 
				}
			}
			
			private AggregateParameter _CLIMBAMOUNT_W = null;
			
			public AggregateParameter ROWVERSION
			{
				get 
				{ 
					if(null == this._ROWVERSION_W)
					{
						this._ROWVERSION_W = TearOff.ROWVERSION;
					}
					return this._ROWVERSION_W; 
				}
			}
			
			private AggregateParameter _ROWVERSION_W = null;
			
			public AggregateParameter COMPETITION_ID
			{
				get 
				{ 
					if(null == this._COMPETITION_ID_W)
					{
						this._COMPETITION_ID_W = TearOff.COMPETITION_ID;
					}
					return this._COMPETITION_ID_W; 
				}
			}
			
			private AggregateParameter _COMPETITION_ID_W = null;
			/// <summary>
			/// Drops the cached aggregates and flushes them from the query, keeping the two in
			/// step, as WhereClauseReset does for conditions.
			/// </summary>
			public void AggregateClauseReset()
			{
				this._ID_W = null;
				this._NAME_W = null;
				this._COURSE_LENGTH_W = null;
				this._CLIMBAMOUNT_W = null;
				this._ROWVERSION_W = null;
				this._COMPETITION_ID_W = null;
				
				this._entity.Query.FlushAggregateParameters();
			}
			
			private TearOffAggregateParameter _tearOff;
			
			/// <summary>
			/// Created on first use; each property read on the returned object adds a new aggregate
			/// parameter to the query.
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

			private BusinessEntity _entity;
		}
		#endregion		
	}
}

/*
 * Maps one PERSON table row set onto a Firebird-backed entity: typed and string-valued properties
 * read and write columns by name, and generated insert, update and delete commands call stored
 * procedures whose parameters are bound to those same columns. Loading goes through
 * base.LoadFromSql with a procedure name and an optional dictionary of parameters. Saving relies
 * on the base class asking for the three Get...Command methods, each of which builds its parameter
 * list in a fixed order. Filters and aggregates are built through the lazily created Where and
 * Aggregate objects, which add parameters to the entity's Query. FlushData drops both objects so
 * later filters start from a fresh clause.
 */
using System;
using System.Collections;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;
using System.Collections.Specialized;

namespace ObriRio.DataAccessLayer
{
	/// <summary>
	/// Abstract, so callers work with a subclass. Every column appears in the same order in the
	/// parameter list, in the property sets, in ColumnNames and in PropertyNames, and the insert
	/// and update procedures depend on that order.
	/// </summary>
	public abstract class _PERSON_RUNNERREGISTER : FirebirdSqlEntity
	{
		/// <summary>
		/// Both clause objects are created on first access to Where or Aggregate and are cleared
		/// again by FlushData.
		/// </summary>
		private WhereClause _whereClause = null;
		private AggregateClause _aggregateClause = null;
		
		/// <summary>
		/// QuerySource and MappingName both name the PERSON table, and all three settings are in
		/// place before any load or save can run on the new object.
		/// </summary>
		public _PERSON_RUNNERREGISTER()
			{
				this.QuerySource = "PERSON";
				this.MappingName = "PERSON";
				this.Dialect = 3;
			}
		
		/// <summary>
		/// Only forwards to the base, but gives subclasses an overridable point for setting
		/// defaults on a new row.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
		}

		
		public override void FlushData()
		{
		
			// The cached clauses hold references to parameters already registered on the old
			// query, so they are dropped together with the data and rebuilt on the next access to
			// Where or Aggregate.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();	
		}
		
		public bool LoadAll()
		{
			// A null dictionary means the listing procedure is called with no parameters at all.
			ListDictionary parms = null;
			
			return base.LoadFromSql("PL_PERSON", parms);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parms = new ListDictionary();
			// The key is a freshly made parameter named @ID and the value is the requested key, so
			// only that one row, if present, is expected back.
			parms.Add(_PERSON_RUNNERREGISTER.Parameters.ID, ID);
			
			
			// The bool comes straight from the base load.
			return base.LoadFromSql("PK_PERSON", parms);
		}
		#region Parameters
		
		/// <summary>
		/// Every getter returns a new FbParameter, so each command, where parameter or aggregate
		/// parameter gets its own object and none is shared between collections. Size 0 is used for
		/// the fixed-width types, and only the VarChar columns carry a length.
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
			/// <summary>
			/// The 50 here, like the 50 for SURNAME and the 100 for FULLNAME, sets the parameter
			/// size in characters.
			/// </summary>
			public static FbParameter FIRSTNAME
			{
				get
				{
					return new FbParameter("@FIRSTNAME", FbDbType.VarChar, 50);
				}
			}
			public static FbParameter CLUBID
			{
				get
				{
					return new FbParameter("@CLUBID", FbDbType.Integer, 0);
				}
			}
			public static FbParameter CARDNO
			{
				get
				{
					return new FbParameter("@CARDNO", FbDbType.Integer, 0);
				}
			}
			public static FbParameter BIRTHYEAR
			{
				get
				{
					return new FbParameter("@BIRTHYEAR", FbDbType.Integer, 0);
				}
			}
			public static FbParameter GENDER
			{
				get
				{
					return new FbParameter("@GENDER", FbDbType.Integer, 0);
				}
			}
			public static FbParameter LICENSENO
			{
				get
				{
					return new FbParameter("@LICENSENO", FbDbType.Integer, 0);
				}
			}
			public static FbParameter LICENSE_FEEDATE
			{
				get
				{
					// Passes a date-only type to the provider, so the time part of a DateTime is
					// not meant to go through this parameter.
					return new FbParameter("@LICENSE_FEEDATE", FbDbType.Date, 0);
				}
			}
			public static FbParameter SURNAME
			{
				get
				{
					return new FbParameter("@SURNAME", FbDbType.VarChar, 50);
				}
			}
			public static FbParameter FULLNAME
			{
				get
				{
					return new FbParameter("@FULLNAME", FbDbType.VarChar, 100);
				}
			}
			public static FbParameter POINTS
			{
				get
				{
					// POINTS is the only floating-point column and maps to a Firebird double.
					return new FbParameter("@POINTS", FbDbType.Double, 0);
				}
			}
		}
		#endregion
	
		#region Properties

		/// <summary>
		/// The typed properties all read and write the current row through the base by the column
		/// constant. Because int, double and DateTime cannot hold null, use IsColumnNull or the
		/// matching s_ property to tell a null column apart from a real value.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return base.GetInt32(ColumnNames.ID);
			}
			set
			{
				base.SetInt32(ColumnNames.ID, value);
			}
		}
		
		public virtual System.String FIRSTNAME
		{
			get
			{
				return base.GetString(ColumnNames.FIRSTNAME);
			}
			set
			{
				base.SetString(ColumnNames.FIRSTNAME, value);
			}
		}
		
		public virtual int CLUBID
		{
			get
			{
				return base.GetInt32(ColumnNames.CLUBID);
			}
			set
			{
				base.SetInt32(ColumnNames.CLUBID, value);
			}
		}
		
		public virtual int CARDNO
		{
			get
			{
				return base.GetInt32(ColumnNames.CARDNO);
			}
			set
			{
				base.SetInt32(ColumnNames.CARDNO, value);
			}
		}
		
		public virtual int BIRTHYEAR
		{
			get
			{
				return base.GetInt32(ColumnNames.BIRTHYEAR);
			}
			set
			{
				base.SetInt32(ColumnNames.BIRTHYEAR, value);
			}
		}
		
		public virtual int GENDER
		{
			get
			{
				return base.GetInt32(ColumnNames.GENDER);
			}
			set
			{
				base.SetInt32(ColumnNames.GENDER, value);
			}
		}
		
		public virtual int LICENSENO
		{
			get
			{
				return base.GetInt32(ColumnNames.LICENSENO);
			}
			set
			{
				base.SetInt32(ColumnNames.LICENSENO, value);
			}
		}
		
		/// <summary>
		/// Typed DateTime access; the s_LICENSE_FEEDATE property below is the null-aware text form
		/// of the same column.
		/// </summary>
		public virtual System.DateTime LICENSE_FEEDATE
		{
			get
			{
				return base.GetDateTime(ColumnNames.LICENSE_FEEDATE);
			}
			set
			{
				base.SetDateTime(ColumnNames.LICENSE_FEEDATE, value);
			}
		}
		
		public virtual System.String SURNAME
		{
			get
			{
				return base.GetString(ColumnNames.SURNAME);
			}
			set
			{
				base.SetString(ColumnNames.SURNAME, value);
			}
		}
		
		public virtual System.String FULLNAME
		{
			get
			{
				return base.GetString(ColumnNames.FULLNAME);
			}
			set
			{
				base.SetString(ColumnNames.FULLNAME, value);
			}
		}
		
		public virtual double POINTS
		{
			get
			{
				return base.GetDouble(ColumnNames.POINTS);
			}
			set
			{
				base.SetDouble(ColumnNames.POINTS, value);
			}
		}
		
	
		#endregion
		
		#region String Properties
		
		/// <summary>
		/// The s_ properties give each column a text form in which an empty string stands for null
		/// in both directions. Example: setting s_ID to "" marks the ID column null, and reading
		/// s_ID back then returns "".
		/// </summary>
		public virtual System.String s_ID
		{
			get
			{
				// The null check comes first so that the typed conversion below only runs on a
				// column that actually holds a value.
				if (this.IsColumnNull(ColumnNames.ID))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.ID);
			}
			set
			{
				// The == operator on strings compares by value, so only a real empty string takes
				// this branch; any other text, including a null reference, goes to the conversion.
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetInt32AsString(ColumnNames.ID, value);
			}
		}
		
		public virtual System.String s_FIRSTNAME
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.FIRSTNAME))
					return string.Empty;
				// Reads the text column through the same base conversion layer that the numeric
				// columns use, which keeps all s_ getters alike.
				return base.GetStringAsString(ColumnNames.FIRSTNAME);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.FIRSTNAME);
				else
					this.FIRSTNAME = base.SetStringAsString(ColumnNames.FIRSTNAME, value);
			}
		}
		
		public virtual System.String s_CLUBID
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.CLUBID))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.CLUBID);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.CLUBID);
				else
					this.CLUBID = base.SetInt32AsString(ColumnNames.CLUBID, value);
			}
		}
		
		public virtual System.String s_CARDNO
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.CARDNO))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.CARDNO);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.CARDNO);
				else
					this.CARDNO = base.SetInt32AsString(ColumnNames.CARDNO, value);
			}
		}
		
		public virtual System.String s_BIRTHYEAR
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.BIRTHYEAR))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.BIRTHYEAR);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.BIRTHYEAR);
				else
					this.BIRTHYEAR = base.SetInt32AsString(ColumnNames.BIRTHYEAR, value);
			}
		}
		
		public virtual System.String s_GENDER
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.GENDER))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.GENDER);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.GENDER);
				else
					this.GENDER = base.SetInt32AsString(ColumnNames.GENDER, value);
			}
		}
		
		public virtual System.String s_LICENSENO
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.LICENSENO))
					return string.Empty;
				return base.GetInt32AsString(ColumnNames.LICENSENO);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.LICENSENO);
				else
					this.LICENSENO = base.SetInt32AsString(ColumnNames.LICENSENO, value);
			}
		}
		
		public virtual System.String s_LICENSE_FEEDATE
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.LICENSE_FEEDATE))
					return string.Empty;
				return base.GetDateTimeAsString(ColumnNames.LICENSE_FEEDATE);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.LICENSE_FEEDATE);
				else
					this.LICENSE_FEEDATE = base.SetDateTimeAsString(ColumnNames.LICENSE_FEEDATE, value);
			}
		}
		
		public virtual System.String s_SURNAME
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.SURNAME))
					return string.Empty;
				return base.GetStringAsString(ColumnNames.SURNAME);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.SURNAME);
				else
					this.SURNAME = base.SetStringAsString(ColumnNames.SURNAME, value);
			}
		}
		
		public virtual System.String s_FULLNAME
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.FULLNAME))
					return string.Empty;
				return base.GetStringAsString(ColumnNames.FULLNAME);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.FULLNAME);
				else
					this.FULLNAME = base.SetStringAsString(ColumnNames.FULLNAME, value);
			}
		}
		
		public virtual System.String s_POINTS
		{
			get
			{
				if (this.IsColumnNull(ColumnNames.POINTS))
					return string.Empty;
				// Returns the base's text form of the double, and the setter below sends text back
				// through SetDoubleAsString before storing it in POINTS.
				return base.GetDoubleAsString(ColumnNames.POINTS);
			}
			set
			{
				if (System.String.Empty == value)
					this.SetColumnNull(ColumnNames.POINTS);
				else
					this.POINTS = base.SetDoubleAsString(ColumnNames.POINTS, value);
			}
		}
		

		#endregion 
		
		/// <summary>
		/// Built once per entity and then reused until FlushData clears it, so parameters cached
		/// inside it stay tied to the current query.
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
		
		/// <summary>
		/// Follows the same lazy, cached pattern as Where, bound to the same entity through its
		/// Query.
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

		/// <summary>
		/// The base class uses this command to insert rows. It holds all eleven columns in
		/// CreateParameters order, and they must match the eleven positional placeholders of
		/// PI_PERSON.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The placeholders are positional, so reordering the Add calls in CreateParameters
			// would send values into the wrong procedure arguments.
			cmd.CommandText = "EXECUTE PROCEDURE PI_PERSON (?,?,?,?,?,?,?,?,?,?,?)";	
			
			// Must run before the lookup below, since the ID parameter only exists in the
			// collection once it has been added here.
			CreateParameters(cmd);
			FbParameter p;
			// A fresh @ID parameter is created only for its name, and that name finds the instance
			// already added to this command.
			p = cmd.Parameters[_PERSON_RUNNERREGISTER.Parameters.ID.ParameterName];
			// InputOutput lets the procedure send a value back through the ID parameter as well as
			// receive one, which is how the inserted row's key can come back to the entity.
			p.Direction = ParameterDirection.InputOutput;
			return cmd;
		}
		
		/// <summary>
		/// Uses the same eleven-parameter layout as the insert, with ID left as plain input, so
		/// PU_PERSON gets the key together with every other column.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_PERSON (?,?,?,?,?,?,?,?,?,?,?)";	
		    
			CreateParameters(cmd);
			return cmd;
		}
		
		/// <summary>
		/// Deletion needs only the key, so this command gets one parameter rather than going
		/// through CreateParameters.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_PERSON (?)";
			FbParameter parm;	
			
			parm = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.ID);
			parm.SourceColumn = ColumnNames.ID;
			// Current binds the parameter to the row's current version of ID, the same version the
			// insert and update parameters read.
			parm.SourceVersion = DataRowVersion.Current;	

		    
			return cmd;
		}
		
		/// <summary>
		/// Adds one parameter per column, each bound by SourceColumn to the row's current value, in
		/// the exact order the insert and update procedures expect.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;
					
			// ID goes first, matching the first placeholder. The ten blocks that follow repeat the
			// pattern for the remaining columns.
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.FIRSTNAME);
			p.SourceColumn = ColumnNames.FIRSTNAME;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.CLUBID);
			p.SourceColumn = ColumnNames.CLUBID;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.CARDNO);
			p.SourceColumn = ColumnNames.CARDNO;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.BIRTHYEAR);
			p.SourceColumn = ColumnNames.BIRTHYEAR;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.GENDER);
			p.SourceColumn = ColumnNames.GENDER;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.LICENSENO);
			p.SourceColumn = ColumnNames.LICENSENO;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.LICENSE_FEEDATE);
			p.SourceColumn = ColumnNames.LICENSE_FEEDATE;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.SURNAME);
			p.SourceColumn = ColumnNames.SURNAME;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.FULLNAME);
			p.SourceColumn = ColumnNames.FULLNAME;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_PERSON_RUNNERREGISTER.Parameters.POINTS);
			p.SourceColumn = ColumnNames.POINTS;
			p.SourceVersion = DataRowVersion.Current;
			
		    
			return cmd;
		}
		
		#region WhereClause

        /// <summary>
        /// Builds filter conditions by adding WhereParameter objects to the entity's Query. Each
        /// column property here caches its parameter, so repeated access does not add duplicate
        /// conditions.
        /// </summary>
        public class WhereClause
        {
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
			
			/// <summary>
			/// Created once and reused. Unlike the cached properties below, each of its column
			/// getters registers a brand-new parameter on every access.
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

			#region TearOff's
			/// <summary>
			/// Use this when one column needs more than one condition. Example: reading
			/// TearOff.POINTS twice adds two separate POINTS parameters, while reading Where.POINTS
			/// twice adds only one.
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
						// Pairs the column name with a new typed parameter, so the filter value is
						// sent as a parameter instead of being written into the SQL text.
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.ID, _PERSON_RUNNERREGISTER.Parameters.ID);
						// Registration happens inside the getter itself, so merely reading the
						// property adds a condition to the query.
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter FIRSTNAME
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.FIRSTNAME, _PERSON_RUNNERREGISTER.Parameters.FIRSTNAME);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter CLUBID
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.CLUBID, _PERSON_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter CARDNO
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.CARDNO, _PERSON_RUNNERREGISTER.Parameters.CARDNO);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter BIRTHYEAR
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.BIRTHYEAR, _PERSON_RUNNERREGISTER.Parameters.BIRTHYEAR);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter GENDER
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.GENDER, _PERSON_RUNNERREGISTER.Parameters.GENDER);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter LICENSENO
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.LICENSENO, _PERSON_RUNNERREGISTER.Parameters.LICENSENO);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter LICENSE_FEEDATE
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.LICENSE_FEEDATE, _PERSON_RUNNERREGISTER.Parameters.LICENSE_FEEDATE);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter SURNAME
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.SURNAME, _PERSON_RUNNERREGISTER.Parameters.SURNAME);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter FULLNAME
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.FULLNAME, _PERSON_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter POINTS
				{
					get
					{
						WhereParameter where = new WhereParameter(_PERSON_RUNNERREGISTER.ColumnNames.POINTS, _PERSON_RUNNERREGISTER.Parameters.POINTS);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		        private WhereClause _clause;
			}
			#endregion		
		
			/// <summary>
			/// The first access registers the parameter through TearOff and caches it in _ID_W, and
			/// later accesses return that same registered object. The other column properties below
			/// follow the same pattern.
			/// </summary>
			public WhereParameter ID
			{
				get 
				{
					if (_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}
		
			public WhereParameter FIRSTNAME
			{
				get 
				{
					if (_FIRSTNAME_W == null)
					{
						_FIRSTNAME_W = TearOff.FIRSTNAME;
					}
					return _FIRSTNAME_W;
				}
			}
		
			public WhereParameter CLUBID
			{
				get 
				{
					if (_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}
					return _CLUBID_W;
				}
			}
		
			public WhereParameter CARDNO
			{
				get 
				{
					if (_CARDNO_W == null)
					{
						_CARDNO_W = TearOff.CARDNO;
					}
					return _CARDNO_W;
				}
			}
		
			public WhereParameter BIRTHYEAR
			{
				get 
				{
					if (_BIRTHYEAR_W == null)
					{
						_BIRTHYEAR_W = TearOff.BIRTHYEAR;
					}
					return _BIRTHYEAR_W;
				}
			}
		
			public WhereParameter GENDER
			{
				get 
				{
					if (_GENDER_W == null)
					{
						_GENDER_W = TearOff.GENDER;
					}
					return _GENDER_W;
				}
			}
		
			public WhereParameter LICENSENO
			{
				get 
				{
					if (_LICENSENO_W == null)
					{
						_LICENSENO_W = TearOff.LICENSENO;
					}
					return _LICENSENO_W;
				}
			}
		
			public WhereParameter LICENSE_FEEDATE
			{
				get 
				{
					if (_LICENSE_FEEDATE_W == null)
					{
						_LICENSE_FEEDATE_W = TearOff.LICENSE_FEEDATE;
					}
					return _LICENSE_FEEDATE_W;
				}
			}
		
			public WhereParameter SURNAME
			{
				get 
				{
					if (_SURNAME_W == null)
					{
						_SURNAME_W = TearOff.SURNAME;
					}
					return _SURNAME_W;
				}
			}
		
			public WhereParameter FULLNAME
			{
				get 
				{
					if (_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}
					return _FULLNAME_W;
				}
			}
		
			public WhereParameter POINTS
			{
				get 
				{
					if (_POINTS_W == null)
					{
						_POINTS_W = TearOff.POINTS;
					}
					return _POINTS_W;
				}
			}
			
			/// <summary>
			/// Both halves are needed. Clearing only the cache would leave the old conditions in
			/// the query, and flushing only the query would leave cached parameters that are no
			/// longer registered, so the next Where.X access would return a parameter the query
			/// ignores.
			/// </summary>
			public void WhereClauseReset()
			{
			
				_ID_W = null;
				_FIRSTNAME_W = null;
				_CLUBID_W = null;
				_CARDNO_W = null;
				_BIRTHYEAR_W = null;
				_GENDER_W = null;
				_LICENSENO_W = null;
				_LICENSE_FEEDATE_W = null;
				_SURNAME_W = null;
				_FULLNAME_W = null;
				_POINTS_W = null;
				// The query flush runs after the cache fields are nulled, so the next property
				// access registers a new parameter on the emptied query.
				_entity.Query.FlushWhereParameters();
	
			}
	
			/// <summary>
			/// One cache slot per column, filled on demand by the matching property and set back to
			/// null only by WhereClauseReset.
			/// </summary>
			private WhereParameter _ID_W = null;
			private WhereParameter _FIRSTNAME_W = null;
			private WhereParameter _CLUBID_W = null;
			private WhereParameter _CARDNO_W = null;
			private WhereParameter _BIRTHYEAR_W = null;
			private WhereParameter _GENDER_W = null;
			private WhereParameter _LICENSENO_W = null;
			private WhereParameter _LICENSE_FEEDATE_W = null;
			private WhereParameter _SURNAME_W = null;
			private WhereParameter _FULLNAME_W = null;
			private WhereParameter _POINTS_W = null;


			/// <summary>
			/// Typed as the base BusinessEntity, so only members reachable through that type, such
			/// as Query, are used from the clause objects.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
		#endregion
		
		#region AggregateClause
		/// <summary>
		/// Mirrors WhereClause but registers AggregateParameter objects through
		/// AddAggregateParameter. It keeps the same split between cached per-column properties and
		/// the always-new TearOff getters.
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
			/// Each getter here creates and registers a new aggregate parameter on every access, so
			/// more than one aggregate can be requested on the same column.
			/// </summary>
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(AggregateClause clause)
				{
					this._clause = clause;
				}
				
		
				/// <summary>
				/// The aggregate parameter reuses the same typed FbParameter definition as the
				/// filters and the commands, taken from Parameters.
				/// </summary>
				public AggregateParameter ID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.ID, _PERSON_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter FIRSTNAME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.FIRSTNAME, _PERSON_RUNNERREGISTER.Parameters.FIRSTNAME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter CLUBID
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.CLUBID, _PERSON_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter CARDNO
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.CARDNO, _PERSON_RUNNERREGISTER.Parameters.CARDNO);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter BIRTHYEAR
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.BIRTHYEAR, _PERSON_RUNNERREGISTER.Parameters.BIRTHYEAR);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter GENDER
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.GENDER, _PERSON_RUNNERREGISTER.Parameters.GENDER);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter LICENSENO
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.LICENSENO, _PERSON_RUNNERREGISTER.Parameters.LICENSENO);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter LICENSE_FEEDATE
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.LICENSE_FEEDATE, _PERSON_RUNNERREGISTER.Parameters.LICENSE_FEEDATE);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter SURNAME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.SURNAME, _PERSON_RUNNERREGISTER.Parameters.SURNAME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter FULLNAME
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.FULLNAME, _PERSON_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter POINTS
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_PERSON_RUNNERREGISTER.ColumnNames.POINTS, _PERSON_RUNNERREGISTER.Parameters.POINTS);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

		        private AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Caches the first aggregate parameter for ID. The fields keep the _W suffix used in
			/// WhereClause, but here they hold aggregate parameters.
			/// </summary>
			public AggregateParameter ID
			{
				get 
				{
					if (_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}
		
			public AggregateParameter FIRSTNAME
			{
				get 
				{
					if (_FIRSTNAME_W == null)
					{
						_FIRSTNAME_W = TearOff.FIRSTNAME;
					}
					return _FIRSTNAME_W;
				}
			}
		
			public AggregateParameter CLUBID
			{
				get 
				{
					if (_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}
					return _CLUBID_W;
				}
			}
		
			public AggregateParameter CARDNO
			{
				get 
				{
					if (_CARDNO_W == null)
					{
						_CARDNO_W = TearOff.CARDNO;
					}
					return _CARDNO_W;
				}
			}
		
			public AggregateParameter BIRTHYEAR
			{
				get 
				{
					if (_BIRTHYEAR_W == null)
					{
						_BIRTHYEAR_W = TearOff.BIRTHYEAR;
					}
					return _BIRTHYEAR_W;
				}
			}
		
			public AggregateParameter GENDER
			{
				get 
				{
					if (_GENDER_W == null)
					{
						_GENDER_W = TearOff.GENDER;
					}
					return _GENDER_W;
				}
			}
		
			public AggregateParameter LICENSENO
			{
				get 
				{
					if (_LICENSENO_W == null)
					{
						_LICENSENO_W = TearOff.LICENSENO;
					}
					return _LICENSENO_W;
				}
			}
		
			public AggregateParameter LICENSE_FEEDATE
			{
				get 
				{
					if (_LICENSE_FEEDATE_W == null)
					{
						_LICENSE_FEEDATE_W = TearOff.LICENSE_FEEDATE;
					}
					return _LICENSE_FEEDATE_W;
				}
			}
		
			public AggregateParameter SURNAME
			{
				get 
				{
					if (_SURNAME_W == null)
					{
						_SURNAME_W = TearOff.SURNAME;
					}
					return _SURNAME_W;
				}
			}
		
			public AggregateParameter FULLNAME
			{
				get 
				{
					if (_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}
					return _FULLNAME_W;
				}
			}
		
			public AggregateParameter POINTS
			{
				get 
				{
					if (_POINTS_W == null)
					{
						_POINTS_W = TearOff.POINTS;
					}
					return _POINTS_W;
				}
			}
			
			/// <summary>
			/// Like WhereClauseReset, it must clear both the local cache and the query's aggregate
			/// list to keep the two consistent.
			/// </summary>
			public void AggregateClauseReset()
			{
			
				_ID_W = null;
				_FIRSTNAME_W = null;
				_CLUBID_W = null;
				_CARDNO_W = null;
				_BIRTHYEAR_W = null;
				_GENDER_W = null;
				_LICENSENO_W = null;
				_LICENSE_FEEDATE_W = null;
				_SURNAME_W = null;
				_FULLNAME_W = null;
				_POINTS_W = null;
				// Only aggregate parameters are flushed here, so any where conditions on the same
				// query are kept.
				_entity.Query.FlushAggregateParameters();
	
			}
	
			private AggregateParameter _ID_W = null;
			private AggregateParameter _FIRSTNAME_W = null;
			private AggregateParameter _CLUBID_W = null;
			private AggregateParameter _CARDNO_W = null;
			private AggregateParameter _BIRTHYEAR_W = null;
			private AggregateParameter _GENDER_W = null;
			private AggregateParameter _LICENSENO_W = null;
			private AggregateParameter _LICENSE_FEEDATE_W = null;
			private AggregateParameter _SURNAME_W = null;
			private AggregateParameter _FULLNAME_W = null;
			private AggregateParameter _POINTS_W = null;


			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}
		#endregion
		
		#region ColumnNames
		/// <summary>
		/// The constants are the column names used by every typed and string property and by every
		/// parameter's SourceColumn, so renaming a column means changing it here.
		/// </summary>
		public class ColumnNames
		{
			 
			public const string ID = "ID";
			public const string FIRSTNAME = "FIRSTNAME";
			public const string CLUBID = "CLUBID";
			public const string CARDNO = "CARDNO";
			public const string BIRTHYEAR = "BIRTHYEAR";
			public const string GENDER = "GENDER";
			public const string LICENSENO = "LICENSENO";
			public const string LICENSE_FEEDATE = "LICENSE_FEEDATE";
			public const string SURNAME = "SURNAME";
			public const string FULLNAME = "FULLNAME";
			public const string POINTS = "POINTS";

			/// <summary>
			/// Returns the property name for a column name, for example "POINTS" to "POINTS", since
			/// both name sets are identical. A name missing from the table comes back as null,
			/// because a Hashtable lookup on an unknown key returns null.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				// The table is filled on the first call and kept in a static field for all later
				// calls and all instances.
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _PERSON_RUNNERREGISTER.PropertyNames.ID;
					ht[FIRSTNAME] = _PERSON_RUNNERREGISTER.PropertyNames.FIRSTNAME;
					ht[CLUBID] = _PERSON_RUNNERREGISTER.PropertyNames.CLUBID;
					ht[CARDNO] = _PERSON_RUNNERREGISTER.PropertyNames.CARDNO;
					ht[BIRTHYEAR] = _PERSON_RUNNERREGISTER.PropertyNames.BIRTHYEAR;
					ht[GENDER] = _PERSON_RUNNERREGISTER.PropertyNames.GENDER;
					ht[LICENSENO] = _PERSON_RUNNERREGISTER.PropertyNames.LICENSENO;
					ht[LICENSE_FEEDATE] = _PERSON_RUNNERREGISTER.PropertyNames.LICENSE_FEEDATE;
					ht[SURNAME] = _PERSON_RUNNERREGISTER.PropertyNames.SURNAME;
					ht[FULLNAME] = _PERSON_RUNNERREGISTER.PropertyNames.FULLNAME;
					ht[POINTS] = _PERSON_RUNNERREGISTER.PropertyNames.POINTS;
				
				}
				
				return (string)ht[columnName];
			}

			/// <summary>
			/// Static and private to ColumnNames, so it is separate from the table of the same name
			/// in PropertyNames.
			/// </summary>
			static Hashtable ht = null; 		
		}
		#endregion

		#region PropertyNames
		/// <summary>
		/// Same constants as ColumnNames but used as property names, with ToColumnName performing
		/// the reverse lookup.
		/// </summary>
		public class PropertyNames
		{
			 
			public const string ID = "ID";
			public const string FIRSTNAME = "FIRSTNAME";
			public const string CLUBID = "CLUBID";
			public const string CARDNO = "CARDNO";
			public const string BIRTHYEAR = "BIRTHYEAR";
			public const string GENDER = "GENDER";
			public const string LICENSENO = "LICENSENO";
			public const string LICENSE_FEEDATE = "LICENSE_FEEDATE";
			public const string SURNAME = "SURNAME";
			public const string FULLNAME = "FULLNAME";
			public const string POINTS = "POINTS";

			/// <summary>
			/// Lazily builds the reverse table and returns the column name for a property name, or
			/// null for an unknown name.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _PERSON_RUNNERREGISTER.ColumnNames.ID;
					ht[FIRSTNAME] = _PERSON_RUNNERREGISTER.ColumnNames.FIRSTNAME;
					ht[CLUBID] = _PERSON_RUNNERREGISTER.ColumnNames.CLUBID;
					ht[CARDNO] = _PERSON_RUNNERREGISTER.ColumnNames.CARDNO;
					ht[BIRTHYEAR] = _PERSON_RUNNERREGISTER.ColumnNames.BIRTHYEAR;
					ht[GENDER] = _PERSON_RUNNERREGISTER.ColumnNames.GENDER;
					ht[LICENSENO] = _PERSON_RUNNERREGISTER.ColumnNames.LICENSENO;
					ht[LICENSE_FEEDATE] = _PERSON_RUNNERREGISTER.ColumnNames.LICENSE_FEEDATE;
					ht[SURNAME] = _PERSON_RUNNERREGISTER.ColumnNames.SURNAME;
					ht[FULLNAME] = _PERSON_RUNNERREGISTER.ColumnNames.FULLNAME;
					ht[POINTS] = _PERSON_RUNNERREGISTER.ColumnNames.POINTS;
				
				}
				
				return (string)ht[propertyName];
			}

			static Hashtable ht = null; 		
		}
		#endregion

		#region StringPropertyNames
		/// <summary>
		/// Names of the text-form s_ properties, for example POINTS gives "s_POINTS". Unlike the
		/// other two name classes, it offers no lookup table.
		/// </summary>
		public class StringPropertyNames
		{
			 
			public const string ID = "s_ID";
			public const string FIRSTNAME = "s_FIRSTNAME";
			public const string CLUBID = "s_CLUBID";
			public const string CARDNO = "s_CARDNO";
			public const string BIRTHYEAR = "s_BIRTHYEAR";
			public const string GENDER = "s_GENDER";
			public const string LICENSENO = "s_LICENSENO";
			public const string LICENSE_FEEDATE = "s_LICENSE_FEEDATE";
			public const string SURNAME = "s_SURNAME";
			public const string FULLNAME = "s_FULLNAME";
			public const string POINTS = "s_POINTS";

		}
		#endregion
	}
}

/*
 * Maps the SUBCATEGORY table onto a FirebirdSqlEntity so that rows can be loaded, edited and saved
 * through stored procedures. LoadAll and LoadByPrimaryKey pass a procedure name and a parameter
 * list to LoadFromSql. Insert, update and delete commands are built from FbParameter objects bound
 * to row columns, and the base class uses them when saving. Typed properties read and write the
 * current row by column name, and their s_ twins turn database null into an empty string and back.
 * Where and Aggregate are created on first use and register per-column parameters on the entity's
 * Query; FlushData drops both so that later access starts over.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;

using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	#region _SUBCATEGORY Class
	/// <summary>
	/// Encapsulates the 'SUBCATEGORY' table
	/// </summary>
	public abstract class _SUBCATEGORY : FirebirdSqlEntity
	{
		/// <summary>
		/// Both clause objects stay null until Where or Aggregate is first read. FlushData sets
		/// them back to null.
		/// </summary>
		private WhereClause _whereClause = null;
		private AggregateClause _aggregateClause = null;

		/// <summary>
		/// QuerySource and MappingName both get the table name, and Dialect 3 is set on the base
		/// entity before any load or save runs.
		/// </summary>
		public _SUBCATEGORY()
		{
			this.QuerySource = "SUBCATEGORY";
			this.MappingName = "SUBCATEGORY";
			base.Dialect = 3;
		}

		/// <summary>
		/// Only delegates to the base; it is kept as a virtual point where a subclass can act when
		/// a new row is added.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
		}

		/// <summary>
		/// The clauses are dropped before the base flush. The next read of Where or Aggregate then
		/// builds a new clause with empty caches, so no parameter object cached before the flush is
		/// handed out again.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}

		/// <summary>
		/// Loads all of the records in the database, and sets the currentRow to the first row
		/// </summary>
		public bool LoadAll()
		{
			// PL_SUBCATEGORY is called with no parameter list at all, rather than an empty one.
			ListDictionary parameters = null;
			return base.LoadFromSql("PL_SUBCATEGORY", parameters);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			parameters.Add(Parameters.ID, ID);

			return base.LoadFromSql("PK_SUBCATEGORY", parameters);
		}

		#region Properties

		/// <summary>
		/// Typed columns are read and written on the current row by column name through the base
		/// Get/Set helpers. Use s_ID when a null column must be told apart from a value.
		/// </summary>
		public virtual int ID
		{
			get { return base.Getint(ColumnNames.ID); }
			set { base.Setint(ColumnNames.ID, value); }
		}

		public virtual int CATEGORYID
		{
			get { return base.Getint(ColumnNames.CATEGORYID); }
			set { base.Setint(ColumnNames.CATEGORYID, value); }
		}

		public virtual string NAME
		{
			get { return base.Getstring(ColumnNames.NAME); }
			set { base.Setstring(ColumnNames.NAME, value); }
		}

		public virtual int STARTNUMBER
		{
			get { return base.Getint(ColumnNames.STARTNUMBER); }
			set { base.Setint(ColumnNames.STARTNUMBER, value); }
		}

		public virtual int FINISHNUMBER
		{
			get { return base.Getint(ColumnNames.FINISHNUMBER); }
			set { base.Setint(ColumnNames.FINISHNUMBER, value); }
		}

		public virtual int MINCOMPETITORSTARTNUMBER
		{
			get { return base.Getint(ColumnNames.MINCOMPETITORSTARTNUMBER); }
			set { base.Setint(ColumnNames.MINCOMPETITORSTARTNUMBER, value); }
		}

		/// <summary>
		/// Held as text, not as a time type; its parameter is VarChar of size 8.
		/// </summary>
		public virtual string FIRSTSTARTTIME
		{
			get { return base.Getstring(ColumnNames.FIRSTSTARTTIME); }
			set { base.Setstring(ColumnNames.FIRSTSTARTTIME, value); }
		}

		public virtual int ORDERNUMBER
		{
			get { return base.Getint(ColumnNames.ORDERNUMBER); }
			set { base.Setint(ColumnNames.ORDERNUMBER, value); }
		}

		/// <summary>
		/// Its parameter type is TimeStamp, and its string twin converts through
		/// GetDateTimeAsString and SetDateTimeAsString.
		/// </summary>
		public virtual DateTime ROWVERSION
		{
			get { return base.GetDateTime(ColumnNames.ROWVERSION); }
			set { base.SetDateTime(ColumnNames.ROWVERSION, value); }
		}

		#endregion

		#region String Properties

		/// <summary>
		/// The getter returns string.Empty for a null column; otherwise the base formats the int.
		/// The setter treats only string.Empty as null. Any other string, including null, goes to
		/// SetintAsString, and its result is assigned through the typed ID property.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ID) ? string.Empty : base.GetintAsString(ColumnNames.ID);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.ID);
				else
					this.ID = base.SetintAsString(ColumnNames.ID, value);
			}
		}

		/// <summary>
		/// Works the same way as s_ID: an empty string clears CATEGORYID to null, and any other
		/// text is parsed as an int.
		/// </summary>
		public virtual string s_CATEGORYID
		{
			get
			{
				return this.IsColumnNull(ColumnNames.CATEGORYID) ? string.Empty : base.GetintAsString(ColumnNames.CATEGORYID);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.CATEGORYID);
				else
					this.CATEGORYID = base.SetintAsString(ColumnNames.CATEGORYID, value);
			}
		}

		/// <summary>
		/// Because an empty string means null here, this property cannot store an empty, non-null
		/// NAME. Assign NAME directly for that.
		/// </summary>
		public virtual string s_NAME
		{
			get
			{
				return this.IsColumnNull(ColumnNames.NAME) ? string.Empty : base.GetstringAsString(ColumnNames.NAME);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.NAME);
				else
					this.NAME = base.SetstringAsString(ColumnNames.NAME, value);
			}
		}

		/// <summary>
		/// Round-trips STARTNUMBER as text. An empty string is null both when reading and when
		/// writing.
		/// </summary>
		public virtual string s_STARTNUMBER
		{
			get
			{
				return this.IsColumnNull(ColumnNames.STARTNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.STARTNUMBER);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.STARTNUMBER);
				else
					this.STARTNUMBER = base.SetintAsString(ColumnNames.STARTNUMBER, value);
			}
		}

		public virtual string s_FINISHNUMBER
		{
			get
			{
				return this.IsColumnNull(ColumnNames.FINISHNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.FINISHNUMBER);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.FINISHNUMBER);
				else
					this.FINISHNUMBER = base.SetintAsString(ColumnNames.FINISHNUMBER, value);
			}
		}

		public virtual string s_MINCOMPETITORSTARTNUMBER
		{
			get
			{
				return this.IsColumnNull(ColumnNames.MINCOMPETITORSTARTNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.MINCOMPETITORSTARTNUMBER);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.MINCOMPETITORSTARTNUMBER);
				else
					this.MINCOMPETITORSTARTNUMBER = base.SetintAsString(ColumnNames.MINCOMPETITORSTARTNUMBER, value);
			}
		}

		/// <summary>
		/// Empty text sets the column to null, so an empty start time is stored as null and not as
		/// a zero-length string.
		/// </summary>
		public virtual string s_FIRSTSTARTTIME
		{
			get
			{
				return this.IsColumnNull(ColumnNames.FIRSTSTARTTIME) ? string.Empty : base.GetstringAsString(ColumnNames.FIRSTSTARTTIME);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.FIRSTSTARTTIME);
				else
					this.FIRSTSTARTTIME = base.SetstringAsString(ColumnNames.FIRSTSTARTTIME, value);
			}
		}

		public virtual string s_ORDERNUMBER
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ORDERNUMBER) ? string.Empty : base.GetintAsString(ColumnNames.ORDERNUMBER);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.ORDERNUMBER);
				else
					this.ORDERNUMBER = base.SetintAsString(ColumnNames.ORDERNUMBER, value);
			}
		}

		/// <summary>
		/// Text is converted through the base DateTime helpers. An empty string reads back from a
		/// null ROWVERSION and writes a null.
		/// </summary>
		public virtual string s_ROWVERSION
		{
			get
			{
				return this.IsColumnNull(ColumnNames.ROWVERSION) ? string.Empty : base.GetDateTimeAsString(ColumnNames.ROWVERSION);
			}
			set
			{
				if (string.Empty == value)
					this.SetColumnNull(ColumnNames.ROWVERSION);
				else
					this.ROWVERSION = base.SetDateTimeAsString(ColumnNames.ROWVERSION, value);
			}
		}

		#endregion

		#region Where / Aggregate

		/// <summary>
		/// Created on first read with this entity as its owner. The same instance is returned until
		/// FlushData clears it.
		/// </summary>
		public WhereClause Where
		{
			get
			{
				if (this._whereClause == null)
				{
					this._whereClause = new WhereClause(this);
				}
				return this._whereClause;
			}
		}

		/// <summary>
		/// Built lazily like Where and cleared by FlushData, so any aggregate parameters cached
		/// before a flush are not reused.
		/// </summary>
		public AggregateClause Aggregate
		{
			get
			{
				if (this._aggregateClause == null)
				{
					this._aggregateClause = new AggregateClause(this);
				}
				return this._aggregateClause;
			}
		}

		#endregion

		#region Commands

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_SUBCATEGORY (?,?,?,?,?,?,?,?,?)";

			CreateParameters(cmd);

			// The lookup uses the name of a new @ID parameter. It only finds a parameter because
			// CreateParameters has already added one with that name, so this line must stay after
			// that call.
			FbParameter p = cmd.Parameters[Parameters.ID.ParameterName];
			p.Direction = ParameterDirection.InputOutput;

			return cmd;
		}

		/// <summary>
		/// Uses the same nine parameters as the insert, but they all remain input-only, so nothing
		/// is written back into the row.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PU_SUBCATEGORY (?,?,?,?,?,?,?,?,?)";

			CreateParameters(cmd);

			return cmd;
		}

		/// <summary>
		/// Only the key is sent. Its value comes from the Current version of the ID column in the
		/// row being deleted.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PD_SUBCATEGORY (?)";

			FbParameter p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

		/// <summary>
		/// Adds one parameter per column, in the exact order the procedure placeholders expect, and
		/// binds each to the Current version of its source column. It returns the same command it
		/// was given; both callers ignore that return value.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter p;

			p = cmd.Parameters.Add(Parameters.ID);
			p.SourceColumn = ColumnNames.ID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.CATEGORYID);
			p.SourceColumn = ColumnNames.CATEGORYID;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.NAME);
			p.SourceColumn = ColumnNames.NAME;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.STARTNUMBER);
			p.SourceColumn = ColumnNames.STARTNUMBER;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.FINISHNUMBER);
			p.SourceColumn = ColumnNames.FINISHNUMBER;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.MINCOMPETITORSTARTNUMBER);
			p.SourceColumn = ColumnNames.MINCOMPETITORSTARTNUMBER;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.FIRSTSTARTTIME);
			p.SourceColumn = ColumnNames.FIRSTSTARTTIME;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.ORDERNUMBER);
			p.SourceColumn = ColumnNames.ORDERNUMBER;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.ROWVERSION);
			p.SourceColumn = ColumnNames.ROWVERSION;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

		#endregion

		#region Parameters
		/// <summary>
		/// Each getter builds a new FbParameter on every access, so commands, loads and
		/// where/aggregate entries never share one parameter instance. Size 0 is used for the
		/// fixed-width types; NAME has size 20 and FIRSTSTARTTIME has size 8.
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
		/// Holds the database column names used by the row accessors, the parameter bindings and
		/// the clause builders.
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
			/// On the first call it fills a static Hashtable from column name to property name;
			/// later calls reuse it. Every column name here matches its property name, so the nine
			/// known names map to themselves. An unknown name returns null, because the Hashtable
			/// indexer gives null for a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if (ht == null)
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

			static private Hashtable ht = null;
		}
		#endregion

		#region PropertyNames
		/// <summary>
		/// Holds the property names; they are the same strings as the column names.
		/// </summary>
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
			/// Works like ToPropertyName in the other direction. The table is built on first use,
			/// and an unknown property name returns null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if (ht == null)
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
		/// Holds the names of the s_ string properties, one for each column, for code that reaches
		/// them by name.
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

		#region WhereClause
		/// <summary>
		/// Keeps the owning entity, and through TearOff it adds where parameters to that entity's
		/// Query. The per-column properties below cache one parameter each.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

			/// <summary>
			/// Built once per clause and then reused; it is a stateless front that always creates
			/// new parameters.
			/// </summary>
			public TearOffWhereParameter TearOff
			{
				get
				{
					if (_tearOff == null)
					{
						_tearOff = new TearOffWhereParameter(this);
					}
					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
			/// <summary>
			/// Each property read creates a new WhereParameter for its column and adds it to the
			/// entity's Query. Reading the same property twice therefore adds two conditions on
			/// that column, which the cached properties of WhereClause do not do.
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
						// The column name selects the field, and a new Parameters.ID supplies the
						// Integer type for the condition value.
						WhereParameter where = new WhereParameter(ColumnNames.ID, Parameters.ID);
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
			/// The first read goes through TearOff and registers a parameter. Later reads return
			/// that same object and add nothing, until WhereClauseReset clears the cache.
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

			public WhereParameter CATEGORYID
			{
				get
				{
					if (_CATEGORYID_W == null)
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
					if (_NAME_W == null)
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
					if (_STARTNUMBER_W == null)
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
					if (_FINISHNUMBER_W == null)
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
					if (_MINCOMPETITORSTARTNUMBER_W == null)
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
					if (_FIRSTSTARTTIME_W == null)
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
					if (_ORDERNUMBER_W == null)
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
					if (_ROWVERSION_W == null)
					{
						_ROWVERSION_W = TearOff.ROWVERSION;
					}
					return _ROWVERSION_W;
				}
			}

			/// <summary>
			/// The cache for each column starts null and is filled on the first read of that
			/// column's property.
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
			/// Clearing the caches alone would leave the old parameters in the Query. Flushing the
			/// Query alone would leave cached objects that are no longer in it. Both steps are
			/// needed so that the next property read registers a fresh, live parameter.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_CATEGORYID_W = null;
				_NAME_W = null;
				_STARTNUMBER_W = null;
				_FINISHNUMBER_W = null;
				_MINCOMPETITORSTARTNUMBER_W = null;
				_FIRSTSTARTTIME_W = null;
				_ORDERNUMBER_W = null;
				_ROWVERSION_W = null;

				this._entity.Query.FlushWhereParameters();
			}

			/// <summary>
			/// Every parameter in this clause is added to this entity's Query; it is set only by
			/// the constructor.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
		#endregion

		#region AggregateClause
		/// <summary>
		/// Mirrors WhereClause for aggregate parameters. Each parameter is added to the entity's
		/// Query through AddAggregateParameter.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}

			/// <summary>
			/// Created once on first read and reused; the tear-off keeps no state apart from its
			/// clause.
			/// </summary>
			public TearOffAggregateParameter TearOff
			{
				get
				{
					if (_tearOff == null)
					{
						_tearOff = new TearOffAggregateParameter(this);
					}
					return _tearOff;
				}
			}

			#region AggregateParameter TearOff's
			/// <summary>
			/// Each property read creates a new AggregateParameter and adds it to the Query. This
			/// allows more than one aggregate over the same column, while the cached properties of
			/// AggregateClause give at most one.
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
						// The column name picks the field, and a new @ID parameter gives the
						// Integer type.
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.ID, Parameters.ID);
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
			/// Reaches TearOff only on the first read, so repeated reads return one registered
			/// aggregate until AggregateClauseReset runs.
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

			public AggregateParameter CATEGORYID
			{
				get
				{
					if (_CATEGORYID_W == null)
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
					if (_NAME_W == null)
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
					if (_STARTNUMBER_W == null)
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
					if (_FINISHNUMBER_W == null)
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
					if (_MINCOMPETITORSTARTNUMBER_W == null)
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
					if (_FIRSTSTARTTIME_W == null)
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
					if (_ORDERNUMBER_W == null)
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
					if (_ROWVERSION_W == null)
					{
						_ROWVERSION_W = TearOff.ROWVERSION;
					}
					return _ROWVERSION_W;
				}
			}

			/// <summary>
			/// The cache for each column starts null and is filled on the first read through the
			/// matching property.
			/// </summary>
			private AggregateParameter _ID_W = null;
			private AggregateParameter _CATEGORYID_W = null;
			private AggregateParameter _NAME_W = null;
			private AggregateParameter _STARTNUMBER_W = null;
			private AggregateParameter _FINISHNUMBER_W = null;
			private AggregateParameter _MINCOMPETITORSTARTNUMBER_W = null;
			private AggregateParameter _FIRSTSTARTTIME_W = null;
			private AggregateParameter _ORDERNUMBER_W = null;
			private AggregateParameter _ROWVERSION_W = null;

			/// <summary>
			/// Clears every cached aggregate and flushes the Query's aggregate list. Without both
			/// steps, cached objects and the Query's list would fall out of step.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_CATEGORYID_W = null;
				_NAME_W = null;
				_STARTNUMBER_W = null;
				_FINISHNUMBER_W = null;
				_MINCOMPETITORSTARTNUMBER_W = null;
				_FIRSTSTARTTIME_W = null;
				_ORDERNUMBER_W = null;
				_ROWVERSION_W = null;

				this._entity.Query.FlushAggregateParameters();
			}

			/// <summary>
			/// Set once in the constructor; the tear-off reaches the entity through it when it adds
			/// each aggregate parameter.
			/// </summary>
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}
		#endregion
	}
	#endregion
}

/*
 * Gives typed access to the CLUB table through the dOOdads Firebird entity base. Each column is
 * exposed twice: as a typed property, and as a string property where an empty string stands for a
 * database null. LoadAll and LoadByPrimaryKey hand the names PL_CLUB and PK_CLUB to LoadFromSql,
 * and saves use PI_CLUB, PU_CLUB and PD_CLUB commands whose positional parameters bind to row
 * columns by name. Where and Aggregate build query conditions lazily, caching one parameter per
 * column until FlushData or a reset drops them. ColumnNames and PropertyNames translate between
 * column and property names through lazily filled hash tables.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;

namespace ObriRio.DataAccessLayer
{
	public abstract class _CLUB_RUNNERREGISTER : MyGeneration.dOOdads.FirebirdSqlEntity
	{
		public _CLUB_RUNNERREGISTER()
		{
			// QuerySource and MappingName both point at CLUB. Dialect 3 selects Firebird SQL
			// dialect 3.
			this.QuerySource = "CLUB";
			this.MappingName = "CLUB";
			base.Dialect = 3;
		}

		/// <summary>
		/// No defaults are given to a new row; it behaves exactly as the base AddNew.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		/// <summary>
		/// Dropping both cached clauses means the next Where or Aggregate access creates a new
		/// clause with empty per-column caches.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		public bool LoadAll()
		{
			// A null parameter list passes no arguments with PL_CLUB.
			ListDictionary parms = null;
			return base.LoadFromSql("PL_CLUB", parms);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			// The key value is attached to a fresh @ID integer parameter for PK_CLUB.
			ListDictionary parms = new ListDictionary();
			parms.Add(_CLUB_RUNNERREGISTER.Parameters.ID, ID);
			return base.LoadFromSql("PK_CLUB", parms);
		}
		
		#region Parameters
		
		/// <summary>
		/// Each getter builds a new FbParameter on every call, so no two commands share a parameter
		/// instance. The sizes 15, 50, 20 and 3 bound the string columns, and 0 is given for the
		/// integer ones.
		/// </summary>
		protected class Parameters 
		{
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter ID
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter ACRONYM
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@ACRONYM", FbDbType.VarChar, 15);
				}
			}
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter FULLNAME
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@FULLNAME", FbDbType.VarChar, 50);
				}
			}
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter AREA
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@AREA", FbDbType.VarChar, 20);
				}
			}
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter COUNTRY
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@COUNTRY", FbDbType.VarChar, 3);
				}
			}
			
			public static FirebirdSql.Data.FirebirdClient.FbParameter CLUBID
			{
				get
				{
					return new FirebirdSql.Data.FirebirdClient.FbParameter("@CLUBID", FbDbType.Integer, 0);
				}
			}
			
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Typed accessors read and write the column of the same name on the entity's current row.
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
		
		public virtual string ACRONYM
		{
			get
			{
				return base.Getstring("ACRONYM");
			}
			
			set
			{
				base.Setstring("ACRONYM", value);
			}
		}
		
		public virtual string FULLNAME
		{
			get
			{
				return base.Getstring("FULLNAME");
			}
			
			set
			{
				base.Setstring("FULLNAME", value);
			}
		}
		
		public virtual string AREA
		{
			get
			{
				return base.Getstring("AREA");
			}
			
			set
			{
				base.Setstring("AREA", value);
			}
		}
		
		public virtual string COUNTRY
		{
			get
			{
				return base.Getstring("COUNTRY");
			}
			
			set
			{
				base.Setstring("COUNTRY", value);
			}
		}
		
		public virtual int CLUBID
		{
			get
			{
				return base.Getint("CLUBID");
			}
			
			set
			{
				base.Setint("CLUBID", value);
			}
		}
		
		/// <summary>
		/// Returns an empty string for a null ID, otherwise the id as text.
		/// </summary>
		public virtual string s_ID
		{
			get
			{
				return (this.IsColumnNull("ID")) ?
					string.Empty : base.GetintAsString("ID");
			}
			
			// An empty string stores a database null. Any other text, such as "42", is converted
			// by SetintAsString and then assigned through ID.
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("ID");
				else
                    ID = base.SetintAsString("ID", value);					
			}
		}
		
		/// <summary>
		/// As with s_ID, null and the empty string stand for each other. So an empty acronym can
		/// never be stored through this property; it becomes null.
		/// </summary>
		public virtual string s_ACRONYM
		{
			get
			{
				return (this.IsColumnNull("ACRONYM")) ?
					string.Empty : base.GetstringAsString("ACRONYM");
			}
			
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("ACRONYM");
				else
                    ACRONYM = base.SetstringAsString("ACRONYM", value);					
			}
		}
		
		public virtual string s_FULLNAME
		{
			get
			{
				return (this.IsColumnNull("FULLNAME")) ?
					string.Empty : base.GetstringAsString("FULLNAME");
			}
			
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("FULLNAME");
				else
                    FULLNAME = base.SetstringAsString("FULLNAME", value);					
			}
		}
		
		public virtual string s_AREA
		{
			get
			{
				return (this.IsColumnNull("AREA")) ?
					string.Empty : base.GetstringAsString("AREA");
			}
			
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("AREA");
				else
                    AREA = base.SetstringAsString("AREA", value);					
			}
		}
		
		public virtual string s_COUNTRY
		{
			get
			{
				return (this.IsColumnNull("COUNTRY")) ?
					string.Empty : base.GetstringAsString("COUNTRY");
			}
			
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("COUNTRY");
				else
                    COUNTRY = base.SetstringAsString("COUNTRY", value);					
			}
		}
		
		/// <summary>
		/// DbClubRReg.SetDataFrom writes an empty string here to store a null club id when the
		/// incoming id is -1.
		/// </summary>
		public virtual string s_CLUBID
		{
			get
			{
				return (this.IsColumnNull("CLUBID")) ?
					string.Empty : base.GetintAsString("CLUBID");
			}
			
			set
			{
				if (string.Empty == value)
					this.SetColumnNull("CLUBID");
				else
                    CLUBID = base.SetintAsString("CLUBID", value);					
			}
		}
		
		#endregion

		#region String Properties

		/// <summary>
		/// Names of the s_ string properties, one per column, for code that refers to them by name.
		/// </summary>
		public class StringPropertyNames
		{
			public const string ID = "s_ID";
			public const string ACRONYM = "s_ACRONYM";
			public const string FULLNAME = "s_FULLNAME";
			public const string AREA = "s_AREA";
			public const string COUNTRY = "s_COUNTRY";
			public const string CLUBID = "s_CLUBID";
		}
		#endregion

		#region Where Clause
		/// <summary>
		/// Created on first access and kept until FlushData clears it, so repeated reads return the
		/// same clause.
		/// </summary>
		public _CLUB_RUNNERREGISTER.WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new _CLUB_RUNNERREGISTER.WhereClause(this);
				}

				return _whereClause;
			}
		}
		
		private _CLUB_RUNNERREGISTER.WhereClause _whereClause = null;
		/// <summary>
		/// Holds the entity so that every parameter it produces is added to that entity's Query.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created once per clause on first access and then reused.
			/// </summary>
			public _CLUB_RUNNERREGISTER.WhereClause.TearOffWhereParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new _CLUB_RUNNERREGISTER.WhereClause.TearOffWhereParameter(this);
					}

					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(_CLUB_RUNNERREGISTER.WhereClause clause)
				{
					this._clause = clause;
				}
				
				
				/// <summary>
				/// Each read creates a new WhereParameter bound to the column's parameter and adds
				/// it to the query. Reading the same tear-off property twice therefore adds two
				/// conditions on that column.
				/// </summary>
				public MyGeneration.dOOdads.WhereParameter ID
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("ID", _CLUB_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.WhereParameter ACRONYM
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("ACRONYM", _CLUB_RUNNERREGISTER.Parameters.ACRONYM);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.WhereParameter FULLNAME
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("FULLNAME", _CLUB_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.WhereParameter AREA
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("AREA", _CLUB_RUNNERREGISTER.Parameters.AREA);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.WhereParameter COUNTRY
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("COUNTRY", _CLUB_RUNNERREGISTER.Parameters.COUNTRY);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.WhereParameter CLUBID
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter("CLUBID", _CLUB_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}

				private _CLUB_RUNNERREGISTER.WhereClause _clause;
			}
			#endregion

			#region Where Parameter Properties
			
			/// <summary>
			/// Unlike the tear-off, this caches the first parameter, so repeated reads return it
			/// and add only one condition.
			/// </summary>
			public MyGeneration.dOOdads.WhereParameter ID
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

			public MyGeneration.dOOdads.WhereParameter ACRONYM
			{
				get
				{
					if(_ACRONYM_W == null)
					{
						_ACRONYM_W = TearOff.ACRONYM;
					}

					return _ACRONYM_W;
				}
			}

			public MyGeneration.dOOdads.WhereParameter FULLNAME
			{
				get
				{
					if(_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}

					return _FULLNAME_W;
				}
			}

			public MyGeneration.dOOdads.WhereParameter AREA
			{
				get
				{
					if(_AREA_W == null)
					{
						_AREA_W = TearOff.AREA;
					}

					return _AREA_W;
				}
			}

			public MyGeneration.dOOdads.WhereParameter COUNTRY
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

			public MyGeneration.dOOdads.WhereParameter CLUBID
			{
				get
				{
					if(_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}

					return _CLUBID_W;
				}
			}

			/// <summary>
			/// Per-column caches, null until the first read and again after WhereClauseReset.
			/// </summary>
			private MyGeneration.dOOdads.WhereParameter _ID_W = null;
			private MyGeneration.dOOdads.WhereParameter _ACRONYM_W = null;
			private MyGeneration.dOOdads.WhereParameter _FULLNAME_W = null;
			private MyGeneration.dOOdads.WhereParameter _AREA_W = null;
			private MyGeneration.dOOdads.WhereParameter _COUNTRY_W = null;
			private MyGeneration.dOOdads.WhereParameter _CLUBID_W = null;
			#endregion

			/// <summary>
			/// Clears the caches and also flushes the query's where parameters. Clearing the caches
			/// alone would not remove parameters already added to the query.
			/// </summary>
			public void WhereClauseReset()
			{
				_ID_W = null;
				_ACRONYM_W = null;
				_FULLNAME_W = null;
				_AREA_W = null;
				_COUNTRY_W = null;
				_CLUBID_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
		#endregion

		#region Aggregate Clause
		/// <summary>
		/// Lazily created like Where and dropped by FlushData.
		/// </summary>
		public _CLUB_RUNNERREGISTER.AggregateClause Aggregate
		{
			get
			{
				if(_aggregateClause == null)
				{
					_aggregateClause = new _CLUB_RUNNERREGISTER.AggregateClause(this);
				}

				return _aggregateClause;
			}
		}
		
		private _CLUB_RUNNERREGISTER.AggregateClause _aggregateClause = null;
		public class AggregateClause
		{
			/// <summary>
			/// Keeps the entity so each aggregate parameter is added to its Query.
			/// </summary>
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			public _CLUB_RUNNERREGISTER.AggregateClause.TearOffAggregateParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new _CLUB_RUNNERREGISTER.AggregateClause.TearOffAggregateParameter(this);
					}

					return _tearOff;
				}
			}

			#region AggregateParameter TearOff's
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(_CLUB_RUNNERREGISTER.AggregateClause clause)
				{
					this._clause = clause;
				}
				
				
				/// <summary>
				/// Each read adds a new AggregateParameter for the column to the query, just like
				/// the where tear-offs.
				/// </summary>
				public MyGeneration.dOOdads.AggregateParameter ID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("ID", _CLUB_RUNNERREGISTER.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter ACRONYM
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("ACRONYM", _CLUB_RUNNERREGISTER.Parameters.ACRONYM);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter FULLNAME
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("FULLNAME", _CLUB_RUNNERREGISTER.Parameters.FULLNAME);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter AREA
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("AREA", _CLUB_RUNNERREGISTER.Parameters.AREA);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter COUNTRY
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("COUNTRY", _CLUB_RUNNERREGISTER.Parameters.COUNTRY);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				public MyGeneration.dOOdads.AggregateParameter CLUBID
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("CLUBID", _CLUB_RUNNERREGISTER.Parameters.CLUBID);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}

				private _CLUB_RUNNERREGISTER.AggregateClause _clause;
			}
			#endregion

			#region Aggregate Parameter Properties
			
			/// <summary>
			/// Caches the first aggregate parameter per column, so repeated reads add it only once.
			/// </summary>
			public MyGeneration.dOOdads.AggregateParameter ID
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

			public MyGeneration.dOOdads.AggregateParameter ACRONYM
			{
				get
				{
					if(_ACRONYM_W == null)
					{
						_ACRONYM_W = TearOff.ACRONYM;
					}

					return _ACRONYM_W;
				}
			}

			public MyGeneration.dOOdads.AggregateParameter FULLNAME
			{
				get
				{
					if(_FULLNAME_W == null)
					{
						_FULLNAME_W = TearOff.FULLNAME;
					}

					return _FULLNAME_W;
				}
			}

			public MyGeneration.dOOdads.AggregateParameter AREA
			{
				get
				{
					if(_AREA_W == null)
					{
						_AREA_W = TearOff.AREA;
					}

					return _AREA_W;
				}
			}

			public MyGeneration.dOOdads.AggregateParameter COUNTRY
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

			public MyGeneration.dOOdads.AggregateParameter CLUBID
			{
				get
				{
					if(_CLUBID_W == null)
					{
						_CLUBID_W = TearOff.CLUBID;
					}

					return _CLUBID_W;
				}
			}

			/// <summary>
			/// Null until the first read and again after AggregateClauseReset.
			/// </summary>
			private MyGeneration.dOOdads.AggregateParameter _ID_W = null;
			private MyGeneration.dOOdads.AggregateParameter _ACRONYM_W = null;
			private MyGeneration.dOOdads.AggregateParameter _FULLNAME_W = null;
			private MyGeneration.dOOdads.AggregateParameter _AREA_W = null;
			private MyGeneration.dOOdads.AggregateParameter _COUNTRY_W = null;
			private MyGeneration.dOOdads.AggregateParameter _CLUBID_W = null;
			#endregion

			/// <summary>
			/// Resets both the cached aggregate parameters and the query's aggregate list, so they
			/// start empty together.
			/// </summary>
			public void AggregateClauseReset()
			{
				_ID_W = null;
				_ACRONYM_W = null;
				_FULLNAME_W = null;
				_AREA_W = null;
				_COUNTRY_W = null;
				_CLUBID_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
			
		}
		#endregion

		#region Dynamic Query Mechanism
		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The six ? markers match the six parameters that CreateParameters adds, in the same
			// order.
			cmd.CommandText = "EXECUTE PROCEDURE PI_CLUB (?,?,?,?,?,?)" ;
			this.CreateParameters(cmd);
			// ID is InputOutput so the value PI_CLUB returns can flow back into the ID column of
			// the inserted row.
			cmd.Parameters[_CLUB_RUNNERREGISTER.Parameters.ID.ParameterName].Direction = ParameterDirection.InputOutput;
			return cmd;
		}
		
		protected override IDbCommand GetUpdateCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Sends all six columns to PU_CLUB, with ID included as an input only.
			cmd.CommandText = "EXECUTE PROCEDURE PU_CLUB (?,?,?,?,?,?)" ;			
			CreateParameters(cmd);
			return cmd;
		}
		
		protected override IDbCommand GetDeleteCommand()
		{
			FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// Only the ID column is bound, so PD_CLUB receives one value per row.
			cmd.CommandText = "EXECUTE PROCEDURE PD_CLUB (?)";			
			FbParameter p;
			p = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ID);
			p.SourceColumn = "ID";
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		
		/// <summary>
		/// Parameters sit behind positional ? markers, so the order ID, ACRONYM, FULLNAME, AREA,
		/// COUNTRY, CLUBID must match the procedures' parameter order. SourceColumn ties each
		/// parameter to the row column of that name, read from the current row version.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
			FbParameter param;
			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ID);
			param.SourceColumn = "ID";
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.ACRONYM);
			param.SourceColumn = "ACRONYM";
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.FULLNAME);
			param.SourceColumn = "FULLNAME";
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.AREA);
			param.SourceColumn = "AREA";
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.COUNTRY);
			param.SourceColumn = "COUNTRY";
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(_CLUB_RUNNERREGISTER.Parameters.CLUBID);
			param.SourceColumn = "CLUBID";
			param.SourceVersion = DataRowVersion.Current;

			// Returns the same command it was given, now holding the parameters.
			return cmd;
		}
		
		#endregion
		
		#region ColumnNames
		/// <summary>
		/// Column name constants; each one equals its property name here.
		/// </summary>
		public class ColumnNames
		{ 
			public const string ID = "ID";
			public const string ACRONYM = "ACRONYM";
			public const string FULLNAME = "FULLNAME";
			public const string AREA = "AREA";
			public const string COUNTRY = "COUNTRY";
			public const string CLUBID = "CLUBID";

			static public string ToPropertyName(string columnName)
			{
				// The table is built on the first call and reused afterwards. Columns and
				// properties share names, so "ACRONYM" maps to "ACRONYM". An unknown name returns
				// null, because a Hashtable gives null for a missing key.
				if(ht == null)
				{
					ht = new Hashtable();
				
					ht[ID] = _CLUB_RUNNERREGISTER.PropertyNames.ID;
					ht[ACRONYM] = _CLUB_RUNNERREGISTER.PropertyNames.ACRONYM;
					ht[FULLNAME] = _CLUB_RUNNERREGISTER.PropertyNames.FULLNAME;
					ht[AREA] = _CLUB_RUNNERREGISTER.PropertyNames.AREA;
					ht[COUNTRY] = _CLUB_RUNNERREGISTER.PropertyNames.COUNTRY;
					ht[CLUBID] = _CLUB_RUNNERREGISTER.PropertyNames.CLUBID;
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
			public const string ACRONYM = "ACRONYM";
			public const string FULLNAME = "FULLNAME";
			public const string AREA = "AREA";
			public const string COUNTRY = "COUNTRY";
			public const string CLUBID = "CLUBID";

			/// <summary>
			/// Builds the same kind of lazy table in the other direction, and an unknown property
			/// name also yields null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{

				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CLUB_RUNNERREGISTER.ColumnNames.ID;
					ht[ACRONYM] = _CLUB_RUNNERREGISTER.ColumnNames.ACRONYM;
					ht[FULLNAME] = _CLUB_RUNNERREGISTER.ColumnNames.FULLNAME;
					ht[AREA] = _CLUB_RUNNERREGISTER.ColumnNames.AREA;
					ht[COUNTRY] = _CLUB_RUNNERREGISTER.ColumnNames.COUNTRY;
					ht[CLUBID] = _CLUB_RUNNERREGISTER.ColumnNames.CLUBID;
				}

				return (string)ht[propertyName];
			}

			static private Hashtable ht = null; 
		}
		#endregion
	}
}

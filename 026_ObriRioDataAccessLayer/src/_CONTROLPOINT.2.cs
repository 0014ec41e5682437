/*
 * Maps the CONTROLPOINT table of a Firebird database onto a dOOdads business entity that is meant
 * to be subclassed. Rows are loaded through the PL_ and PK_ stored procedures via LoadFromSql.
 * They are written back through the PI_, PU_ and PD_ procedures, whose parameters are bound to row
 * columns by SourceColumn. Typed properties read and write columns of the current row, and the s_
 * properties give string forms in which an empty string stands for a null column. Where and
 * Aggregate lazily build clause objects that push parameters into the entity's Query. FlushData
 * drops both clause objects, so the next access starts with a fresh one.
 */
using System;
using System.Data;
using MyGeneration.dOOdads;
using System.Collections;
using System.Collections.Specialized;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{	
	public abstract class _CONTROLPOINT : FirebirdSqlEntity
	{
		public _CONTROLPOINT()
		{
			// Both querying and mapping use the CONTROLPOINT name, and Dialect is set to Firebird
			// SQL dialect 3.
			this.QuerySource = "CONTROLPOINT";
			this.MappingName = "CONTROLPOINT";
			this.Dialect = 3;
		}

		public override void AddNew()
		{
			base.AddNew();
		}
		
		/// <summary>
		/// Clearing the cached clause objects makes the next Where or Aggregate access build a new
		/// clause whose cached column parameters are all empty.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		public bool LoadAll()
		{
			// Passes no parameters to the load procedure and returns the bool that LoadFromSql
			// gives back.
			return base.LoadFromSql("PL_CONTROLPOINT", null);
		}

		public virtual bool LoadByPrimaryKey(int ID)
		{
			ListDictionary parameters = new ListDictionary();
			// The key is sent under the parameter name "@ID" taken from the Parameters class, so
			// it must match the procedure's input.
			parameters.Add(_CONTROLPOINT.Parameters.ID, ID);
			return base.LoadFromSql("PK_CONTROLPOINT", parameters);
		}

  		public virtual int ID
		{
			get
			{
				// Typed accessors like this one read and write the named column of the current row
				// through the base class helpers.
				return base.Getint("ID");
			}
			set
			{
				base.Setint("ID", value);
			}
		}
  		public virtual string CONTROLCODE
		{
			get
			{
				return base.Getstring("CONTROLCODE");
			}
			set
			{
				base.Setstring("CONTROLCODE", value);
			}
		}
  		public virtual System.DateTime ROWVERSION
		{
			get
			{
				// This value is sent to the insert and update procedures as a TimeStamp parameter.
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

		//-------------------------------------------------------------------------
  		public virtual string s_ID
		{
			get
			{
				// A null column reads as an empty string. Any other value is returned in the base
				// class's string form of the int.
				return IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
			}
			set
			{
				// Only the exact empty string sets the column to null. A null value does not match
				// here and goes to the conversion branch instead. For example, "42" goes through
				// SetintAsString and the result is assigned through ID.
				if(string.Empty == value)
					this.SetColumnNull("ID");
				else
					this.ID = base.SetintAsString("ID", value);
			}
		}
  		public virtual string s_CONTROLCODE
		{
			get
			{
				return IsColumnNull("CONTROLCODE") ? string.Empty : base.GetstringAsString("CONTROLCODE");
			}
			set
			{
				// The same empty-string-means-null rule applies to the text column. A non-empty
				// value passes through SetstringAsString before it is assigned.
				if(string.Empty == value)
					this.SetColumnNull("CONTROLCODE");
				else
					this.CONTROLCODE = base.SetstringAsString("CONTROLCODE", value);
			}
		}
  		public virtual string s_ROWVERSION
		{
			get
			{
				return IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
			}
			set
			{
				// A non-empty value is turned into a DateTime by SetDateTimeAsString and then
				// assigned through ROWVERSION.
				if(string.Empty == value)
					this.SetColumnNull("ROWVERSION");
				else
					this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
			}
		}
  		public virtual string s_COMPETITION_ID
		{
			get
			{
				return IsColumnNull("COMPETITION_ID") ? string.Empty : base.GetintAsString("COMPETITION_ID");
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull("COMPETITION_ID");
				else
					this.COMPETITION_ID = base.SetintAsString("COMPETITION_ID", value);
			}
		}


		//-------------------------------------------------------------------------	
		public WhereClause Where
		{
			get
			{
				// The clause is created once and the same instance is returned on later accesses
				// until FlushData sets it back to null.
				if(this._whereClause == null)
				{
					this._whereClause = new WhereClause(this);
				}
				return this._whereClause;
			}
		}
		
		public AggregateClause Aggregate
		{
			get
			{
				// The clause is created lazily, as with Where. FlushData clears this cache as
				// well.
				if(this._aggregateClause == null)
				{
					this._aggregateClause = new AggregateClause(this);
				}
				return this._aggregateClause;
			}
		}
		
		// -----------------------------------------------------------
		//				DELETE, INSERT, and UPDATE
		// -----------------------------------------------------------

		protected override IDbCommand GetInsertCommand()
		{
			FbCommand cmd = new FbCommand();
			// The four ? placeholders are positional, so they rely on CreateParameters adding ID,
			// CONTROLCODE, ROWVERSION and COMPETITION_ID in exactly that order.
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "EXECUTE PROCEDURE PI_CONTROLPOINT (?,?,?,?)";
			CreateParameters(cmd);

			FbParameter p;
			// The lookup finds the parameter by its name, "@ID", which CreateParameters has just
			// added.
			p = cmd.Parameters[_CONTROLPOINT.Parameters.ID.ParameterName];
			// InputOutput lets the ID value returned by the procedure flow back to the row's ID
			// column through SourceColumn.
			p.Direction = ParameterDirection.InputOutput;

			return cmd;
		}
		
		protected override IDbCommand GetUpdateCommand()
		{
            FbCommand cmd = new FbCommand();
			 cmd.CommandType = CommandType.StoredProcedure;
			// The update sends the same four Current-version values, including ROWVERSION, with
			// every parameter left as input only.
			cmd.CommandText = "EXECUTE PROCEDURE PU_CONTROLPOINT (?,?,?,?)";
			CreateParameters(cmd);
			return cmd;
		}
		
		protected override IDbCommand GetDeleteCommand()
		{
            FbCommand cmd = new FbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			// The delete needs only the key, so ID is the single parameter and takes the row's
			// Current version.
			cmd.CommandText = "EXECUTE PROCEDURE PD_CONTROLPOINT (?)";

			FbParameter parameter;
		parameter = cmd.Parameters.Add(_CONTROLPOINT.Parameters.ID);
	parameter.SourceColumn = "ID";
	parameter.SourceVersion = DataRowVersion.Current;
		return cmd;
		}
		
		/// <summary>
		/// Order matters here, because the command texts use positional placeholders. Each
		/// parameter takes its value from the same-named column of the Current row version.
		/// </summary>
		private IDbCommand CreateParameters(FbCommand cmd)
		{
            FbParameter parameter;
		parameter = cmd.Parameters.Add(_CONTROLPOINT.Parameters.ID);
	parameter.SourceColumn = "ID";
	parameter.SourceVersion = DataRowVersion.Current;
		parameter = cmd.Parameters.Add(_CONTROLPOINT.Parameters.CONTROLCODE);
	parameter.SourceColumn = "CONTROLCODE";
	parameter.SourceVersion = DataRowVersion.Current;
		parameter = cmd.Parameters.Add(_CONTROLPOINT.Parameters.ROWVERSION);
	parameter.SourceColumn = "ROWVERSION";
	parameter.SourceVersion = DataRowVersion.Current;
		parameter = cmd.Parameters.Add(_CONTROLPOINT.Parameters.COMPETITION_ID);
	parameter.SourceColumn = "COMPETITION_ID";
	parameter.SourceVersion = DataRowVersion.Current;
		return cmd;
		}
		
		// ---------------------------------------------------------------------
		//								Parameters
		// ---------------------------------------------------------------------
		
		protected class Parameters 
		{
			/// <summary>
			/// Each getter returns a new FbParameter on every call, so separate commands and where
			/// conditions never share one parameter instance.
			/// </summary>
			public static FbParameter ID
			{
				get
				{
					return new FbParameter("@ID", FbDbType.Integer, 0);
				}
			}
			public static FbParameter CONTROLCODE
			{
				get
				{
					// The size 10 for the VarChar matches CONTROLCODE's length. Fixed-size types
					// pass 0.
					return new FbParameter("@CONTROLCODE", FbDbType.VarChar, 10);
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
		#region StringPropertyNames Class
	
		/// <summary>
		/// These hold the names of the s_ string properties, for callers that refer to the string
		/// forms by name.
		/// </summary>
		public class StringPropertyNames
		{
			public const string ID = "s_ID";
			public const string CONTROLCODE = "s_CONTROLCODE";
			public const string ROWVERSION = "s_ROWVERSION";
			public const string COMPETITION_ID = "s_COMPETITION_ID";
		}
		#endregion


  		#region ColumnNames Class

		public class ColumnNames
		{ 					
  			public const string ID = "ID";
  			public const string CONTROLCODE = "CONTROLCODE";
  			public const string ROWVERSION = "ROWVERSION";
  			public const string COMPETITION_ID = "COMPETITION_ID";

			/// <summary>
			/// The lookup table is built on first use. An unknown column name returns null, because
			/// the Hashtable indexer gives null for a missing key. Column and property names are
			/// identical here, so "ID" maps to "ID".
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CONTROLPOINT.PropertyNames.ID;
					ht[CONTROLCODE] = _CONTROLPOINT.PropertyNames.CONTROLCODE;
					ht[ROWVERSION] = _CONTROLPOINT.PropertyNames.ROWVERSION;
					ht[COMPETITION_ID] = _CONTROLPOINT.PropertyNames.COMPETITION_ID;

				}
				return (string)ht[columnName];
			}

			static private Hashtable ht = null;			 
		}
		#endregion
		
		#region PropertyNames Class
		
		public class PropertyNames
		{ 					
  			public const string ID = "ID";
  			public const string CONTROLCODE = "CONTROLCODE";
  			public const string ROWVERSION = "ROWVERSION";
  			public const string COMPETITION_ID = "COMPETITION_ID";

			/// <summary>
			/// This is the reverse lookup of ToPropertyName and works the same way, including
			/// returning null for an unknown property name.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[ID] = _CONTROLPOINT.ColumnNames.ID;
					ht[CONTROLCODE] = _CONTROLPOINT.ColumnNames.CONTROLCODE;
					ht[ROWVERSION] = _CONTROLPOINT.ColumnNames.ROWVERSION;
					ht[COMPETITION_ID] = _CONTROLPOINT.ColumnNames.COMPETITION_ID;

				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;			 
		}
		#endregion	

  		#region WhereClause Class
		/// <summary>
		/// Builds where conditions for the owning entity by adding WhereParameter objects to that
		/// entity's Query.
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
						// Every access creates a new condition and adds it to the query. Reading
						// TearOff.ID twice therefore adds two ID conditions, for example to
						// express a range.
						WhereParameter parameter = new WhereParameter("ID", _CONTROLPOINT.Parameters.ID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter CONTROLCODE
				{
					get
					{
						WhereParameter parameter = new WhereParameter("CONTROLCODE", _CONTROLPOINT.Parameters.CONTROLCODE);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter ROWVERSION
				{
					get
					{
						WhereParameter parameter = new WhereParameter("ROWVERSION", _CONTROLPOINT.Parameters.ROWVERSION);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				public WhereParameter COMPETITION_ID
				{
					get
					{
						WhereParameter parameter = new WhereParameter("COMPETITION_ID", _CONTROLPOINT.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddWhereParameter(parameter);
						return parameter;
					}
				}

				private _CONTROLPOINT.WhereClause _clause;
			}
			#endregion
		
			public WhereParameter ID
			{
				get
				{
					// The cached parameter is added to the query only on first access, so later
					// reads of Where.ID change the same condition instead of adding another one.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public WhereParameter CONTROLCODE
			{
				get
				{
					if(_CONTROLCODE_W == null)
					{
						_CONTROLCODE_W = TearOff.CONTROLCODE;
					}
					return _CONTROLCODE_W;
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

			/// <summary>
			/// Clearing the cached parameters together with the query's where parameters keeps the
			/// two in step. Otherwise a later Where.ID read would return a parameter that is no
			/// longer in the query.
			/// </summary>
			public void WhereClauseReset()
			{

				this._ID_W = null;
	
				this._CONTROLCODE_W = null;
	
				this._ROWVERSION_W = null;
	
				this._COMPETITION_ID_W = null;

				this._entity.Query.FlushWhereParameters();
			}
			
			private _CONTROLPOINT.WhereClause.TearOffWhereParameter _tearOff;
								private WhereParameter _ID_W = null;
  				private WhereParameter _CONTROLCODE_W = null;
  				private WhereParameter _ROWVERSION_W = null;
  				private WhereParameter _COMPETITION_ID_W = null;
  				
			
			private BusinessEntity _entity;
		}
		#endregion

		#region AggregateClause Class
		/// <summary>
		/// Mirrors WhereClause, but adds AggregateParameter objects to the entity's Query instead
		/// of where conditions.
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
						// Each access adds a new aggregate parameter to the query, the same way
						// the where tear-offs add conditions.
						AggregateParameter parameter = new AggregateParameter("ID", _CONTROLPOINT.Parameters.ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter CONTROLCODE
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("CONTROLCODE", _CONTROLPOINT.Parameters.CONTROLCODE);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter ROWVERSION
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("ROWVERSION", _CONTROLPOINT.Parameters.ROWVERSION);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				public AggregateParameter COMPETITION_ID
				{
					get
					{
						AggregateParameter parameter = new AggregateParameter("COMPETITION_ID", _CONTROLPOINT.Parameters.COMPETITION_ID);
						this._clause._entity.Query.AddAggregateParameter(parameter);
						return parameter;
					}
				}

				private _CONTROLPOINT.AggregateClause _clause;
			}
			#endregion
		
			public AggregateParameter ID
			{
				get
				{
					// The parameter is cached after first use, so repeated reads of Aggregate.ID
					// return the one parameter already added to the query.
					if(_ID_W == null)
					{
						_ID_W = TearOff.ID;
					}
					return _ID_W;
				}
			}

			public AggregateParameter CONTROLCODE
			{
				get
				{
					if(_CONTROLCODE_W == null)
					{
						_CONTROLCODE_W = TearOff.CONTROLCODE;
					}
					return _CONTROLCODE_W;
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

			/// <summary>
			/// Clears the cached aggregate parameters and flushes those in the query, so both start
			/// empty together.
			/// </summary>
			public void AggregateClauseReset()
			{

				this._ID_W = null;
	
				this._CONTROLCODE_W = null;
	
				this._ROWVERSION_W = null;
	
				this._COMPETITION_ID_W = null;

				this._entity.Query.FlushAggregateParameters();
			}
			
			private _CONTROLPOINT.AggregateClause.TearOffAggregateParameter _tearOff;
								private AggregateParameter _ID_W = null;
  				private AggregateParameter _CONTROLCODE_W = null;
  				private AggregateParameter _ROWVERSION_W = null;
  				private AggregateParameter _COMPETITION_ID_W = null;
  				
			
			private BusinessEntity _entity;
		}
		#endregion
		
		/// <summary>
		/// These stay null until Where or Aggregate is first read, and FlushData sets them back to
		/// null.
		/// </summary>
		private WhereClause _whereClause = null;
		private AggregateClause _aggregateClause = null;		

	}
}

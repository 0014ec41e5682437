/*
 * Maps the PLUGININFO table onto a dOOdads Firebird entity keyed by NAME, with NAME, MODIFYDATE
 * and INFOTEXT columns. Rows are loaded through the stored procedures PL_PLUGININFO (all rows) and
 * PK_PLUGININFO (one NAME). They are saved through PI_, PU_ and PD_PLUGININFO commands whose
 * parameters are bound to row columns. Typed properties and their s_ string counterparts read and
 * write the current row. Where and Aggregate are created lazily and add their parameters to the
 * entity's Query. FlushData drops both, so the next access builds them again.
 */
namespace ObriRio.DataAccessLayer
{
	/// <summary>	
	/// Encapsulates the 'PLUGININFO' table
	/// </summary>

	public abstract class _PLUGININFO_RUNNERREGISTER : MyGeneration.dOOdads.FirebirdSqlEntity
	{
		public _PLUGININFO_RUNNERREGISTER()
		{
			this.QuerySource = "PLUGININFO";
			this.MappingName = "PLUGININFO";
			this.Dialect = 3;


		}
	
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		public override void FlushData()
		{
			// Clearing the cached clauses makes the next Where or Aggregate access create new
			// clause objects instead of reusing ones built for the previous query.
			this._whereClause = null;
			this._aggregateClause = null;		
			base.FlushData();
		}
		
		#region LoadAll Methods
		public bool LoadAll()
		{
			// A null parameter list means the procedure is called with no arguments.
			System.Collections.Specialized.ListDictionary parameters = null;
			return base.LoadFromSql("PL_PLUGININFO", parameters);
		}
		#endregion

		#region Load by primary key
		/// <summary>
		/// Loads a single row of via the primary key
		/// </summary>
		/// <returns>Returns true on success, false on failure.</returns>
		public virtual bool LoadByPrimaryKey(string NAME)
		{
			System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
			// Parameters.NAME supplies a fresh VarChar(50) parameter, and the key value is
			// attached to it here.
			parameters.Add(_PLUGININFO_RUNNERREGISTER.Parameters.NAME, NAME);

			// The bool from LoadFromSql is returned unchanged.
			return base.LoadFromSql("PK_PLUGININFO", parameters);
		}
		#endregion

		#region Properties
	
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
		
		
		public virtual System.DateTime MODIFYDATE
		{
			get
			{
				return base.GetDateTime("MODIFYDATE");
			}
			set
			{
				base.SetDateTime("MODIFYDATE", value);
			}
		} 
		
		
		public virtual System.String INFOTEXT
		{
			get
			{
				return base.Getstring("INFOTEXT");
			}
			set
			{
				base.Setstring("INFOTEXT", value);
			}
		} 
		
		
		#endregion
		
		#region String Properties

		public virtual System.String s_NAME
		{
			get
			{
				// A null column reads as an empty string, so callers cannot tell NULL from a blank
				// value through s_NAME.
				return this.IsColumnNull(ColumnNames.NAME) ? string.Empty : base.GetstringAsString(ColumnNames.NAME);
			}
			set
			{
				// An empty string stores NULL rather than an empty value. A null value does not
				// equal string.Empty, so it goes to the else branch.
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.NAME);
				else
					this.NAME = base.SetstringAsString(ColumnNames.NAME, value);
			}
		}
		
		public virtual System.String s_MODIFYDATE
		{
			get
			{
				// The date is turned into text by the base class only when the column is not NULL;
				// otherwise the result is an empty string.
				return this.IsColumnNull(ColumnNames.MODIFYDATE) ? string.Empty : base.GetDateTimeAsString(ColumnNames.MODIFYDATE);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.MODIFYDATE);
				else
					this.MODIFYDATE = base.SetDateTimeAsString(ColumnNames.MODIFYDATE, value);
			}
		}
		
		public virtual System.String s_INFOTEXT
		{
			get
			{
				return this.IsColumnNull(ColumnNames.INFOTEXT) ? string.Empty : base.GetstringAsString(ColumnNames.INFOTEXT);
			}
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.INFOTEXT);
				else
					this.INFOTEXT = base.SetstringAsString(ColumnNames.INFOTEXT, value);
			}
		}
		

		#endregion		
		
		#region Where Clause
		public _PLUGININFO_RUNNERREGISTER.WhereClause Where
		{
			get
			{
				// The clause is built once per entity and reused until FlushData clears it.
				if(_whereClause == null)
				{
					_whereClause = new _PLUGININFO_RUNNERREGISTER.WhereClause(this);
				}
				
				return _whereClause;
			}
		}
		
		private _PLUGININFO_RUNNERREGISTER.WhereClause _whereClause = null;		
		#endregion
		
		#region Aggregate Clause
		public _PLUGININFO_RUNNERREGISTER.AggregateClause Aggregate
		{
			get
			{	
				if(_aggregateClause == null)
				{
					_aggregateClause = new _PLUGININFO_RUNNERREGISTER.AggregateClause(this);
				}
				
				return _aggregateClause;
			}
		}
		
		private _PLUGININFO_RUNNERREGISTER.AggregateClause _aggregateClause = null;
		#endregion
		
		#region Parameters
		/// <summary>
		/// Each getter builds a new FbParameter on every access, so each command and each where or
		/// aggregate parameter gets its own instance.
		/// </summary>
		protected class Parameters
		{
		
		public static FirebirdSql.Data.FirebirdClient.FbParameter NAME
		{
			get
			{
				// Size 50 matches the VarChar length for NAME; INFOTEXT uses 500, and MODIFYDATE
				// uses a Date with size 0.
				return new FirebirdSql.Data.FirebirdClient.FbParameter("@NAME", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 50);
			}
		}
		
		public static FirebirdSql.Data.FirebirdClient.FbParameter MODIFYDATE
		{
			get
			{
				return new FirebirdSql.Data.FirebirdClient.FbParameter("@MODIFYDATE", FirebirdSql.Data.FirebirdClient.FbDbType.Date, 0);
			}
		}
		
		public static FirebirdSql.Data.FirebirdClient.FbParameter INFOTEXT
		{
			get
			{
				return new FirebirdSql.Data.FirebirdClient.FbParameter("@INFOTEXT", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar, 500);
			}
		}
		
		
		}
		#endregion

		#region ColumnNames
		public class ColumnNames
		{
            public const string NAME = "NAME";
            public const string MODIFYDATE = "MODIFYDATE";
            public const string INFOTEXT = "INFOTEXT";

			/// <summary>
			/// The map is built on first call. Column and property names are the same here, so for
			/// example "INFOTEXT" maps to "INFOTEXT". An unknown name returns null, because the
			/// Hashtable indexer gives null for a missing key.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
								ht[NAME] = _PLUGININFO_RUNNERREGISTER.PropertyNames.NAME;
				ht[MODIFYDATE] = _PLUGININFO_RUNNERREGISTER.PropertyNames.MODIFYDATE;
				ht[INFOTEXT] = _PLUGININFO_RUNNERREGISTER.PropertyNames.INFOTEXT;
				
				}
				return (string)ht[columnName];
			}

			static private System.Collections.Hashtable ht = null;			 
		}
		#endregion
		
		#region PropertyNames
		public class PropertyNames
		{
            public const string NAME = "NAME";
            public const string MODIFYDATE = "MODIFYDATE";
            public const string INFOTEXT = "INFOTEXT";

			/// <summary>
			/// This is the reverse of ColumnNames.ToPropertyName, also built on first use; an
			/// unknown property name returns null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new System.Collections.Hashtable();
								ht[NAME] = _PLUGININFO_RUNNERREGISTER.ColumnNames.NAME;
				ht[MODIFYDATE] = _PLUGININFO_RUNNERREGISTER.ColumnNames.MODIFYDATE;
				ht[INFOTEXT] = _PLUGININFO_RUNNERREGISTER.ColumnNames.INFOTEXT;
				
				}
				return (string)ht[propertyName];
			}

			static private System.Collections.Hashtable ht = null;
		}
		#endregion
		
		#region StringPropertyNames
		public class StringPropertyNames
		{
            /// <summary>
            /// These name the s_ string properties, not the table columns.
            /// </summary>
            public const string NAME = "s_NAME";
            public const string MODIFYDATE = "s_MODIFYDATE";
            public const string INFOTEXT = "s_INFOTEXT";

		}
		#endregion
		
		#region WhereClause
        public class WhereClause
        {
            public WhereClause(MyGeneration.dOOdads.BusinessEntity entity)
            {
                this._entity = entity;
            }
			
			public _PLUGININFO_RUNNERREGISTER.WhereClause.TearOffWhereParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new _PLUGININFO_RUNNERREGISTER.WhereClause.TearOffWhereParameter(this);
					}
				
					return _tearOff;
				}
			}

		
			#region WhereParameter TearOff's
			/// <summary>
			/// Unlike the cached properties of WhereClause, every access here creates a new
			/// WhereParameter and registers it, so reading TearOff.NAME twice adds two conditions
			/// on NAME.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(_PLUGININFO_RUNNERREGISTER.WhereClause clause)
				{
					this._clause = clause;
				}
				
		
				public MyGeneration.dOOdads.WhereParameter NAME
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.NAME, _PLUGININFO_RUNNERREGISTER.Parameters.NAME);
						// Registering the parameter with the entity's Query is what puts it into
						// the query. It is returned so the caller can configure it.
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public MyGeneration.dOOdads.WhereParameter MODIFYDATE
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.MODIFYDATE, _PLUGININFO_RUNNERREGISTER.Parameters.MODIFYDATE);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				public MyGeneration.dOOdads.WhereParameter INFOTEXT
				{
					get
					{
						MyGeneration.dOOdads.WhereParameter parm = new MyGeneration.dOOdads.WhereParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.INFOTEXT, _PLUGININFO_RUNNERREGISTER.Parameters.INFOTEXT);
						this._clause._entity.Query.AddWhereParameter(parm);
						return parm;
					}
				}
		
				private _PLUGININFO_RUNNERREGISTER.WhereClause _clause;
			}
			#endregion		

		
			public MyGeneration.dOOdads.WhereParameter NAME
			{
				get
				{
					// Cached after the first access, so repeated use of Where.NAME returns the
					// same parameter and registers it only once.
					if(_NAME_W == null)
					{
						_NAME_W = TearOff.NAME;
					}
					
					return _NAME_W;
				}
			}

			public MyGeneration.dOOdads.WhereParameter MODIFYDATE
			{
				get
				{
					if(_MODIFYDATE_W == null)
					{
						_MODIFYDATE_W = TearOff.MODIFYDATE;
					}
					
					return _MODIFYDATE_W;
				}
			}

			public MyGeneration.dOOdads.WhereParameter INFOTEXT
			{
				get
				{
					if(_INFOTEXT_W == null)
					{
						_INFOTEXT_W = TearOff.INFOTEXT;
					}
					
					return _INFOTEXT_W;
				}
			}

			/// <summary>
			/// The caches and the Query's where parameters must be cleared together. Otherwise
			/// Where.NAME would keep returning an object that is no longer registered in the Query.
			/// </summary>
			public void WhereClauseReset()
			{
				_NAME_W = null;
				_MODIFYDATE_W = null;
				_INFOTEXT_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			
 			private _PLUGININFO_RUNNERREGISTER.WhereClause.TearOffWhereParameter _tearOff;
			private MyGeneration.dOOdads.WhereParameter _NAME_W = null;
			private MyGeneration.dOOdads.WhereParameter _MODIFYDATE_W = null;
			private MyGeneration.dOOdads.WhereParameter _INFOTEXT_W = null;
			

            private MyGeneration.dOOdads.BusinessEntity _entity = null;
        }
		#endregion
		
		#region AggregateClause
		/// <summary>
		/// Mirrors WhereClause for aggregate parameters: TearOff adds a new one on every access,
		/// and the NAME, MODIFYDATE and INFOTEXT properties cache the first one.
		/// </summary>
		public class AggregateClause
        {
            public AggregateClause(MyGeneration.dOOdads.BusinessEntity entity)
            {
                this._entity = entity;
            }
			
			public _PLUGININFO_RUNNERREGISTER.AggregateClause.TearOffAggregateParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new _PLUGININFO_RUNNERREGISTER.AggregateClause.TearOffAggregateParameter(this);
					}
				
					return _tearOff;
				}
			}

		
			#region AggregateParameter TearOff's
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(_PLUGININFO_RUNNERREGISTER.AggregateClause clause)
				{
					this._clause = clause;
				}
				
		
				public MyGeneration.dOOdads.AggregateParameter NAME
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.NAME, _PLUGININFO_RUNNERREGISTER.Parameters.NAME);
						// Like the where case, the parameter takes effect only through this
						// registration on the entity's Query.
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public MyGeneration.dOOdads.AggregateParameter MODIFYDATE
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.MODIFYDATE, _PLUGININFO_RUNNERREGISTER.Parameters.MODIFYDATE);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				public MyGeneration.dOOdads.AggregateParameter INFOTEXT
				{
					get
					{
						MyGeneration.dOOdads.AggregateParameter parm = new MyGeneration.dOOdads.AggregateParameter(_PLUGININFO_RUNNERREGISTER.ColumnNames.INFOTEXT, _PLUGININFO_RUNNERREGISTER.Parameters.INFOTEXT);
						this._clause._entity.Query.AddAggregateParameter(parm);
						return parm;
					}
				}
		
				private _PLUGININFO_RUNNERREGISTER.AggregateClause _clause;
			}
			#endregion		

		
			public MyGeneration.dOOdads.AggregateParameter NAME
			{
				get
				{
					// The field is named _NAME_W but holds an AggregateParameter; it caches the
					// first TearOff.NAME result.
					if(_NAME_W == null)
					{
						_NAME_W = TearOff.NAME;
					}
					
					return _NAME_W;
				}
			}

			public MyGeneration.dOOdads.AggregateParameter MODIFYDATE
			{
				get
				{
					if(_MODIFYDATE_W == null)
					{
						_MODIFYDATE_W = TearOff.MODIFYDATE;
					}
					
					return _MODIFYDATE_W;
				}
			}

			public MyGeneration.dOOdads.AggregateParameter INFOTEXT
			{
				get
				{
					if(_INFOTEXT_W == null)
					{
						_INFOTEXT_W = TearOff.INFOTEXT;
					}
					
					return _INFOTEXT_W;
				}
			}

			/// <summary>
			/// This clears the cached aggregate parameters and flushes them from the Query, the
			/// same pairing as WhereClauseReset.
			/// </summary>
			public void AggregateClauseReset()
			{
				_NAME_W = null;
				_MODIFYDATE_W = null;
				_INFOTEXT_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
 			private _PLUGININFO_RUNNERREGISTER.AggregateClause.TearOffAggregateParameter _tearOff;
			private MyGeneration.dOOdads.AggregateParameter _NAME_W = null;
			private MyGeneration.dOOdads.AggregateParameter _MODIFYDATE_W = null;
			private MyGeneration.dOOdads.AggregateParameter _INFOTEXT_W = null;
			
			private MyGeneration.dOOdads.BusinessEntity _entity;
			
        }
		#endregion
		
		#region Query Execution Methods

		override protected System.Data.IDbCommand GetInsertCommand()
		{
			FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			// The three positional placeholders are filled in the order CreateParameters adds its
			// parameters (NAME, MODIFYDATE, INFOTEXT), so that order must match the procedure's
			// argument list.
			cmd.CommandText = "EXECUTE PROCEDURE PI_PLUGININFO (?,?,?)";
			CreateParameters(cmd);
			return cmd;
		}
	
		override protected System.Data.IDbCommand GetUpdateCommand()
		{
			FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			// Update binds the same three columns in the same order as insert.
			cmd.CommandText = "EXECUTE PROCEDURE PU_PLUGININFO (?,?,?)";
			CreateParameters(cmd);
			return cmd;	
		}
		
		override protected System.Data.IDbCommand GetDeleteCommand()
		{
			FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand();
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			// Delete passes only NAME, the same key LoadByPrimaryKey uses.
			cmd.CommandText = "EXECUTE PROCEDURE PD_PLUGININFO (?)";

			FirebirdSql.Data.FirebirdClient.FbParameter p;
			p = cmd.Parameters.Add(Parameters.NAME);
				p.SourceColumn = ColumnNames.NAME;
				// The value is taken from the row's Current version when the command runs.
				p.SourceVersion = System.Data.DataRowVersion.Current;

			return cmd;
		}	
		
		/// <summary>
		/// Insert and update share this method. It adds one parameter per column, each bound
		/// through SourceColumn to the Current row value, and returns the same command it was
		/// given.
		/// </summary>
		private System.Data.IDbCommand CreateParameters(FirebirdSql.Data.FirebirdClient.FbCommand cmd)
		{
			FirebirdSql.Data.FirebirdClient.FbParameter p;
			p = cmd.Parameters.Add(Parameters.NAME);
				p.SourceColumn = ColumnNames.NAME;
				p.SourceVersion = System.Data.DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.MODIFYDATE);
				p.SourceColumn = ColumnNames.MODIFYDATE;
				p.SourceVersion = System.Data.DataRowVersion.Current;
			p = cmd.Parameters.Add(Parameters.INFOTEXT);
				p.SourceColumn = ColumnNames.INFOTEXT;
				p.SourceVersion = System.Data.DataRowVersion.Current;

			return cmd;
		}
		#endregion	
	}
}

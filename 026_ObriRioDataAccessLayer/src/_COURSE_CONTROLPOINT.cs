/*
 * Maps rows of the Firebird table COURSE_CONTROLPOINT onto a dOOdads business entity. Loading runs
 * the stored procedures PL_COURSE_CONTROLPOINT and PK_COURSE_CONTROLPOINT, and saving runs
 * commands built by the three Get*Command overrides, which call the PI_, PU_ and PD_ procedures.
 * Each column has a typed property and an s_ string property, and both read and write the current
 * row by column name. Filters and aggregates are built through the lazily created Where and
 * Aggregate objects, whose properties register parameter objects on the entity's Query; FlushData
 * drops both objects so the next access starts fresh. The nested Parameters class builds a new
 * FbParameter per column, and CreateParameters adds nine of them in the positional order the ?
 * placeholders expect.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads; 

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Abstract, so it is only instantiated through a derived class; everything here reads or
    /// writes the row the base entity currently points at.
    /// </summary>
    public abstract class _COURSE_CONTROLPOINT : FirebirdSqlEntity
    {
        /// <summary>
        /// QuerySource and MappingName both name the same table, and Dialect is set to 3 on the
        /// base before any load or save can run.
        /// </summary>
        public _COURSE_CONTROLPOINT()
        {
            this.QuerySource = "COURSE_CONTROLPOINT";
            this.MappingName = "COURSE_CONTROLPOINT";
            Dialect = 3;
        }
    
        /// <summary>
        /// Only forwards to base.AddNew, so this class gives a new row no column defaults of its
        /// own.
        /// </summary>
        public override void AddNew()
        {
            base.AddNew();
        }
        
        /// <summary>
        /// Clears the cached Where and Aggregate objects as well as the base data, so filters built
        /// before a flush are not reused afterwards.
        /// </summary>
        public override void FlushData()
        {
            // With the field null, the next read of Where creates a new WhereClause instead of
            // returning one whose cached parameters belong to the earlier state.
            _whereClause = null;
            _aggregateClause = null;
            base.FlushData();
        }
        
        /// <summary>
        /// Passes null as the parameter list, so the PL_COURSE_CONTROLPOINT procedure runs with no
        /// arguments; the result is whatever bool base.LoadFromSql returns.
        /// </summary>
        public bool LoadAll()
        {
            return base.LoadFromSql("PL_COURSE_CONTROLPOINT", null);
        }

        /// <summary>
        /// Loads by key through the PK_COURSE_CONTROLPOINT procedure; virtual, so a derived class
        /// may replace the lookup.
        /// </summary>
        public virtual bool LoadByPrimaryKey(int ID)
        {
            ListDictionary parameters = new ListDictionary();
            // The dictionary key is a freshly built @ID FbParameter and the value is the ID
            // argument, so one entry carries both the parameter definition and its value.
            parameters.Add(_COURSE_CONTROLPOINT.Parameters.ID, ID);

            return base.LoadFromSql("PK_COURSE_CONTROLPOINT", parameters);
        }

        #region Properties
    
        /// <summary>
        /// Reads and writes the "ID" column of the current row; the literal must match
        /// ColumnNames.ID and the SourceColumn used in CreateParameters.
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
        
        /// <summary>
        /// Typed access to the CONTROLPOINTID column, by the same name-based lookup as ID.
        /// </summary>
        public virtual int CONTROLPOINTID
        {
            get
            {
                return base.Getint("CONTROLPOINTID");
            }
            
            set
            {
                base.Setint("CONTROLPOINTID", value);
            }
        }
        
        /// <summary>
        /// Typed access to the COURSEID column.
        /// </summary>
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
        
        /// <summary>
        /// Typed access to the ORDERNUMBER column, stored as an int.
        /// </summary>
        public virtual int ORDERNUMBER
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
        /// SPLITLENGTH is read and written as a double, matching the FbDbType.Double parameter used
        /// when saving.
        /// </summary>
        public virtual double SPLITLENGTH
        {
            get
            {
                return base.Getdouble("SPLITLENGTH");
            }
            
            set
            {
                base.Setdouble("SPLITLENGTH", value);
            }
        }
        
        /// <summary>
        /// ROWVERSION is handled as a DateTime and sent as a TimeStamp parameter in both the insert
        /// and the update command.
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
        
        /// <summary>
        /// ISONLINEPOINT is held as an int, not a bool, so callers pass whole numbers.
        /// </summary>
        public virtual int ISONLINEPOINT
        {
            get
            {
                return base.Getint("ISONLINEPOINT");
            }
            
            set
            {
                base.Setint("ISONLINEPOINT", value);
            }
        }
        
        /// <summary>
        /// ONLINEPOINT_NAME is a string column whose save parameter is a VarChar of size 30.
        /// </summary>
        public virtual string ONLINEPOINT_NAME
        {
            get
            {
                return base.Getstring("ONLINEPOINT_NAME");
            }
            
            set
            {
                base.Setstring("ONLINEPOINT_NAME", value);
            }
        }
        
        /// <summary>
        /// ISMEANINGFUL is held as an int, like ISONLINEPOINT.
        /// </summary>
        public virtual int ISMEANINGFUL
        {
            get
            {
                return base.Getint("ISMEANINGFUL");
            }
            
            set
            {
                base.Setint("ISMEANINGFUL", value);
            }
        }
        
        #endregion
    
        #region String Properties
    
        /// <summary>
        /// String view of ID: a NULL column reads as an empty string, otherwise the base formats
        /// the int; writing an empty string stores NULL, and any other text is parsed and assigned
        /// through the ID property, so an override of ID in a derived class also runs.
        /// </summary>
        public virtual string s_ID
        {
            get
            {
                return this.IsColumnNull("ID") ? string.Empty : base.GetintAsString("ID");
            }
            
            set
            {
                // The comparison is by value, so only "" takes the NULL branch; a null reference
                // is not equal to string.Empty and goes to the parsing branch instead.
                if(string.Empty == value)
                    this.SetColumnNull("ID");            
                else
                    this.ID = base.SetintAsString("ID", value);
            }
        }
        
        /// <summary>
        /// Same empty-string-as-NULL rule as s_ID, applied to CONTROLPOINTID.
        /// </summary>
        public virtual string s_CONTROLPOINTID
        {
            get
            {
                return this.IsColumnNull("CONTROLPOINTID") ? string.Empty : base.GetintAsString("CONTROLPOINTID");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("CONTROLPOINTID");            
                else
                    this.CONTROLPOINTID = base.SetintAsString("CONTROLPOINTID", value);
            }
        }
        
        /// <summary>
        /// Same empty-string-as-NULL rule, applied to COURSEID.
        /// </summary>
        public virtual string s_COURSEID
        {
            get
            {
                return this.IsColumnNull("COURSEID") ? string.Empty : base.GetintAsString("COURSEID");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("COURSEID");            
                else
                    this.COURSEID = base.SetintAsString("COURSEID", value);
            }
        }
        
        /// <summary>
        /// Same empty-string-as-NULL rule, applied to ORDERNUMBER.
        /// </summary>
        public virtual string s_ORDERNUMBER
        {
            get
            {
                return this.IsColumnNull("ORDERNUMBER") ? string.Empty : base.GetintAsString("ORDERNUMBER");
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
        /// For a value such as "2.5", the base parses the text into a double and SPLITLENGTH
        /// receives it; for "" the column becomes NULL rather than 0.
        /// </summary>
        public virtual string s_SPLITLENGTH
        {
            get
            {
                return this.IsColumnNull("SPLITLENGTH") ? string.Empty : base.GetdoubleAsString("SPLITLENGTH");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("SPLITLENGTH");            
                else
                    this.SPLITLENGTH = base.SetdoubleAsString("SPLITLENGTH", value);
            }
        }
        
        /// <summary>
        /// Text is turned into a DateTime by the base's SetDateTimeAsString before being assigned
        /// through ROWVERSION; an empty string clears the column to NULL.
        /// </summary>
        public virtual string s_ROWVERSION
        {
            get
            {
                return this.IsColumnNull("ROWVERSION") ? string.Empty : base.GetDateTimeAsString("ROWVERSION");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("ROWVERSION");            
                else
                    this.ROWVERSION = base.SetDateTimeAsString("ROWVERSION", value);
            }
        }
        
        /// <summary>
        /// Same empty-string-as-NULL rule, applied to ISONLINEPOINT.
        /// </summary>
        public virtual string s_ISONLINEPOINT
        {
            get
            {
                return this.IsColumnNull("ISONLINEPOINT") ? string.Empty : base.GetintAsString("ISONLINEPOINT");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("ISONLINEPOINT");            
                else
                    this.ISONLINEPOINT = base.SetintAsString("ISONLINEPOINT", value);
            }
        }
        
        /// <summary>
        /// Because "" is turned into NULL, this property cannot store an empty name; an empty value
        /// read back is either NULL or whatever the getter formats for a NULL-free row.
        /// </summary>
        public virtual string s_ONLINEPOINT_NAME
        {
            get
            {
                return this.IsColumnNull("ONLINEPOINT_NAME") ? string.Empty : base.GetstringAsString("ONLINEPOINT_NAME");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("ONLINEPOINT_NAME");            
                else
                    this.ONLINEPOINT_NAME = base.SetstringAsString("ONLINEPOINT_NAME", value);
            }
        }
        
        /// <summary>
        /// Same empty-string-as-NULL rule, applied to ISMEANINGFUL.
        /// </summary>
        public virtual string s_ISMEANINGFUL
        {
            get
            {
                return this.IsColumnNull("ISMEANINGFUL") ? string.Empty : base.GetintAsString("ISMEANINGFUL");
            }
            
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull("ISMEANINGFUL");            
                else
                    this.ISMEANINGFUL = base.SetintAsString("ISMEANINGFUL", value);
            }
        }
        
        #endregion

        #region Where Clause
        /// <summary>
        /// Created on first read and then reused for this entity until FlushData clears the field,
        /// so every caller shares one set of cached where parameters.
        /// </summary>
        public _COURSE_CONTROLPOINT.WhereClause Where
        {
            get
            {
                if(_whereClause == null)
                {
                    _whereClause = new _COURSE_CONTROLPOINT.WhereClause(this);
                }
        
                return _whereClause;
            }
        }

        /// <summary>
        /// Backing field for Where; null means no clause has been built since construction or the
        /// last FlushData.
        /// </summary>
        private _COURSE_CONTROLPOINT.WhereClause _whereClause = null;
        #endregion

        #region Aggregate Clause
        /// <summary>
        /// Same lazy, per-entity caching as Where, but for aggregate parameters.
        /// </summary>
        public _COURSE_CONTROLPOINT.AggregateClause Aggregate
        {
            get
            {
                if(_aggregateClause == null)
                {
                    _aggregateClause = new _COURSE_CONTROLPOINT.AggregateClause(this);
                }
        
                return _aggregateClause;
            }
        }

        /// <summary>
        /// Backing field for Aggregate; reset to null by FlushData.
        /// </summary>
        private _COURSE_CONTROLPOINT.AggregateClause _aggregateClause = null;
        #endregion
    
        #region Parameters
        
        /// <summary>
        /// Factory for parameter definitions: each property builds a new FbParameter on every read,
        /// so no two commands or query conditions share one parameter object.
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
            /// Integer parameter for CONTROLPOINTID; size 0 because the type has a fixed width.
            /// </summary>
            public static FbParameter CONTROLPOINTID
            {
                get
                {
                    return new FbParameter("@CONTROLPOINTID", FbDbType.Integer, 0);
                }
            }
            
            /// <summary>
            /// Integer parameter for COURSEID.
            /// </summary>
            public static FbParameter COURSEID
            {
                get
                {
                    return new FbParameter("@COURSEID", FbDbType.Integer, 0);
                }
            }
            
            /// <summary>
            /// Integer parameter for ORDERNUMBER.
            /// </summary>
            public static FbParameter ORDERNUMBER
            {
                get
                {
                    return new FbParameter("@ORDERNUMBER", FbDbType.Integer, 0);
                }
            }
            
            /// <summary>
            /// Double parameter matching the double-typed SPLITLENGTH property.
            /// </summary>
            public static FbParameter SPLITLENGTH
            {
                get
                {
                    return new FbParameter("@SPLITLENGTH", FbDbType.Double, 0);
                }
            }
            
            /// <summary>
            /// TimeStamp parameter matching the DateTime-typed ROWVERSION property.
            /// </summary>
            public static FbParameter ROWVERSION
            {
                get
                {
                    return new FbParameter("@ROWVERSION", FbDbType.TimeStamp, 0);
                }
            }
            
            /// <summary>
            /// Integer parameter for ISONLINEPOINT.
            /// </summary>
            public static FbParameter ISONLINEPOINT
            {
                get
                {
                    return new FbParameter("@ISONLINEPOINT", FbDbType.Integer, 0);
                }
            }
            
            /// <summary>
            /// The only sized parameter: VarChar with size 30 for ONLINEPOINT_NAME.
            /// </summary>
            public static FbParameter ONLINEPOINT_NAME
            {
                get
                {
                    return new FbParameter("@ONLINEPOINT_NAME", FbDbType.VarChar, 30);
                }
            }
            
            /// <summary>
            /// Integer parameter for ISMEANINGFUL.
            /// </summary>
            public static FbParameter ISMEANINGFUL
            {
                get
                {
                    return new FbParameter("@ISMEANINGFUL", FbDbType.Integer, 0);
                }
            }
            
        }
        #endregion
    
        #region ColumnNames
        
        /// <summary>
        /// Database column names as constants, so callers can avoid string literals; here each one
        /// is spelled the same as its property name.
        /// </summary>
        public class ColumnNames
        { 
            public const string ID = "ID";
            public const string CONTROLPOINTID = "CONTROLPOINTID";
            public const string COURSEID = "COURSEID";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string SPLITLENGTH = "SPLITLENGTH";
            public const string ROWVERSION = "ROWVERSION";
            public const string ISONLINEPOINT = "ISONLINEPOINT";
            public const string ONLINEPOINT_NAME = "ONLINEPOINT_NAME";
            public const string ISMEANINGFUL = "ISMEANINGFUL";

            /// <summary>
            /// Maps a column name to a property name through a Hashtable filled on the first call;
            /// for example "COURSEID" returns "COURSEID".
            /// </summary>
            static public string ToPropertyName(string columnName)
            {
                // The table is built once and kept in the static field, so every later call is a
                // single lookup.
                if(ht == null)
                {
                    ht = new Hashtable();
                    
                    ht[ID] = _COURSE_CONTROLPOINT.PropertyNames.ID;
                    ht[CONTROLPOINTID] = _COURSE_CONTROLPOINT.PropertyNames.CONTROLPOINTID;
                    ht[COURSEID] = _COURSE_CONTROLPOINT.PropertyNames.COURSEID;
                    ht[ORDERNUMBER] = _COURSE_CONTROLPOINT.PropertyNames.ORDERNUMBER;
                    ht[SPLITLENGTH] = _COURSE_CONTROLPOINT.PropertyNames.SPLITLENGTH;
                    ht[ROWVERSION] = _COURSE_CONTROLPOINT.PropertyNames.ROWVERSION;
                    ht[ISONLINEPOINT] = _COURSE_CONTROLPOINT.PropertyNames.ISONLINEPOINT;
                    ht[ONLINEPOINT_NAME] = _COURSE_CONTROLPOINT.PropertyNames.ONLINEPOINT_NAME;
                    ht[ISMEANINGFUL] = _COURSE_CONTROLPOINT.PropertyNames.ISMEANINGFUL;
                }

                // A name not in the table gives null from the Hashtable indexer, and the cast of
                // null to string also returns null, so unknown columns yield null rather than an
                // exception.
                return (string)ht[columnName];
            }

            /// <summary>
            /// Shared by all instances; null until the first ToPropertyName call.
            /// </summary>
            static private Hashtable ht = null; 
        }
        #endregion
        
        #region PropertyNames
        
        /// <summary>
        /// Property names as constants; the reverse of ColumnNames.
        /// </summary>
        public class PropertyNames
        { 
            public const string ID = "ID";
            public const string CONTROLPOINTID = "CONTROLPOINTID";
            public const string COURSEID = "COURSEID";
            public const string ORDERNUMBER = "ORDERNUMBER";
            public const string SPLITLENGTH = "SPLITLENGTH";
            public const string ROWVERSION = "ROWVERSION";
            public const string ISONLINEPOINT = "ISONLINEPOINT";
            public const string ONLINEPOINT_NAME = "ONLINEPOINT_NAME";
            public const string ISMEANINGFUL = "ISMEANINGFUL";

            /// <summary>
            /// Maps a property name to its column name with a lazily built Hashtable; an unknown
            /// name returns null, as in ToPropertyName.
            /// </summary>
            static public string ToColumnName(string propertyName)
            {
                if(ht == null)
                {
                    ht = new Hashtable();
                    
                    ht[ID] = _COURSE_CONTROLPOINT.ColumnNames.ID;
                    ht[CONTROLPOINTID] = _COURSE_CONTROLPOINT.ColumnNames.CONTROLPOINTID;
                    ht[COURSEID] = _COURSE_CONTROLPOINT.ColumnNames.COURSEID;
                    ht[ORDERNUMBER] = _COURSE_CONTROLPOINT.ColumnNames.ORDERNUMBER;
                    ht[SPLITLENGTH] = _COURSE_CONTROLPOINT.ColumnNames.SPLITLENGTH;
                    ht[ROWVERSION] = _COURSE_CONTROLPOINT.ColumnNames.ROWVERSION;
                    ht[ISONLINEPOINT] = _COURSE_CONTROLPOINT.ColumnNames.ISONLINEPOINT;
                    ht[ONLINEPOINT_NAME] = _COURSE_CONTROLPOINT.ColumnNames.ONLINEPOINT_NAME;
                    ht[ISMEANINGFUL] = _COURSE_CONTROLPOINT.ColumnNames.ISMEANINGFUL;
                }

                return (string)ht[propertyName];
            }

            /// <summary>
            /// Separate static table from the one in ColumnNames, filled on the first ToColumnName
            /// call.
            /// </summary>
            static private Hashtable ht = null; 
        }
        #endregion
        
        #region StringPropertyNames
        
        /// <summary>
        /// Names of the s_ string properties, each being the property name with an s_ prefix, for
        /// example "s_COURSEID".
        /// </summary>
        public class StringPropertyNames
        { 
            public const string ID = "s_ID";
            public const string CONTROLPOINTID = "s_CONTROLPOINTID";
            public const string COURSEID = "s_COURSEID";
            public const string ORDERNUMBER = "s_ORDERNUMBER";
            public const string SPLITLENGTH = "s_SPLITLENGTH";
            public const string ROWVERSION = "s_ROWVERSION";
            public const string ISONLINEPOINT = "s_ISONLINEPOINT";
            public const string ONLINEPOINT_NAME = "s_ONLINEPOINT_NAME";
            public const string ISMEANINGFUL = "s_ISMEANINGFUL";
        }
        #endregion
        
         #region WhereClause
        /// <summary>
        /// Builds where conditions for one entity: the cached properties hand out one
        /// WhereParameter per column, and TearOff hands out a new one on each read.
        /// </summary>
        public class WhereClause
        {
            /// <summary>
            /// Keeps the entity whose Query receives every parameter this clause creates.
            /// </summary>
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            
            /// <summary>
            /// Created on first read and reused; each of its properties adds another condition
            /// every time it is read.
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
            /// Each property creates a WhereParameter for its column and adds it to the entity's
            /// query before returning it, so reading TearOff.COURSEID twice adds two separate
            /// conditions, which is how one column can be filtered more than once.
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
                        WhereParameter parameter = new WhereParameter("ID", _COURSE_CONTROLPOINT.Parameters.ID);
                        // Registration happens inside the getter, so merely reading this property
                        // changes the query even if the returned parameter is never configured.
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New CONTROLPOINTID condition registered on every read.
                /// </summary>
                public WhereParameter CONTROLPOINTID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("CONTROLPOINTID", _COURSE_CONTROLPOINT.Parameters.CONTROLPOINTID);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New COURSEID condition registered on every read.
                /// </summary>
                public WhereParameter COURSEID
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("COURSEID", _COURSE_CONTROLPOINT.Parameters.COURSEID);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ORDERNUMBER condition registered on every read.
                /// </summary>
                public WhereParameter ORDERNUMBER
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("ORDERNUMBER", _COURSE_CONTROLPOINT.Parameters.ORDERNUMBER);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New SPLITLENGTH condition, typed as Double through its parameter.
                /// </summary>
                public WhereParameter SPLITLENGTH
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("SPLITLENGTH", _COURSE_CONTROLPOINT.Parameters.SPLITLENGTH);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ROWVERSION condition, typed as TimeStamp through its parameter.
                /// </summary>
                public WhereParameter ROWVERSION
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("ROWVERSION", _COURSE_CONTROLPOINT.Parameters.ROWVERSION);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ISONLINEPOINT condition registered on every read.
                /// </summary>
                public WhereParameter ISONLINEPOINT
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("ISONLINEPOINT", _COURSE_CONTROLPOINT.Parameters.ISONLINEPOINT);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ONLINEPOINT_NAME condition, typed as VarChar(30) through its parameter.
                /// </summary>
                public WhereParameter ONLINEPOINT_NAME
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("ONLINEPOINT_NAME", _COURSE_CONTROLPOINT.Parameters.ONLINEPOINT_NAME);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ISMEANINGFUL condition registered on every read.
                /// </summary>
                public WhereParameter ISMEANINGFUL
                {
                    get
                    {
                        WhereParameter parameter = new WhereParameter("ISMEANINGFUL", _COURSE_CONTROLPOINT.Parameters.ISMEANINGFUL);
                        this._clause._entity.Query.AddWhereParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// The owning clause, used to reach its entity's Query.
                /// </summary>
                private WhereClause _clause;
            }
            #endregion

        
            /// <summary>
            /// Asks TearOff once and keeps the result, so repeated reads of Where.ID return and
            /// register only one condition; further ID conditions need TearOff.ID.
            /// </summary>
            public WhereParameter ID
            {
                get
                {
                    if(_ID_W == null)
                    {
                        // This is the only place the cached ID condition is created and
                        // registered.
                        _ID_W = TearOff.ID;
                    }

                    return _ID_W;
                }
            }

            /// <summary>
            /// Cached CONTROLPOINTID condition, created on first read.
            /// </summary>
            public WhereParameter CONTROLPOINTID
            {
                get
                {
                    if(_CONTROLPOINTID_W == null)
                    {
                        _CONTROLPOINTID_W = TearOff.CONTROLPOINTID;
                    }

                    return _CONTROLPOINTID_W;
                }
            }

            /// <summary>
            /// Cached COURSEID condition, created on first read.
            /// </summary>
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

            /// <summary>
            /// Cached ORDERNUMBER condition, created on first read.
            /// </summary>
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
            /// Cached SPLITLENGTH condition, created on first read.
            /// </summary>
            public WhereParameter SPLITLENGTH
            {
                get
                {
                    if(_SPLITLENGTH_W == null)
                    {
                        _SPLITLENGTH_W = TearOff.SPLITLENGTH;
                    }

                    return _SPLITLENGTH_W;
                }
            }

            /// <summary>
            /// Cached ROWVERSION condition, created on first read.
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

            /// <summary>
            /// Cached ISONLINEPOINT condition, created on first read.
            /// </summary>
            public WhereParameter ISONLINEPOINT
            {
                get
                {
                    if(_ISONLINEPOINT_W == null)
                    {
                        _ISONLINEPOINT_W = TearOff.ISONLINEPOINT;
                    }

                    return _ISONLINEPOINT_W;
                }
            }

            /// <summary>
            /// Cached ONLINEPOINT_NAME condition, created on first read.
            /// </summary>
            public WhereParameter ONLINEPOINT_NAME
            {
                get
                {
                    if(_ONLINEPOINT_NAME_W == null)
                    {
                        _ONLINEPOINT_NAME_W = TearOff.ONLINEPOINT_NAME;
                    }

                    return _ONLINEPOINT_NAME_W;
                }
            }

            /// <summary>
            /// Cached ISMEANINGFUL condition, created on first read.
            /// </summary>
            public WhereParameter ISMEANINGFUL
            {
                get
                {
                    if(_ISMEANINGFUL_W == null)
                    {
                        _ISMEANINGFUL_W = TearOff.ISMEANINGFUL;
                    }

                    return _ISMEANINGFUL_W;
                }
            }

            /// <summary>
            /// Clears the cached conditions and the query's where parameters together; clearing
            /// only the query would make the next read return a cached object registered before the
            /// flush instead of adding a new one.
            /// </summary>
            public void WhereClauseReset()
            {
                _ID_W = null;
                _CONTROLPOINTID_W = null;
                _COURSEID_W = null;
                _ORDERNUMBER_W = null;
                _SPLITLENGTH_W = null;
                _ROWVERSION_W = null;
                _ISONLINEPOINT_W = null;
                _ONLINEPOINT_NAME_W = null;
                _ISMEANINGFUL_W = null;

                // Runs after the caches are cleared, so the query and the cached properties both
                // end up empty.
                this._entity.Query.FlushWhereParameters();
            }
        
            #region Local Members
            /// <summary>
            /// Typed as the base BusinessEntity; the _COURSE_CONTROLPOINT instance passes itself
            /// here from the Where getter.
            /// </summary>
            private MyGeneration.dOOdads.BusinessEntity _entity;
            private TearOffWhereParameter _tearOff;
            /// <summary>
            /// A null field means the column's condition has not been created since construction or
            /// the last WhereClauseReset.
            /// </summary>
            private WhereParameter _ID_W = null;
            private WhereParameter _CONTROLPOINTID_W = null;
            private WhereParameter _COURSEID_W = null;
            private WhereParameter _ORDERNUMBER_W = null;
            private WhereParameter _SPLITLENGTH_W = null;
            private WhereParameter _ROWVERSION_W = null;
            private WhereParameter _ISONLINEPOINT_W = null;
            private WhereParameter _ONLINEPOINT_NAME_W = null;
            private WhereParameter _ISMEANINGFUL_W = null;
            #endregion
        }
        #endregion
        
        #region AggregateClause
        /// <summary>
        /// Same structure as WhereClause, but builds aggregate parameters and registers them
        /// through AddAggregateParameter.
        /// </summary>
        public class AggregateClause
        {
            public AggregateClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            
            /// <summary>
            /// Lazily created and reused; its properties add a new aggregate each time they are
            /// read.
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
            /// Each property creates an AggregateParameter for its column and adds it to the
            /// entity's query before returning it, so repeated reads add repeated aggregates.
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
                        AggregateParameter parameter = new AggregateParameter("ID", _COURSE_CONTROLPOINT.Parameters.ID);
                        // As with the where tear-offs, reading the property is what adds the
                        // aggregate to the query.
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New CONTROLPOINTID aggregate added on every read.
                /// </summary>
                public AggregateParameter CONTROLPOINTID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("CONTROLPOINTID", _COURSE_CONTROLPOINT.Parameters.CONTROLPOINTID);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New COURSEID aggregate added on every read.
                /// </summary>
                public AggregateParameter COURSEID
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("COURSEID", _COURSE_CONTROLPOINT.Parameters.COURSEID);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ORDERNUMBER aggregate added on every read.
                /// </summary>
                public AggregateParameter ORDERNUMBER
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("ORDERNUMBER", _COURSE_CONTROLPOINT.Parameters.ORDERNUMBER);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New SPLITLENGTH aggregate added on every read.
                /// </summary>
                public AggregateParameter SPLITLENGTH
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("SPLITLENGTH", _COURSE_CONTROLPOINT.Parameters.SPLITLENGTH);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ROWVERSION aggregate added on every read.
                /// </summary>
                public AggregateParameter ROWVERSION
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("ROWVERSION", _COURSE_CONTROLPOINT.Parameters.ROWVERSION);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ISONLINEPOINT aggregate added on every read.
                /// </summary>
                public AggregateParameter ISONLINEPOINT
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("ISONLINEPOINT", _COURSE_CONTROLPOINT.Parameters.ISONLINEPOINT);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ONLINEPOINT_NAME aggregate added on every read.
                /// </summary>
                public AggregateParameter ONLINEPOINT_NAME
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("ONLINEPOINT_NAME", _COURSE_CONTROLPOINT.Parameters.ONLINEPOINT_NAME);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// New ISMEANINGFUL aggregate added on every read.
                /// </summary>
                public AggregateParameter ISMEANINGFUL
                {
                    get
                    {
                        AggregateParameter parameter = new AggregateParameter("ISMEANINGFUL", _COURSE_CONTROLPOINT.Parameters.ISMEANINGFUL);
                        this._clause._entity.Query.AddAggregateParameter(parameter);
                        return parameter;
                    }
                }

                /// <summary>
                /// The owning aggregate clause, used to reach its entity's Query.
                /// </summary>
                private AggregateClause _clause;
            }
            #endregion
            
            /// <summary>
            /// Gets one ID aggregate from TearOff on first read and returns the same object
            /// afterwards; the field keeps the _W suffix used in WhereClause.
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

            /// <summary>
            /// Cached CONTROLPOINTID aggregate.
            /// </summary>
            public AggregateParameter CONTROLPOINTID
            {
                get
                {
                    if(_CONTROLPOINTID_W == null)
                    {
                        _CONTROLPOINTID_W = TearOff.CONTROLPOINTID;
                    }

                    return _CONTROLPOINTID_W;
                }
            }

            /// <summary>
            /// Cached COURSEID aggregate.
            /// </summary>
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

            /// <summary>
            /// Cached ORDERNUMBER aggregate.
            /// </summary>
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

            /// <summary>
            /// Cached SPLITLENGTH aggregate.
            /// </summary>
            public AggregateParameter SPLITLENGTH
            {
                get
                {
                    if(_SPLITLENGTH_W == null)
                    {
                        _SPLITLENGTH_W = TearOff.SPLITLENGTH;
                    }

                    return _SPLITLENGTH_W;
                }
            }

            /// <summary>
            /// Cached ROWVERSION aggregate.
            /// </summary>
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
            /// Cached ISONLINEPOINT aggregate.
            /// </summary>
            public AggregateParameter ISONLINEPOINT
            {
                get
                {
                    if(_ISONLINEPOINT_W == null)
                    {
                        _ISONLINEPOINT_W = TearOff.ISONLINEPOINT;
                    }

                    return _ISONLINEPOINT_W;
                }
            }

            /// <summary>
            /// Cached ONLINEPOINT_NAME aggregate.
            /// </summary>
            public AggregateParameter ONLINEPOINT_NAME
            {
                get
                {
                    if(_ONLINEPOINT_NAME_W == null)
                    {
                        _ONLINEPOINT_NAME_W = TearOff.ONLINEPOINT_NAME;
                    }

                    return _ONLINEPOINT_NAME_W;
                }
            }

            /// <summary>
            /// Cached ISMEANINGFUL aggregate.
            /// </summary>
            public AggregateParameter ISMEANINGFUL
            {
                get
                {
                    if(_ISMEANINGFUL_W == null)
                    {
                        _ISMEANINGFUL_W = TearOff.ISMEANINGFUL;
                    }

                    return _ISMEANINGFUL_W;
                }
            }

            /// <summary>
            /// Clears the cached aggregates and the query's aggregate parameters together, for the
            /// same reason as WhereClauseReset.
            /// </summary>
            public void AggregateClauseReset()
            {
                _ID_W = null;
                _CONTROLPOINTID_W = null;
                _COURSEID_W = null;
                _ORDERNUMBER_W = null;
                _SPLITLENGTH_W = null;
                _ROWVERSION_W = null;
                _ISONLINEPOINT_W = null;
                _ONLINEPOINT_NAME_W = null;
                _ISMEANINGFUL_W = null;

                // Runs after the caches are nulled, so a later read creates and registers a new
                // aggregate.
                this._entity.Query.FlushAggregateParameters();
            }
        
            #region Local Members
            /// <summary>
            /// Entity whose Query receives every aggregate created through this clause.
            /// </summary>
            private MyGeneration.dOOdads.BusinessEntity _entity;
            private TearOffAggregateParameter _tearOff;
            private AggregateParameter _ID_W = null;
            private AggregateParameter _CONTROLPOINTID_W = null;
            private AggregateParameter _COURSEID_W = null;
            private AggregateParameter _ORDERNUMBER_W = null;
            private AggregateParameter _SPLITLENGTH_W = null;
            private AggregateParameter _ROWVERSION_W = null;
            private AggregateParameter _ISONLINEPOINT_W = null;
            private AggregateParameter _ONLINEPOINT_NAME_W = null;
            private AggregateParameter _ISMEANINGFUL_W = null;
            #endregion
        }
        #endregion

        #region InsertCommand
        /// <summary>
        /// Builds the insert command for PI_COURSE_CONTROLPOINT with all nine column parameters,
        /// and makes ID two-way so the procedure's ID value can flow back to the row.
        /// </summary>
        protected override IDbCommand GetInsertCommand()
        {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // Nine positional ? placeholders, one for each parameter CreateParameters adds; the
            // counts must stay equal.
            cmd.CommandText = "EXECUTE PROCEDURE PI_COURSE_CONTROLPOINT (?,?,?,?,?,?,?,?,?)";
            // Adds the parameters in column order, and that order decides which value fills which
            // placeholder.
            CreateParameters(cmd);
            // IdentityColumn Populator
            FbParameter p = (FbParameter)cmd.Parameters[_COURSE_CONTROLPOINT.Parameters.ID.ParameterName];
            // InputOutput lets ID both be sent and receive the value returned by the procedure,
            // written back through its SourceColumn "ID".
            p.Direction = ParameterDirection.InputOutput;

            return cmd;
        }
        #endregion
    
        #region UpdateCommand
        /// <summary>
        /// Builds the update command for PU_COURSE_CONTROLPOINT with the same nine parameters as
        /// insert, all input-only.
        /// </summary>
        protected override IDbCommand GetUpdateCommand()
        {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PU_COURSE_CONTROLPOINT (?,?,?,?,?,?,?,?,?)";
            // Every column is sent, including ID and ROWVERSION, so the procedure receives the
            // full current row.
            CreateParameters(cmd);
            return cmd;
        }
        #endregion

        #region DeleteCommand
        /// <summary>
        /// Builds the delete command for PD_COURSE_CONTROLPOINT, which takes ID as its single
        /// argument.
        /// </summary>
        protected override IDbCommand GetDeleteCommand()
        {
            FbCommand cmd = new FbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "EXECUTE PROCEDURE PD_COURSE_CONTROLPOINT (?)";
            FbParameter p;
            // The one @ID parameter matches the single ? placeholder in the command text.
            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ID);
            p.SourceColumn = "ID";
            // Binds the parameter to the ID value of the Current row version.
            p.SourceVersion = DataRowVersion.Current;
			return cmd;
        }
        #endregion

        #region Create/Load Parameters
        /// <summary>
        /// Adds one parameter per column to the command, binding each to its source column; shared
        /// by the insert and update commands so both send the same nine values in the same order.
        /// </summary>
        private IDbCommand CreateParameters(FbCommand cmd)
        {
            FbParameter p;
            // ID comes first; the order here must match the procedures' parameter order because
            // the placeholders are positional, not named.
            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ID);
            p.SourceColumn = "ID";
            // Current means each parameter takes the row's edited value, not the value it had when
            // loaded.
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.CONTROLPOINTID);
            p.SourceColumn = "CONTROLPOINTID";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.COURSEID);
            p.SourceColumn = "COURSEID";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ORDERNUMBER);
            p.SourceColumn = "ORDERNUMBER";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.SPLITLENGTH);
            p.SourceColumn = "SPLITLENGTH";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ROWVERSION);
            p.SourceColumn = "ROWVERSION";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ISONLINEPOINT);
            p.SourceColumn = "ISONLINEPOINT";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ONLINEPOINT_NAME);
            p.SourceColumn = "ONLINEPOINT_NAME";
            p.SourceVersion = DataRowVersion.Current;

            p = cmd.Parameters.Add(_COURSE_CONTROLPOINT.Parameters.ISMEANINGFUL);
            p.SourceColumn = "ISMEANINGFUL";
            p.SourceVersion = DataRowVersion.Current;

            // Returns the command it was given; both callers ignore the return value and keep
            // using their own reference.
            return cmd;
        }
    	#endregion

    }
}

// Stand-in for MyGeneration.dOOdads: entity over a DataTable with a current row; columns read and
// written by name, loads through FirebirdClient, Save writes inserted/changed/deleted rows with the
// entity's insert/update/delete commands.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using FirebirdSql.Data.FirebirdClient;

namespace MyGeneration.dOOdads
{
    public abstract class BusinessEntity
    {
        protected DataTable _dataTable;
        protected DataRow _dataRow;
        private int _index = -1;
        private DynamicQuery _query;

        public string ConnectionString { get; set; }
        public string QuerySource { get; set; }
        public string MappingName { get; set; }

        public DynamicQuery Query
        {
            get
            {
                if (_query == null)
                    _query = new DynamicQuery(this);
                return _query;
            }
        }

        public DataTable DataTable
        {
            get { return _dataTable; }
        }

        public int RowCount
        {
            get { return _dataTable == null ? 0 : _dataTable.DefaultView.Count; }
        }

        public bool EOF
        {
            get { return _dataRow == null; }
        }

        public virtual void FlushData()
        {
            _dataTable = null;
            _dataRow = null;
            _index = -1;
            _query = null;
        }

        public virtual void AddNew()
        {
            if (_dataTable == null)
                _dataTable = new DataTable(MappingName);
            DataRow row = _dataTable.NewRow();
            _dataTable.Rows.Add(row);
            _index = _dataTable.DefaultView.Count - 1;
            _dataRow = row;
        }

        public bool MoveNext()
        {
            if (_dataTable == null || _index + 1 >= _dataTable.DefaultView.Count)
                return false;
            _index++;
            _dataRow = _dataTable.DefaultView[_index].Row;
            return true;
        }

        public void Rewind()
        {
            _index = -1;
            _dataRow = null;
            MoveNext();
        }

        public virtual void MarkAsDeleted()
        {
            if (_dataRow != null)
                _dataRow.Delete();
        }

        public virtual void DeleteAll()
        {
            if (_dataTable == null)
                return;
            foreach (DataRow row in _dataTable.Select())
                row.Delete();
        }

        public bool IsColumnNull(string columnName)
        {
            return _dataRow == null || !_dataRow.Table.Columns.Contains(columnName) || _dataRow.IsNull(columnName);
        }

        public void SetColumnNull(string columnName)
        {
            EnsureColumn(columnName, typeof(object));
            _dataRow[columnName] = DBNull.Value;
        }

        #region Loading

        /// <summary>Runs a stored procedure (selectable) with the given FbParameter-keyed values.</summary>
        protected bool LoadFromSql(string sp, ListDictionary parameters)
        {
            FbCommand cmd = new FbCommand();
            string names = "";
            if (parameters != null)
            {
                foreach (DictionaryEntry entry in parameters)
                {
                    FbParameter p = (FbParameter)entry.Key;
                    p.Value = entry.Value ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                    names += (names.Length > 0 ? ", " : "") + p.ParameterName;
                }
            }
            cmd.CommandText = "SELECT * FROM " + sp + (names.Length > 0 ? "(" + names + ")" : "");
            return LoadFromCommand(cmd);
        }

        /// <summary>Runs SQL text; {0}, {1}... are bound as FbParameters from args.</summary>
        protected bool LoadFromRawSql(string rawSql, params object[] parameters)
        {
            FbCommand cmd = new FbCommand();
            string sql = rawSql;
            if (parameters != null && parameters.Length > 0)
            {
                sql = Regex.Replace(rawSql, @"\{(\d+)\}", m => "@P" + m.Groups[1].Value);
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (sql.Contains("@P" + i))
                        cmd.Parameters.Add(new FbParameter("@P" + i, parameters[i] ?? DBNull.Value));
                }
            }
            cmd.CommandText = sql;
            return LoadFromCommand(cmd);
        }

        internal bool LoadFromCommand(FbCommand cmd)
        {
            DataTable table = new DataTable(MappingName);
            TransactionMgr mgr = TransactionMgr.ThreadTransactionMgr();
            if (mgr.InTransaction)
            {
                cmd.Transaction = mgr.Enlist(ConnectionString);
                cmd.Connection = cmd.Transaction.Connection;
                using (FbDataAdapter adapter = new FbDataAdapter(cmd))
                    adapter.Fill(table);
            }
            else
            {
                using (FbConnection connection = new FbConnection(ConnectionString))
                {
                    connection.Open();
                    cmd.Connection = connection;
                    using (FbDataAdapter adapter = new FbDataAdapter(cmd))
                        adapter.Fill(table);
                }
            }
            _dataTable = table;
            _index = -1;
            _dataRow = null;
            MoveNext();
            return table.Rows.Count > 0;
        }

        #endregion

        #region Saving

        protected virtual IDbCommand GetInsertCommand() { return null; }
        protected virtual IDbCommand GetUpdateCommand() { return null; }
        protected virtual IDbCommand GetDeleteCommand() { return null; }

        public virtual void Save()
        {
            if (_dataTable == null)
                return;
            DataTable changes = _dataTable.GetChanges();
            if (changes == null)
                return;

            TransactionMgr mgr = TransactionMgr.ThreadTransactionMgr();
            if (mgr.InTransaction)
            {
                WriteRows(mgr.Enlist(ConnectionString));
            }
            else
            {
                using (FbConnection connection = new FbConnection(ConnectionString))
                {
                    connection.Open();
                    FbTransaction tx = connection.BeginTransaction();
                    try
                    {
                        WriteRows(tx);
                        tx.Commit();
                    }
                    catch
                    {
                        try { tx.Rollback(); } catch { }
                        throw;
                    }
                }
            }
            _dataTable.AcceptChanges();
            if (_index >= RowCount)
                _index = RowCount - 1;
            _dataRow = _index >= 0 ? _dataTable.DefaultView[_index].Row : null;
        }

        private void WriteRows(FbTransaction tx)
        {
            foreach (DataRow row in _dataTable.Select(null, null, DataViewRowState.Deleted))
                Execute((FbCommand)GetDeleteCommand(), row, DataRowVersion.Original, tx);
            foreach (DataRow row in _dataTable.Select(null, null, DataViewRowState.ModifiedCurrent))
                Execute((FbCommand)GetUpdateCommand(), row, DataRowVersion.Current, tx);
            foreach (DataRow row in _dataTable.Select(null, null, DataViewRowState.Added))
                Execute((FbCommand)GetInsertCommand(), row, DataRowVersion.Current, tx);
        }

        private void Execute(FbCommand cmd, DataRow row, DataRowVersion version, FbTransaction tx)
        {
            // The entities give "EXECUTE PROCEDURE X (?,...)" as the full text, with the parameters
            // bound by position from their source columns.
            cmd.CommandType = CommandType.Text;
            cmd.Connection = tx.Connection;
            cmd.Transaction = tx;
            foreach (FbParameter p in cmd.Parameters)
            {
                object value = DBNull.Value;
                if (!string.IsNullOrEmpty(p.SourceColumn) && row.Table.Columns.Contains(p.SourceColumn))
                    value = row[p.SourceColumn, version];
                p.Value = value;
            }
            using (FbDataReader reader = cmd.ExecuteReader())
            {
                // An insert procedure hands back the generated key as its output row.
                if (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string column = reader.GetName(i);
                        if (version == DataRowVersion.Current && row.RowState != DataRowState.Deleted)
                        {
                            EnsureColumn(column, reader.GetFieldType(i));
                            row[column] = reader.GetValue(i);
                        }
                    }
                }
            }
        }

        #endregion

        #region Column access

        private void EnsureColumn(string columnName, Type type)
        {
            if (_dataTable == null)
                AddNew();
            if (!_dataTable.Columns.Contains(columnName))
                _dataTable.Columns.Add(columnName, type == typeof(object) || type == null ? typeof(object) : type);
        }

        protected object GetColumn(string columnName)
        {
            if (IsColumnNull(columnName))
                return null;
            return _dataRow[columnName];
        }

        protected void SetColumn(string columnName, object value)
        {
            EnsureColumn(columnName, value == null ? typeof(object) : value.GetType());
            _dataRow[columnName] = value ?? (object)DBNull.Value;
        }

        private T Get<T>(string columnName)
        {
            object o = GetColumn(columnName);
            if (o == null)
                return default(T);
            if (o is T)
                return (T)o;
            return (T)Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture);
        }

        protected int Getint(string c) { return Get<int>(c); }
        protected void Setint(string c, int v) { SetColumn(c, v); }
        protected string GetintAsString(string c) { return Getint(c).ToString(); }
        protected int SetintAsString(string c, string v) { return int.Parse(v); }

        protected int GetInt(string c) { return Get<int>(c); }
        protected void SetInt(string c, int v) { SetColumn(c, v); }
        protected string GetIntAsString(string c) { return GetInt(c).ToString(); }
        protected int SetIntAsString(string c, string v) { return int.Parse(v); }

        protected int GetInt32(string c) { return Get<int>(c); }
        protected void SetInt32(string c, int v) { SetColumn(c, v); }
        protected string GetInt32AsString(string c) { return GetInt32(c).ToString(); }
        protected int SetInt32AsString(string c, string v) { return int.Parse(v); }

        protected double GetDouble(string c) { return Get<double>(c); }
        protected void SetDouble(string c, double v) { SetColumn(c, v); }
        protected string GetDoubleAsString(string c) { return GetDouble(c).ToString(); }
        protected double SetDoubleAsString(string c, string v) { return double.Parse(v); }

        protected string Getstring(string c) { return Convert.ToString(GetColumn(c)); }
        protected void Setstring(string c, string v) { SetColumn(c, v); }
        protected string GetstringAsString(string c) { return Getstring(c); }
        protected string SetstringAsString(string c, string v) { return v; }

        protected string GetString(string c) { return Getstring(c); }
        protected void SetString(string c, string v) { SetColumn(c, v); }
        protected string GetStringAsString(string c) { return Getstring(c); }
        protected string SetStringAsString(string c, string v) { return v; }

        protected double Getdouble(string c) { return Get<double>(c); }
        protected void Setdouble(string c, double v) { SetColumn(c, v); }
        protected string GetdoubleAsString(string c) { return Getdouble(c).ToString(); }
        protected double SetdoubleAsString(string c, string v) { return double.Parse(v); }

        protected DateTime GetDateTime(string c) { return Get<DateTime>(c); }
        protected void SetDateTime(string c, DateTime v) { SetColumn(c, v); }
        protected string GetDateTimeAsString(string c) { return GetDateTime(c).ToString(); }
        protected DateTime SetDateTimeAsString(string c, string v) { return DateTime.Parse(v); }

        protected TimeSpan GetTimeSpan(string c)
        {
            object o = GetColumn(c);
            if (o == null)
                return TimeSpan.Zero;
            if (o is DateTime)
                return ((DateTime)o).TimeOfDay;
            return (TimeSpan)o;
        }
        protected void SetTimeSpan(string c, TimeSpan v) { SetColumn(c, v); }
        protected string GetTimeSpanAsString(string c) { return GetTimeSpan(c).ToString(); }
        protected TimeSpan SetTimeSpanAsString(string c, string v) { return TimeSpan.Parse(v); }

        #endregion
    }

    public abstract class FirebirdSqlEntity : BusinessEntity
    {
        /// <summary>SQL dialect of the generated statements (the entities set 3).</summary>
        public int Dialect { get; set; }
    }
}

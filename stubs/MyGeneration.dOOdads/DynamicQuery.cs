// Stand-in for MyGeneration.dOOdads: builds a SELECT over the entity's QuerySource from the
// registered Where/Aggregate parameters (values bound as FbParameters) and loads the result.
using System;
using System.Collections.Generic;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace MyGeneration.dOOdads
{
    public class DynamicQuery
    {
        private readonly BusinessEntity _entity;
        private readonly List<WhereParameter> _where = new List<WhereParameter>();
        private readonly List<AggregateParameter> _aggregates = new List<AggregateParameter>();
        private readonly List<string> _orderBy = new List<string>();

        public DynamicQuery(BusinessEntity entity)
        {
            _entity = entity;
        }

        public void AddWhereParameter(WhereParameter wItem) { _where.Add(wItem); }
        public void AddAggregateParameter(AggregateParameter aItem) { _aggregates.Add(aItem); }
        public void FlushWhereParameters() { _where.Clear(); _orderBy.Clear(); }
        public void FlushAggregateParameters() { _aggregates.Clear(); }

        public void AddOrderBy(string column, WhereParameter.Dir direction)
        {
            _orderBy.Add(column + (direction == WhereParameter.Dir.DESC ? " DESC" : " ASC"));
        }

        public bool Load()
        {
            FbCommand cmd = new FbCommand();
            StringBuilder sql = new StringBuilder("SELECT ");
            List<string> selects = new List<string>();
            foreach (AggregateParameter a in _aggregates)
            {
                if (!a.IsDirty)
                    continue;
                string fn = a.Function == AggregateParameter.Func.StdDev ? "STDDEV" : a.Function.ToString().ToUpperInvariant();
                selects.Add(string.Format("{0}({1}{2}) AS {3}", fn, a.Distinct ? "DISTINCT " : "", a.Column, a.Alias ?? a.Column));
            }
            sql.Append(selects.Count > 0 ? string.Join(", ", selects) : "*");
            sql.Append(" FROM ").Append(_entity.QuerySource);

            int n = 0;
            List<string> conditions = new List<string>();
            foreach (WhereParameter w in _where)
            {
                bool valueless = w.Operator == WhereParameter.Operand.IsNull || w.Operator == WhereParameter.Operand.IsNotNull;
                if (!w.IsDirty && !valueless)
                    continue;
                switch (w.Operator)
                {
                    case WhereParameter.Operand.IsNull: conditions.Add(w.Column + " IS NULL"); break;
                    case WhereParameter.Operand.IsNotNull: conditions.Add(w.Column + " IS NOT NULL"); break;
                    case WhereParameter.Operand.In:
                    case WhereParameter.Operand.NotIn:
                        {
                            List<string> names = new List<string>();
                            foreach (string part in Convert.ToString(w.Value).Split(','))
                            {
                                string name = "@W" + (n++);
                                names.Add(name);
                                cmd.Parameters.Add(MakeParam(name, w.Param, part.Trim()));
                            }
                            conditions.Add(w.Column + (w.Operator == WhereParameter.Operand.NotIn ? " NOT IN (" : " IN (") + string.Join(",", names) + ")");
                            break;
                        }
                    default:
                        {
                            string name = "@W" + (n++);
                            cmd.Parameters.Add(MakeParam(name, w.Param, w.Value));
                            conditions.Add(w.Column + " " + OperatorText(w.Operator) + " " + name);
                            break;
                        }
                }
            }
            if (conditions.Count > 0)
                sql.Append(" WHERE ").Append(string.Join(" AND ", conditions));
            if (_orderBy.Count > 0)
                sql.Append(" ORDER BY ").Append(string.Join(", ", _orderBy));

            cmd.CommandText = sql.ToString();
            return _entity.LoadFromCommand(cmd);
        }

        private static FbParameter MakeParam(string name, FbParameter template, object value)
        {
            FbParameter p = new FbParameter(name, template.FbDbType);
            if (template.Size > 0)
                p.Size = template.Size;
            p.Value = value ?? DBNull.Value;
            return p;
        }

        private static string OperatorText(WhereParameter.Operand op)
        {
            switch (op)
            {
                case WhereParameter.Operand.NotEqual: return "<>";
                case WhereParameter.Operand.GreaterThan: return ">";
                case WhereParameter.Operand.GreaterThanOrEqual: return ">=";
                case WhereParameter.Operand.LessThan: return "<";
                case WhereParameter.Operand.LessThanOrEqual: return "<=";
                case WhereParameter.Operand.Like: return "LIKE";
                case WhereParameter.Operand.NotLike: return "NOT LIKE";
                default: return "=";
            }
        }
    }
}

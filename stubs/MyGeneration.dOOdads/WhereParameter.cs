// Stand-in for MyGeneration.dOOdads: one filter of a dynamic query (column, operator, value as FbParameter).
using FirebirdSql.Data.FirebirdClient;

namespace MyGeneration.dOOdads
{
    public class WhereParameter
    {
        /// <summary>
        /// There is no Between operand in this stub, unlike dOOdads, whose WhereParameter has
        /// Between with BetweenBeginValue and BetweenEndValue.
        /// </summary>
        public enum Operand { Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual, Like, NotLike, IsNull, IsNotNull, In, NotIn }
        public enum Dir { ASC, DESC }

        private object _value;

        public WhereParameter(string column, FbParameter param)
        {
            Column = column;
            Param = param;
            Operator = Operand.Equal;
        }

        public string Column { get; private set; }
        public FbParameter Param { get; private set; }
        public Operand Operator { get; set; }
        public bool IsDirty { get; private set; }

        public object Value
        {
            get { return _value; }
            set { _value = value; IsDirty = true; }
        }
    }

    public class AggregateParameter
    {
        public enum Func { Avg, Count, Max, Min, StdDev, Var, Sum }

        public AggregateParameter(string column, FbParameter param)
        {
            Column = column;
            Param = param;
            Function = Func.Count;
        }

        public string Column { get; private set; }
        public FbParameter Param { get; private set; }
        public Func Function { get; set; }
        public string Alias { get; set; }
        public bool Distinct { get; set; }
        public bool IsDirty { get; set; }
    }
}

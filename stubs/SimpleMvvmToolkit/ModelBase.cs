// Stand-in for SimpleMvvmToolkit: model base that raises PropertyChanged for a property named by a lambda.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SimpleMvvmToolkit
{
    public abstract class ModelBase<TModel> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name of the member the expression selects, e.g. m => m.Position.
        /// </summary>
        protected virtual void NotifyPropertyChanged<TResult>(Expression<Func<TModel, TResult>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(GetPropertyName(property)));
            }
        }

        internal static string GetPropertyName<TResult>(Expression<Func<TModel, TResult>> property)
        {
            Expression body = property.Body;
            // Value-type properties come wrapped in a Convert node.
            var unary = body as UnaryExpression;
            if (unary != null)
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("Expression must select a property", "property");
            }
            return member.Member.Name;
        }
    }
}

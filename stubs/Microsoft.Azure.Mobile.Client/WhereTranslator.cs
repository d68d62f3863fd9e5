// Part of the Azure Mobile Apps client stand-in: turns a query's Where predicate into an SQL condition
// on the store's columns, as the real client turns it into a filter. Parts that do not depend on the
// row (captured variables, interpolated strings) are evaluated and passed as parameters; a comparison
// with a null value becomes IS NULL / IS NOT NULL.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    internal class WhereTranslator
    {
        private readonly MobileServiceSQLiteStore.TableDefinition table;
        private readonly ParameterExpression row;
        private readonly List<object> args;

        public WhereTranslator(MobileServiceSQLiteStore.TableDefinition table, ParameterExpression row, List<object> args)
        {
            this.table = table;
            this.row = row;
            this.args = args;
        }

        /// <summary>The SQL condition for a boolean expression.</summary>
        public string Condition(Expression expression)
        {
            expression = StripConvert(expression);
            switch (expression.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.And:
                    return Binary((BinaryExpression)expression, "AND");
                case ExpressionType.OrElse:
                case ExpressionType.Or:
                    return Binary((BinaryExpression)expression, "OR");
                case ExpressionType.Not:
                    return "NOT (" + Condition(((UnaryExpression)expression).Operand) + ")";
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                    return Comparison((BinaryExpression)expression);
            }
            if (!DependsOnRow(expression))
            {
                return Equals(Evaluate(expression), true) ? "1" : "0";
            }
            // a bool member of the row on its own
            return Value(expression) + " <> 0";
        }

        private string Binary(BinaryExpression expression, string op)
        {
            return "(" + Condition(expression.Left) + ") " + op + " (" + Condition(expression.Right) + ")";
        }

        private string Comparison(BinaryExpression expression)
        {
            var left = StripConvert(expression.Left);
            var right = StripConvert(expression.Right);
            bool leftNull = !DependsOnRow(left) && Evaluate(left) == null;
            bool rightNull = !DependsOnRow(right) && Evaluate(right) == null;
            if (leftNull || rightNull)
            {
                var other = leftNull ? right : left;
                if (expression.NodeType == ExpressionType.Equal)
                {
                    return leftNull && rightNull ? "1" : Value(other) + " IS NULL";
                }
                if (expression.NodeType == ExpressionType.NotEqual)
                {
                    return leftNull && rightNull ? "0" : Value(other) + " IS NOT NULL";
                }
            }
            string op;
            switch (expression.NodeType)
            {
                case ExpressionType.Equal: op = "="; break;
                case ExpressionType.NotEqual: op = "<>"; break;
                case ExpressionType.LessThan: op = "<"; break;
                case ExpressionType.LessThanOrEqual: op = "<="; break;
                case ExpressionType.GreaterThan: op = ">"; break;
                default: op = ">="; break;
            }
            return Value(left) + " " + op + " " + Value(right);
        }

        /// <summary>A column of the row, or a parameter holding a value evaluated now.</summary>
        private string Value(Expression expression)
        {
            expression = StripConvert(expression);
            if (!DependsOnRow(expression))
            {
                args.Add(ToSqlValue(Evaluate(expression)));
                return "?";
            }
            var member = expression as MemberExpression;
            if (member != null && StripConvert(member.Expression) == row)
            {
                var column = table.ColumnOf(member.Member);
                if (column == null)
                {
                    throw new NotSupportedException($"'{member.Member.Name}' is not a stored member of {table.Name}.");
                }
                return MobileServiceSQLiteStore.Quote(column.Name);
            }
            // Any other expression that reads the row, such as a string method like StartsWith or
            // Contains or arithmetic on a column, throws NotSupportedException here, whereas the
            // library's client turns such string methods and arithmetic into filter functions and
            // operators.
            throw new NotSupportedException($"The expression '{expression}' is not supported in a query.");
        }

        private static object ToSqlValue(object value)
        {
            if (value is DateTime date)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(date).Trim('"');
            }
            if (value is Enum)
            {
                return Convert.ToInt64(value);
            }
            if (value is Guid || value is char)
            {
                return value.ToString();
            }
            return value;
        }

        private static Expression StripConvert(Expression expression)
        {
            while (expression != null && (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked))
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            return expression;
        }

        private bool DependsOnRow(Expression expression)
        {
            var finder = new RowFinder(row);
            finder.Visit(expression);
            return finder.Found;
        }

        private static object Evaluate(Expression expression)
        {
            if (expression is ConstantExpression constant)
            {
                return constant.Value;
            }
            return Expression.Lambda(expression).Compile().DynamicInvoke();
        }

        private class RowFinder : ExpressionVisitor
        {
            private readonly ParameterExpression row;

            public RowFinder(ParameterExpression row)
            {
                this.row = row;
            }

            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (node == row)
                {
                    Found = true;
                }
                return node;
            }
        }
    }
}

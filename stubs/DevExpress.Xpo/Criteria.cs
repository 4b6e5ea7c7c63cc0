// Stand-in for DevExpress.Data.Filtering (XPO criteria): a property compared with a value, and the
// And of several criteria, turned by the XPO stand-in into parameterised SQLite WHERE clauses.
// Reads no environment variables.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Base of all criteria. A null criteria means "every object".
    /// </summary>
    public abstract class CriteriaOperator
    {
        /// <summary>
        /// All the given criteria together. Null operands are skipped; with none left the result
        /// is null (every object), with one it is that operand.
        /// </summary>
        public static CriteriaOperator And(params CriteriaOperator[] operands)
        {
            var list = (operands ?? new CriteriaOperator[0]).Where(o => !(o is null)).ToList();
            if (list.Count == 0)
            {
                return null;
            }
            if (list.Count == 1)
            {
                return list[0];
            }
            return new GroupOperator(list.ToArray());
        }

        public static CriteriaOperator operator &(CriteriaOperator left, CriteriaOperator right)
        {
            return And(left, right);
        }

        /// <summary>
        /// The SQL condition over the table of <paramref name="info"/>; values are appended to
        /// <paramref name="parameters"/> and named @p0, @p1... by their position there.
        /// </summary>
        internal abstract string ToSql(ClassInfo info, List<object> parameters);
    }

    /// <summary>
    /// A persistent property by name; compared with a value by == and !=.
    /// </summary>
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName)
        {
            this.PropertyName = propertyName;
        }

        public string PropertyName { get; }

        /// <summary>
        /// Equality with a simple value (string, number, bool, enum, DateTime, Size) or a
        /// persistent object, which compares by its Oid; null compares with NULL.
        /// </summary>
        public static BinaryOperator operator ==(OperandProperty left, object right)
        {
            return new BinaryOperator(left, right, BinaryOperatorType.Equal);
        }

        public static BinaryOperator operator !=(OperandProperty left, object right)
        {
            return new BinaryOperator(left, right, BinaryOperatorType.NotEqual);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "[" + this.PropertyName + "]";
        }

        internal override string ToSql(ClassInfo info, List<object> parameters)
        {
            throw new NotSupportedException("A property alone is not a criteria; compare it with a value.");
        }
    }

    public enum BinaryOperatorType
    {
        Equal,
        NotEqual
    }

    /// <summary>
    /// A property compared with a value.
    /// </summary>
    public sealed class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(OperandProperty leftOperand, object rightValue, BinaryOperatorType operatorType)
        {
            this.LeftOperand = leftOperand ?? throw new ArgumentNullException(nameof(leftOperand));
            this.RightValue = rightValue;
            this.OperatorType = operatorType;
        }

        public BinaryOperator(string propertyName, object rightValue)
            : this(new OperandProperty(propertyName), rightValue, BinaryOperatorType.Equal)
        {
        }

        public OperandProperty LeftOperand { get; }

        public object RightValue { get; }

        public BinaryOperatorType OperatorType { get; }

        public override string ToString()
        {
            return this.LeftOperand + (this.OperatorType == BinaryOperatorType.Equal ? " = " : " <> ") + (this.RightValue ?? "null");
        }

        internal override string ToSql(ClassInfo info, List<object> parameters)
        {
            var column = info.QuotedColumn(this.LeftOperand.PropertyName);
            var equal = this.OperatorType == BinaryOperatorType.Equal;
            if (this.RightValue == null)
            {
                return column + (equal ? " IS NULL" : " IS NOT NULL");
            }
            parameters.Add(ClassInfo.ToDb(this.RightValue));
            return column + (equal ? " = " : " <> ") + "@p" + (parameters.Count - 1);
        }
    }

    /// <summary>
    /// The And of several criteria.
    /// </summary>
    public sealed class GroupOperator : CriteriaOperator
    {
        public GroupOperator(params CriteriaOperator[] operands)
        {
            this.Operands = (operands ?? new CriteriaOperator[0]).Where(o => !(o is null)).ToList();
        }

        public IList<CriteriaOperator> Operands { get; }

        public override string ToString()
        {
            return string.Join(" And ", this.Operands.Select(o => "(" + o + ")"));
        }

        internal override string ToSql(ClassInfo info, List<object> parameters)
        {
            if (this.Operands.Count == 0)
            {
                return "1 = 1";
            }
            return string.Join(" AND ", this.Operands.Select(o => "(" + o.ToSql(info, parameters) + ")"));
        }
    }
}

// Stand-in for DevExpress XPO's criteria language (DevExpress.Data.Filtering in
// DevExpress.Data.dll/DevExpress.Xpo.dll): the criteria objects the code builds, evaluated by the
// stand-in's object store on each candidate object. A member path is a property or field name,
// a [PersistentAlias] property (read through its target) or a dotted path into a struct or
// referenced object ("Key.AssetId"). Persistent objects compare by key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
	/// <summary>Base of all criteria; a null criteria matches every object.</summary>
	public abstract class CriteriaOperator
	{
		/// <summary>
		/// All operands must hold. Null operands are left out; no operand left gives null, one
		/// operand gives that operand.
		/// </summary>
		public static CriteriaOperator And(params CriteriaOperator[] operands)
		{
			return GroupOperator.Combine(GroupOperatorType.And, operands);
		}

		/// <summary>Any operand must hold; null operands are left out as in And.</summary>
		public static CriteriaOperator Or(params CriteriaOperator[] operands)
		{
			return GroupOperator.Combine(GroupOperatorType.Or, operands);
		}

		/// <summary>Evaluates the criteria; getValue reads a member path of the candidate.</summary>
		internal abstract bool Fit(Func<string, object> getValue);

		/// <summary>The member paths the criteria reads.</summary>
		internal abstract void CollectPaths(ICollection<string> paths);
	}

	public enum BinaryOperatorType
	{
		Equal,
		GreaterOrEqual,
		LessOrEqual
	}

	/// <summary>Compares a member path with a value.</summary>
	public class BinaryOperator : CriteriaOperator
	{
		private readonly string PropertyName_;
		private readonly object Value_;
		private readonly BinaryOperatorType OperatorType_;

		public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }

		public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
		{
			PropertyName_ = propertyName;
			Value_ = value;
			OperatorType_ = type;
		}

		internal override bool Fit(Func<string, object> getValue)
		{
			object left = getValue(PropertyName_);
			if (OperatorType_ == BinaryOperatorType.Equal) return XpoClassInfo.ValuesEqual(left, Value_);
			int? c = XpoClassInfo.CompareValues(left, Value_);
			if (c == null) return false;
			return OperatorType_ == BinaryOperatorType.GreaterOrEqual ? c.Value >= 0 : c.Value <= 0;
		}

		internal override void CollectPaths(ICollection<string> paths) { paths.Add(PropertyName_); }

		public override string ToString()
		{
			string op = OperatorType_ == BinaryOperatorType.Equal ? "=" : OperatorType_ == BinaryOperatorType.GreaterOrEqual ? ">=" : "<=";
			return "[" + PropertyName_ + "] " + op + " " + Format(Value_);
		}

		internal static string Format(object value)
		{
			if (value == null) return "null";
			if (value is string) return "'" + value + "'";
			if (value is DateTime) return "#" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
			return value.ToString();
		}
	}

	/// <summary>The member path equals one of the values.</summary>
	public class InOperator : CriteriaOperator
	{
		private readonly string PropertyName_;
		private readonly ArrayList Values_;

		public InOperator(string propertyName, ICollection values)
		{
			PropertyName_ = propertyName;
			Values_ = new ArrayList(values);
		}

		internal override bool Fit(Func<string, object> getValue)
		{
			object left = getValue(PropertyName_);
			foreach (object v in Values_)
				if (XpoClassInfo.ValuesEqual(left, v)) return true;
			return false;
		}

		internal override void CollectPaths(ICollection<string> paths) { paths.Add(PropertyName_); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[" + PropertyName_ + "] In (");
			for (int i = 0; i < Values_.Count; i++)
				sb.Append(i > 0 ? ", " : "").Append(BinaryOperator.Format(Values_[i]));
			return sb.Append(")").ToString();
		}
	}

	/// <summary>The member path lies between two values, both ends included.</summary>
	public class BetweenOperator : CriteriaOperator
	{
		private readonly string PropertyName_;
		private readonly object Begin_;
		private readonly object End_;

		public BetweenOperator(string propertyName, object beginValue, object endValue)
		{
			PropertyName_ = propertyName;
			Begin_ = beginValue;
			End_ = endValue;
		}

		internal override bool Fit(Func<string, object> getValue)
		{
			object v = getValue(PropertyName_);
			int? lo = XpoClassInfo.CompareValues(v, Begin_), hi = XpoClassInfo.CompareValues(v, End_);
			return lo != null && hi != null && lo.Value >= 0 && hi.Value <= 0;
		}

		internal override void CollectPaths(ICollection<string> paths) { paths.Add(PropertyName_); }

		public override string ToString()
		{
			return "[" + PropertyName_ + "] Between(" + BinaryOperator.Format(Begin_) + ", " + BinaryOperator.Format(End_) + ")";
		}
	}

	public enum GroupOperatorType
	{
		And,
		Or
	}

	/// <summary>And/Or of several criteria; null operands are ignored.</summary>
	public class GroupOperator : CriteriaOperator
	{
		private readonly GroupOperatorType OperatorType_;
		private readonly List<CriteriaOperator> Operands_ = new List<CriteriaOperator>();

		public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
		{
			OperatorType_ = type;
			if (operands != null)
				foreach (CriteriaOperator op in operands)
					if (!ReferenceEquals(op, null)) Operands_.Add(op);
		}

		internal static CriteriaOperator Combine(GroupOperatorType type, CriteriaOperator[] operands)
		{
			GroupOperator g = new GroupOperator(type, operands);
			if (g.Operands_.Count == 0) return null;
			if (g.Operands_.Count == 1) return g.Operands_[0];
			return g;
		}

		internal override bool Fit(Func<string, object> getValue)
		{
			if (OperatorType_ == GroupOperatorType.And)
			{
				foreach (CriteriaOperator op in Operands_)
					if (!op.Fit(getValue)) return false;
				return true;
			}
			foreach (CriteriaOperator op in Operands_)
				if (op.Fit(getValue)) return true;
			return Operands_.Count == 0;
		}

		internal override void CollectPaths(ICollection<string> paths)
		{
			foreach (CriteriaOperator op in Operands_) op.CollectPaths(paths);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Operands_.Count; i++)
				sb.Append(i > 0 ? (OperatorType_ == GroupOperatorType.And ? " And " : " Or ") : "").Append("(").Append(Operands_[i]).Append(")");
			return sb.ToString();
		}
	}
}

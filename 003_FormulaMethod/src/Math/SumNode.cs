/*
 * Formula function that adds all numeric arguments and returns the total as a NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class SumNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "sum" };
		public override string[] Signature
		{
			get { return SumNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(NumberNode[]) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(NumberNode); }
		}

		public override string Note
		{
			get
			{
				return "引数をすべて足し合わせた数を返します\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 0;
			// Each argument is evaluated once and null values are skipped, so no arguments give 0;
			// a sum beyond decimal range throws OverflowException.
			foreach (INode arg in this.FormatArgs)
			{
				decimal? v = ((IValueNode)arg.eval()).getDecimal();
				if (v != null) result += v.Value;
			}
			var node = new NumberNode();
			node.Value = result;

			return node;
		}

	}
}

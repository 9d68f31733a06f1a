/*
 * Formula function that returns the largest numeric argument as a NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class MaxNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "max" };
		public override string[] Signature
		{
			get { return MaxNode.signature; }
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
				return "引数の最大値を返します。\r\n";
			}
		}

		protected override INode execute()
		{
			decimal? result = null;
			foreach (INode arg in this.FormatArgs)
			{
				decimal? v = ((IValueNode)arg.eval()).getDecimal();
				// Each argument is evaluated once and values that are null are skipped; if all are
				// null or there are no arguments, the node's Value stays null.
				if (v != null && (result == null || result < v))
				{
					result = v.Value;
				}
			}
			var node = new NumberNode();
			node.Value = result;

			return node;
		}

	}
}

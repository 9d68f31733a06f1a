/*
 * Formula function that returns the smallest numeric argument as a NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class MinNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "min" };
		public override string[] Signature
		{
			get { return MinNode.signature; }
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
				return "引数の最小値を返します。\r\n";
			}
		}

		protected override INode execute()
		{
			decimal? result = null;
			foreach (INode arg in this.FormatArgs)
			{
				// Null argument slots are skipped before evaluation, so they never reach the cast
				// below.
				if (arg == null) continue;

				decimal? v = ((IValueNode)arg.eval()).getDecimal();
				// Null decimal values are ignored too; with no usable values the node's Value
				// stays null.
				if (v != null && (result == null || v < result))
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

/*
 * Formula function that multiplies all numeric arguments together and returns the product as a
 * NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class ProductNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "product" };
		public override string[] Signature
		{
			get { return ProductNode.signature; }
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
				return "引数をすべて掛け合わせた数値を返します。\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 1;
			// The running product starts at 1 and null values are skipped, so no arguments or
			// all-null arguments give 1; a product beyond decimal range throws OverflowException.
			foreach (INode arg in this.FormatArgs)
			{
				decimal? v = ((IValueNode)arg.eval()).getDecimal();
				if (v != null) result = result * v.Value;
			}
			var node = new NumberNode();
			node.Value = result;

			return node;
		}

	}
}

/*
 * Formula function that floors a number, optionally at a decimal digit given as a second argument,
 * and returns a NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class IntNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "int" };
		public override string[] Signature
		{
			get { return IntNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(NumberNode) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(NumberNode); }
		}

		public override string Note
		{
			get
			{
				return "引数の整数値を返します。\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 0;

			decimal? arg0 = ((IValueNode)this.FormatArgs[0].eval()).getDecimal();
			// The digit count defaults to 0; a null first value makes arg0.Value throw
			// InvalidOperationException.
			decimal? arg1 = (this.FormatArgs.Count >1) ? ((IValueNode)this.FormatArgs[1].eval()).getDecimal() : 0M;

			double value = Convert.ToDouble(arg0.Value);
			// fig is 10 to the minus digits, e.g. 1 gives 0.1. Dividing, flooring and multiplying
			// back cuts at that digit, so int(456.456,1) goes 4564.56 → 4564 → 456.4, computed in
			// double.
			double fig = System.Math.Abs(System.Math.Pow(10.0, -1.0 * Convert.ToDouble(arg1.Value)));

			value = value / fig;
			// Floor rounds toward negative infinity, so int(-2.5) gives -3, where rounddown gives
			// -2.
			value = System.Math.Floor(value) * fig;

			result = Convert.ToDecimal(value);

			var node = new NumberNode();
			node.Value = result;
			return node;
		}

	}
}

/*
 * Formula function that truncates a number toward zero at a given decimal digit and returns a
 * NumberNode; a negative digit count works on the tens, hundreds and so on.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class RoundDownNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "rounddown" };
		public override string[] Signature
		{
			get { return RoundDownNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(NumberNode) , typeof(NumberNode) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(NumberNode); }
		}

		public override string Note
		{
			get
			{
				return "第一引数を第二引数の桁で切り捨てます。\r\n"
					 + "\r\n"
					 + "例)\r\n"
					 + "rounddown(456.456 , -3) = 0\r\n"
					 + "rounddown(456.456 , -2) = 400\r\n"
					 + "rounddown(456.456 , -1) = 450\r\n"
					 + "rounddown(456.456 , 0)  = 456\r\n"
					 + "rounddown(456.456 , 1)  = 456.4\r\n"
					 + "rounddown(456.456 , 2)  = 456.45\r\n"
					 + "rounddown(456.456 , 3)  = 456.456\r\n"
					 + "rounddown(456.456 , 4)  = 456.456\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 0;

			decimal? arg0 = ((IValueNode)this.FormatArgs[0].eval()).getDecimal();
			// The digit count defaults to 0 when only one argument is given.
			decimal? arg1 = (this.FormatArgs.Count > 1) ? ((IValueNode)this.FormatArgs[1].eval()).getDecimal() : 0M;

			double value = Convert.ToDouble(arg0.Value);
			// fig is 10 to the minus digits, so 2 gives 0.01 and -2 gives 100.
			double fig = System.Math.Abs(System.Math.Pow(10.0, -1.0 * Convert.ToDouble(arg1.Value)));

			value = value / fig;
			// Flooring the absolute value and then restoring the sign truncates toward zero:
			// rounddown(-456.456,1) goes -4564.56 → 4564 → 456.4 → -456.4.
			value = System.Math.Floor(System.Math.Abs(value)) * fig * (value > 0 ? 1 : -1);
			result = Convert.ToDecimal(value);

			var node = new NumberNode();
			node.Value = result;
			return node;
		}
	}
}

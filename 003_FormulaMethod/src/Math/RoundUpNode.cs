/*
 * Formula function that rounds a number away from zero at a given decimal digit and returns a
 * NumberNode; negative digit counts work left of the decimal point. The code scales the magnitude,
 * takes its ceiling and scales it back, then applies the sign of the input at the end.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class RoundUpNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "roundup" };
		public override string[] Signature
		{
			get { return RoundUpNode.signature; }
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
				return "第一引数を第二引数の桁で切り上げします。\r\n"
					 + "\r\n"
					 + "例)\r\n"
					 + "roundup(456.456 , -4) = 10000\r\n"
					 + "roundup(456.456 , -3) = 1000\r\n"
					 + "roundup(456.456 , -2) = 500\r\n"
					 + "roundup(456.456 , -1) = 460\r\n"
					 + "roundup(456.456 , 0) = 457\r\n"
					 + "roundup(456.456 , 1) = 456.5\r\n"
					 + "roundup(456.456 , 2) = 456.46\r\n"
					 + "roundup(456.456 , 3) = 456.456\r\n"
					 + "roundup(456.456 , 4) = 456.456\r\n"
					 + "\r\n"
					 + "roundup(-456.456 , -4) = -10000\r\n"
					 + "roundup(-456.456 , -3) = -1000\r\n"
					 + "roundup(-456.456 , -2) = -500\r\n"
					 + "roundup(-456.456 , -1) = -460\r\n"
					 + "roundup(-456.456 , 0) = -457\r\n"
					 + "roundup(-456.456 , 1) = -456.5\r\n"
					 + "roundup(-456.456 , 2) = -456.46\r\n"
					 + "roundup(-456.456 , 3) = -456.456\r\n"
					 + "roundup(-456.456 , 4) = -456.456\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 0;

			decimal? arg0 = ((IValueNode)this.FormatArgs[0].eval()).getDecimal();
			// The digit count defaults to 0 when only one argument is given.
			decimal? arg1 = (this.FormatArgs.Count > 1) ? ((IValueNode)this.FormatArgs[1].eval()).getDecimal() : 0M;

			double fig = System.Math.Abs( System.Math.Pow(10.0,Convert.ToDouble(arg1.Value)));

			// Working on the absolute value makes Ceiling move away from zero for negative inputs
			// too: roundup(-456.456,-1) uses fig 0.1 and goes 45.6456 → 46 → 460.
			decimal value = System.Math.Abs(arg0.Value * (decimal)fig);

			value = System.Math.Ceiling(value);
			result = value / (decimal)fig;

			var node = new NumberNode();

			// The sign comes from the original arg0, which turns 460 into -460; a zero input stays
			// 0.
			result = result * ((arg0 < 0 ) ? -1 :1 );
			node.Value = result;
			return node;
		}
	}
}

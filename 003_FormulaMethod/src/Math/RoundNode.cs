/*
 * Formula function that rounds a number half away from zero at a given decimal digit and returns a
 * NumberNode; negative digit counts work left of the decimal point.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class RoundNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "round" };
		public override string[] Signature
		{
			get { return RoundNode.signature; }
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
			get{

				return "第一引数を第二引数の桁で四捨五入します。\r\n"
					+"\r\n"
					+ "例)\r\n"
					+ "round(456.456 , -3) = 0\r\n"
					+ "round(456.456 , -2) = 500\r\n"
					+ "round(456.456 , -1) = 460\r\n"
					+ "round(456.456 , 0)  = 456\r\n"
					+ "round(456.456 , 1)  = 456.5\r\n"
					+ "round(456.456 , 2)  = 456.46\r\n"
					+ "round(456.456 , 3)  = 456.456\r\n"
					+ "\r\n"
					+ "round(-456.456 , -3) = 0\r\n"
					+ "round(-456.456 , -2) = -500\r\n"
					+ "round(-456.456 , -1) = -460\r\n"
					+ "round(-456.456 , 0)  = -456\r\n"
					+ "round(-456.456 , 1)  = -456.5\r\n"
					+ "round(-456.456 , 2)  = -456.46\r\n"
					+ "round(-456.456 , 3)  = -456.456\r\n"
					;
			}
		}

		protected override INode execute()
		{
			decimal result = 0;

			decimal? arg0 = ((IValueNode)this.FormatArgs[0].eval()).getDecimal();
			// The digit count defaults to 0 when only one argument is given.
			decimal? arg1 = (this.FormatArgs.Count >1) ? ((IValueNode)this.FormatArgs[1].eval()).getDecimal() : 0M;


			// Here fig is 10 to the plus digits, the reverse of rounddown and int, so the value is
			// multiplied by it rather than divided.
			double fig = System.Math.Abs(System.Math.Pow(10.0, Convert.ToDouble(arg1.Value)));
			
			arg0 = arg0.Value * (decimal)fig;
			// Scaling moves the target digit to the units place, so round(-456.456,1) goes
			// -4564.56 → -4565 → -456.5. AwayFromZero sends .5 away from zero rather than to the
			// even neighbour.
			arg0 = System.Math.Round(arg0.Value, MidpointRounding.AwayFromZero);

			// The work is in decimal, so a scaled value beyond decimal range, as with a very large
			// digit count, throws OverflowException.
			result = arg0.Value / (decimal)fig;


			var node = new NumberNode();
			node.Value = result;
			return node;
		}
	}
}

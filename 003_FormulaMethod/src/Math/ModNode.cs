/*
 * Formula function that returns the remainder of the first number divided by the second, as a
 * NumberNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
	public class ModNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "mod" };
		public override string[] Signature
		{
			get { return ModNode.signature; }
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
				return "第一引数を第二引数で割ったときの余りを返します。\r\n";
			}
		}

		protected override INode execute()
		{
			decimal result = 0;

			decimal? arg0 = ((IValueNode)this.FormatArgs[0].eval()).getDecimal();
			// A missing second argument becomes 0, and decimal % by zero throws
			// DivideByZeroException; a null value from either argument makes .Value throw
			// InvalidOperationException.
			decimal? arg1 = (this.FormatArgs.Count > 1) ? ((IValueNode)this.FormatArgs[1].eval()).getDecimal() : 0M;

			// The remainder takes the sign of the dividend: mod(-7,3) is -1 and mod(7,-3) is 1.
			result = arg0.Value % arg1.Value;

			var node = new NumberNode();
			node.Value = result;
			return node;
		}

	}
}

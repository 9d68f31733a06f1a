/*
 * Formula conditional that evaluates the first argument as a boolean, then evaluates only the
 * second or the third argument and returns that result unchanged.
 */
using System;
using System.Linq;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Logical
{
	public class IfNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "if" };
		public override string[] Signature
		{
			get { return IfNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(BoolNode),typeof(IValueNode),typeof(IValueNode) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(IValueNode); }
		}

		public override string Note
		{
			get
			{
				return  "第一引数を条件とし、\r\n"
						+ "第一引数の結果がTrueのとき、第二引数が実行されます。\r\n"
						+ "第一引数の結果がFalseのとき、第三引数が実行されます。\r\n";
			}
		}

		protected override INode execute()
		{
			INode result = null;
			// Both a condition and a true branch are required; one argument or none throws
			// ArgumentException.
			if (this.FormatArgs.Count < 2) throw new ArgumentException();

			INode condition = this.FormatArgs[0];
			// Only the chosen branch is evaluated; when the condition is false and there is no
			// third argument, a new WordNode is returned instead of null.
			if (((IValueNode)condition.eval()).getBoolean())
				result = this.FormatArgs[1].eval();
			else if (this.FormatArgs.Count > 2)
				result = this.FormatArgs[2].eval();
			else
				result = new WordNode();

			return result;
		}
	}
}

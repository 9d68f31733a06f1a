/*
 * Formula function that returns true only when every argument evaluates to false, which makes it a
 * NOR over its arguments, as a BoolNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Logical
{
	public class NotNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "not" };
		public override string[] Signature
		{
			get { return NotNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(BoolNode[]) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(BoolNode); }
		}

		public override string Note
		{
			get
			{
				return  "引数をすべてTrue/Falseとして評価し、\r\n"
						+ "そのすべてがFalseのときTrueを返します\r\n"
						+ "\r\n"
						+ "引数は一つ以上である必要があります。\r\n"
					;
			}
		}

		protected override INode execute()
		{
			bool result = true;
			// The loop stops at the first true argument, so later arguments are not evaluated;
			// not(x) with one argument is plain negation, and no arguments gives true.
			foreach (INode arg in this.FormatArgs)
			{
				if (((IValueNode)arg.eval()).getBoolean())
				{
					result = false;
					break;
				}
			}
			var node = new BoolNode();
			node.Value = result;

			return node;
		}
	}
}

/*
 * Formula function that returns true, as a BoolNode, when every argument evaluates to true.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Logical
{
	public class AndNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "and" };
		public override string[] Signature
		{
			get { return AndNode.signature; }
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
				return  "引数をTrue/Falseとして評価し、\r\n"
						+ "すべてTrueのとき、Trueを返します。\r\n"
						+ "\r\n"
						+ "引数は一つ以上である必要があります。\r\n"
					;
			}
		}

		protected override INode execute()
		{
			bool result = true;
			// Arguments are evaluated left to right and the loop stops at the first false one, so
			// later arguments are never evaluated; with no arguments the result stays true.
			foreach (INode arg in this.FormatArgs)
			{
				if (! ((IValueNode)arg.eval()).getBoolean())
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

/*
 * Formula function that returns true, as a BoolNode, when at least one argument evaluates to true.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Logical
{
	public class OrNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "or" };
		public override string[] Signature
		{
			get { return OrNode.signature; }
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
						+ "そのいずれかがTrueのときにTrueを返します。\r\n"
						+ "\r\n"
						+ "引数は一つ以上である必要があります。\r\n"
					;
			}
		}

		protected override INode execute()
		{
			bool result = false;
			// Evaluation stops at the first true argument and leaves the rest unevaluated; with no
			// arguments the result stays false.
			foreach (INode arg in this.FormatArgs)
			{
				if (((IValueNode)arg.eval()).getBoolean())
				{
					result = true;
					break;
				}
			}
			var node = new BoolNode();
			node.Value = result;

			return node;
		}
	}
}

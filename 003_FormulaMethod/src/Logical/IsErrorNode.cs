/*
 * Formula function that reports, as a BoolNode, whether evaluating any argument produced an
 * ErrorNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Logical
{
	public class IsErrorNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "iserror" };
		public override string[] Signature
		{
			get { return IsErrorNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] { typeof(INode[]) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(BoolNode); }
		}

		public override string Note
		{
			get
			{
				return "引数の評価によりエラーが発生した時にTrueを返します。\r\n"
					+ "\r\n"
					+ "引数は一つ以上である必要があります。\r\n";
			}
		}

		protected override INode execute()
		{
			bool result = false;
			// Arguments are evaluated in order until the first ErrorNode appears, and later ones
			// are skipped. The check is on the result type, so an exception thrown during eval is
			// not caught here, and no arguments gives false.
			foreach (INode arg in this.FormatArgs)
			{
				result |= arg.eval() is ErrorNode;
				if (result)
				{
					break;
				}
			}
			var node = new BoolNode();
			node.Value = result;

			return node;
		}
	}
}

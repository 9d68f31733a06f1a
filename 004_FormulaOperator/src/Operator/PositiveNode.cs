using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	/// <summary>
	/// Implements unary plus: it shares "+" with PlusNode but has priority 2 and allows a blank
	/// left side, so it can go in front of a number.
	/// </summary>
	public class PositiveNode : AbstractOperatorNode {
		private static string[] signature = { "+" };
		public override string[] Signature {
			get {
				return PositiveNode.signature;
			}
		}

		public override int priority {
			get {
				return 2;
			}
		}

		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(Variable.NumberNode), typeof(Variable.NumberNode) };
			}
		}

		public override Type ReturnNode {
			get {
				return typeof(Variable.NumberNode);
			}
		}
		/// <summary>
		/// True is what sets this node apart from PlusNode, which has the same signature but
		/// rejects a blank left side.
		/// </summary>
		public override bool IsPermitLeftNodeBlank {
			get {
				return true;
			}
		}
		public override string Note {
			get { return "プラス値であることを示します"; }
		}
		protected override INode execute() {
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// With only a right value it is returned unchanged, so +7 stays 7; if a left value is
			// present the result is left + right, or left alone when there is no right value, and
			// with neither the Value stays null.
			if (left == null && right == null) {

			} else if (left == null) {
				num = right;
			} else if (right == null) {
				num = left;
			} else {
				num = left + right;
			}

			Variable.NumberNode result = new Variable.NumberNode();
			result.Value = num;

			return result;
		}
	}
}

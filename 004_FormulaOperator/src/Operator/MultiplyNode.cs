/*
 * Implements binary * on two numeric operands with priority 1, returning a NumberNode.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class MultiplyNode : AbstractOperatorNode {
		private static string[] signature = { "*" };
		public override string[] Signature {
			get {
				return MultiplyNode.signature;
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

		public override int priority {
			get {
				return 1;
			}
		}
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}
		protected override INode execute() {
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// Unlike + and -, a null on either side is not replaced by the other value, so the
			// result stays a NumberNode with a null Value.
			if (left == null && right == null) {

			} else if (left == null) {

			} else if (right == null) {

			} else {
				// Decimal product, e.g. 2.5 * 4 = 10.0; a product beyond decimal's range throws
				// OverflowException.
				num = left * right;
			}

			Variable.NumberNode result = new Variable.NumberNode();
			result.Value = num;
			return result;
		}
	}
}

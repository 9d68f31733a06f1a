/*
 * Implements binary + with priority 0, adding two numeric operands into a NumberNode.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class PlusNode : AbstractOperatorNode {
		private static string[] signature = { "+" };
		public override string[] Signature {
			get {
				return PlusNode.signature;
			}
		}

		public override int priority {
			get {
				return 0;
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
		/// A blank left side is not allowed here; PositiveNode covers the unary form with the same
		/// "+" signature.
		/// </summary>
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

			// A missing side counts as absent rather than zero: 5 + null gives 5, null + null
			// gives a null Value, and 2 + 3 gives 5.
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

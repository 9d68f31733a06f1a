/*
 * Implements binary / on two numeric operands, returning a NumberNode.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class DivideNode : AbstractOperatorNode {
		private static string[] signature = { "/" };
		public override string[] Signature {
			get {
				return DivideNode.signature;
			}
		}

		public override int priority {
			get {
				return 1;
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
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}

		protected override INode execute() {
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			// Each operand is evaluated and read through getDecimal; a missing operand leaves its
			// side null.
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// If either side is null, no branch assigns num, so the result is a NumberNode with a
			// null Value rather than an error.
			if (left == null && right == null) {

			} else if (left == null) {

			} else if (right == null) {

			} else {
				// Decimal division, e.g. 7 / 2 = 3.5; a zero right value makes it throw
				// DivideByZeroException.
				num = left / right;
			}

			Variable.NumberNode result = new Variable.NumberNode();
			result.Value = num;
			return result;
		}
	}
}

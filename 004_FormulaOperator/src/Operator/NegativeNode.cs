/*
 * Implements unary minus: it has the same "-" signature as MinusNode but priority 2 and a left
 * side that may be blank, so it can stand before a lone number.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class NegativeNode : AbstractOperatorNode {
		private static string[] signature = { "-" };
		public override string[] Signature {
			get {
				return NegativeNode.signature;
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
		public override bool IsPermitLeftNodeBlank {
			get {
				return true;
			}
		}
		public override string Note {
			get { return "マイナス値であることを示します"; }
		}
		protected override INode execute() {
			// Multiplier applied to the right value when there is no left value.
			int symbol = -1;
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// With only a right value the result is its negation, so 4 gives -4; if a left value
			// is present the result is left - right, or left alone when there is no right value,
			// and with neither the Value stays null.
			if (left == null && right == null) {

			} else if (left == null) {
				num = symbol * right;
			} else if (right == null) {
				num = left;
			} else {
				num = left - right;
			}

			Variable.NumberNode result = new Variable.NumberNode();
			result.Value = num;
			return result;
		}
	}
}

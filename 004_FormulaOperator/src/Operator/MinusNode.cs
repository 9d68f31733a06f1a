/*
 * Implements binary - with priority 0; it shares its signature with NegativeNode but does not
 * allow a blank left side.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class MinusNode : AbstractOperatorNode {
		private static string[] signature = { "-" };
		public override string[] Signature {
			get {
				return MinusNode.signature;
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
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}
		protected override INode execute() {
			// Multiplier that flips the sign when only a right value exists.
			int symbol = -1;
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// Both null leaves num null; left null gives -right, so 5 becomes -5; right null
			// returns left unchanged; otherwise left - right, e.g. 7 - 10 = -3.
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

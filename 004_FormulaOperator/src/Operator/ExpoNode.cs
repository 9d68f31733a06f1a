/*
 * Implements ^ as a binary numeric operator that computes through double arithmetic and returns a
 * NumberNode.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class ExpoNode : AbstractOperatorNode {
		private static string[] signature = { "^" };
		public override string[] Signature {
			get {
				return ExpoNode.signature;
			}
		}

		/// <summary>
		/// Priority 1, the same as * and /.
		/// </summary>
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
		public override string Note {
			get { return "べき乗"; }
		}
		protected override INode execute() {
			decimal? num = null;
			var leftNode = getLeftNode();
			var rightNode = getRightNode();
			IValueNode leftNum = (IValueNode)leftNode?.eval();
			IValueNode rightNum = (IValueNode)rightNode?.eval();
			decimal? left = leftNum?.getDecimal();
			decimal? right = rightNum?.getDecimal();

			// A null on either side leaves num null, giving a NumberNode with no value.
			if (left == null && right == null) {

			} else if (left == null) {

			} else if (right == null) {

			} else {
				// Both sides go to double for Math.Pow and back to decimal, e.g. 2 ^ 3 = 8; a NaN
				// or infinite result, such as a negative base with a fractional exponent, throws
				// OverflowException on the decimal cast, and precision is only that of double.
				num = (decimal)Math.Pow((double)left, (double)right);
			}

			Variable.NumberNode result = new Variable.NumberNode();
			result.Value = num;
			return result;
		}
	}
}

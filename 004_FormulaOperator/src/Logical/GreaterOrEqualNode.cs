/*
 * Implements the >= operator: both operands are evaluated as NumberNodes, and the BoolNode result
 * is TRUE when the left value is at least the right.
 */
using Formula.Node;
using System;

namespace FormulaOperator.Logical {
	public class GreaterOrEqualNode : AbstractOperatorNode {
		private static string[] signature = { ">=" };
		public override string[] Signature {
			get {
				return GreaterOrEqualNode.signature;
			}
		}
		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(Variable.NumberNode), typeof(Variable.NumberNode) };
			}
		}

		public override Type ReturnNode {
			get {
				return typeof(Variable.BoolNode);
			}
		}
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}
		public override string Note {
			get { return "右辺と左辺とそれぞれ数値として評価し、左辺≧右辺のときTRUEを返します。"; }
		}
		protected override INode execute() {
			bool isTrue = true;

			// Either side missing or a BlankNode gives FALSE before any evaluation.
			if (getLeftNode() == null  || getLeftNode() is Formula.Node.Impl.BlankNode) {
				isTrue = false;
			} else if (getRightNode() == null || getRightNode() is Formula.Node.Impl.BlankNode) {
				isTrue = false;
			} else {
				// A non-NumberNode result makes the cast throw InvalidCastException, and the boxed
				// value becomes decimal?.
				var left = (decimal?)((Variable.NumberNode)getLeftNode().eval()).Value;
				var right = (decimal?)((Variable.NumberNode)getRightNode().eval()).Value;

				// With a null on either side the lifted >= is false, so null >= null is FALSE; 2
				// >= 2 gives TRUE.
				isTrue = left >= right && left.HasValue && right.HasValue;
			}

			var result = new Variable.BoolNode();
			result.Value = isTrue;
			return result;
		}
		public override int priority {
			get {
				return -1;
			}
		}
	}
}

/*
 * Implements the < operator: both operands are evaluated as NumberNodes, and the BoolNode result
 * is TRUE only when the left value is smaller than the right.
 */
using Formula.Node;
using System;

namespace FormulaOperator.Logical {
	public class LessNode : AbstractOperatorNode {
		private static string[] signature = { "<" };
		public override string[] Signature {
			get {
				return LessNode.signature;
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
			get { return "右辺と左辺とそれぞれ数値として評価し、左辺＜右辺のときTRUEを返します。"; }
		}
		protected override INode execute() {
			bool isTrue = true;

			// A missing or BlankNode operand on either side gives FALSE without evaluating
			// anything.
			if (getLeftNode() == null || getLeftNode() is Formula.Node.Impl.BlankNode) {
				isTrue = false;
			} else if (getRightNode() == null || getRightNode() is Formula.Node.Impl.BlankNode) {
				isTrue = false;
			} else {
				// Each evaluated node must be a NumberNode or the cast throws; its Value unboxes
				// to decimal?.
				var left = (decimal?)((Variable.NumberNode)getLeftNode().eval()).Value;
				var right = (decimal?)((Variable.NumberNode)getRightNode().eval()).Value;

				// A lifted < with a null side yields false, so an empty value is never less than
				// anything; 1 < 4 gives TRUE.
				isTrue = left < right && left.HasValue && right.HasValue;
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

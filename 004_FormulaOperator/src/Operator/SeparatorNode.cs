/*
 * Marks the comma that splits function arguments, exposed as an ISeparatorNode with priority -2,
 * the same as brackets.
 */
using Formula.Node;
using System;
namespace FormulaOperator.Operator {
	public class SeparatorNode : AbstractOperatorNode, ISeparatorNode {
		private static string[] signature = { "," };
		public override string[] Signature {
			get {
				return SeparatorNode.signature;
			}
		}
		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(IValueNode), typeof(IValueNode) };
			}
		}
		public override Type ReturnNode {
			get {
				return typeof(IValueNode);
			}
		}
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}
		public override string Note {
			get { return "関数の引数を分けるための演算子です"; }
		}
		protected override INode execute() {
			// Evaluating this node always throws NotSupportedException, so it produces no value of
			// its own.
			throw new NotSupportedException();
		}
		public override int priority {
			get {
				return -2;
			}
		}
	}
}

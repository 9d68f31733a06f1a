/*
 * Implements the = operator as a node that evaluates each argument, turns its value into text and
 * checks it against the first one, returning the outcome as a BoolNode.
 */
using Formula.Node;
using System;

namespace FormulaOperator.Logical {
	/// <summary>
	/// Compares all arguments as numbers where both read as numbers, else as text, so 1 and "1"
	/// are equal, and so are 1.0 and 1.
	/// </summary>
	public class EqualNode : AbstractOperatorNode {
		private static string[] signature = { "=" };
		public override string[] Signature {
			get {
				return EqualNode.signature;
			}
		}

		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(IValueNode), typeof(IValueNode) };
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
			get { return "右辺と左辺が等しいとき、TRUEを返します"; }
		}
		protected override INode execute() {

			// Starts true, so zero or one argument gives TRUE; the first value seeds right and
			// every later value is compared with it.
			bool isTrue = true;
			string right = null;
			foreach (var node in Args) {
				string left = ((IValueNode)node.eval()).Value.ToString();

				if (right == null) {
					right = left;
				} else {
					// If both strings parse as decimal they are compared as numbers, so "1.0" and
					// "1" give 1.0m == 1m, TRUE; otherwise the text is compared ordinally, so "a"
					// and "A" differ, and the first mismatch ends the loop.
					isTrue = decimal.TryParse(left, out var l) && decimal.TryParse(right, out var r) ? l == r : left == right;
					if (!isTrue) {
						break;
					}
				}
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

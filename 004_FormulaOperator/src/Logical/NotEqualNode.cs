using Formula.Node;
using System;

namespace FormulaOperator.Logical {
	/// <summary>
	/// Negates EqualNode's comparison, so the result is TRUE if any argument differs from the
	/// first: as a number where both read as numbers, else as text.
	/// </summary>
	public class NotEqualNode : AbstractOperatorNode {
		private static string[] signature = { "<>" };
		public override string[] Signature {
			get {
				return NotEqualNode.signature;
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
			get { return "右辺と左辺とそれぞれ数値として評価し、左辺≠右辺のときTRUEを返します。"; }
		}
		/// <summary>
		/// Values that read as numbers are compared as numbers, so 1.0 and 1 count as equal.
		/// </summary>
		protected override INode execute() {

			bool isTrue = true;
			string right = null;
			foreach (var node in Args) {
				string left = ((IValueNode)node.eval()).Value.ToString();

				if (right == null) {
					right = left;
				} else {
					isTrue = decimal.TryParse(left, out var l) && decimal.TryParse(right, out var r) ? l == r : left == right;
					if (!isTrue) {
						break;
					}
				}
			}

			var result = new Variable.BoolNode();
			result.Value = !isTrue;
			return result;
		}

		public override int priority {
			get {
				return -1;
			}
		}
	}
}

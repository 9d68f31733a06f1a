/*
 * Holds a boolean literal, read back through getBoolean and matched only by the whole uppercase
 * word TRUE or FALSE.
 */
using Formula.Node;

namespace FormulaOperator.Variable {
	public class BoolNode : AbstractValueNode {
		public override object Value {
			get {
				return getBoolean();
			}
			set {
				base.Value = value;
			}
		}
		public override string ToString() {
			return $"{nodeId}:[B:{startPosition}-{endPosition}] {Value}";
		}

		public override string Regex {
			get {
				return "^(TRUE|FALSE)$";
			}
		}
	}
}

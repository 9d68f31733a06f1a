/*
 * Holds a decimal read through getDecimal; its Regex checks only the start of the text, optional
 * whitespace followed by a minus sign or a digit.
 */
using Formula.Node;

namespace FormulaOperator.Variable {
	public class NumberNode : AbstractValueNode {
		public override object Value {
			get {
				return getDecimal();
			}
			set {
				base.Value = value;
			}
		}
		public override string ToString() {
			return $"{nodeId}:[N:{startPosition}-{endPosition}] {Value}";
		}

		public override string Regex {
			get {
				return @"^\s*[-0-9]";
			}
		}
	}
}

/*
 * Holds a date-time value stored as given and printed with four fractional-second digits; its
 * pattern matches three slash-separated digit groups with an optional time part.
 */
using Formula.Node;
using System;

namespace FormulaOperator.Variable {
	public class DateTimeNode : AbstractValueNode {
		public override object Value {
			get {
				return this.value;
			}
			set {
				base.Value = value;
			}
		}
		public override string ToString() {
			// Value must box a DateTime here; any other content makes the cast throw.
			var result = ((DateTime)Value).ToString("yyyy/MM/dd HH:mm:ss.ffff");
			return $"{nodeId}:[D:{startPosition}-{endPosition}] {result}";
		}

		public override string Regex {
			get {
				return @"\d+/\d+/\d+( \d+:\d+:\d+(\.\d+)?)?";
			}
		}
	}
}

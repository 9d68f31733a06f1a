/*
 * Implements parentheses as an operator node whose evaluation is simply the evaluation of its
 * single enclosed argument.
 */
using Formula.Node;
using FormulaOperator.Variable;
using System;
namespace FormulaOperator.Operator {
	public class BracketNode : AbstractOperatorNode, IBracketNode {
		/// <summary>
		/// Both bracket characters go in the signature, while OpenBracket and CloseBracket expose
		/// each one separately through IBracketNode.
		/// </summary>
		private static string[] signature = { "(", ")" };
		public override string[] Signature {
			get {
				return BracketNode.signature;
			}
		}
		public String OpenBracket {
			get {
				return "(";
			}
		}
		public String CloseBracket {
			get {
				return ")";
			}
		}

		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(INode) };
			}
		}

		public override Type ReturnNode {
			get {
				return typeof(INode);
			}
		}
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}
		protected override INode execute() {
			// Returns whatever evaluating the enclosed node returns, with no conversion.
			return Args[0].eval();
		}


		public override int priority {
			get {
				return -2;
			}
		}
	}
}

using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Text;

namespace FormulaOperator.Operator {
	/// <summary>
	/// Text join; every argument is written with its default ToString and joined with no delimiter.
	/// </summary>
	public class StringPlusNode : AbstractOperatorNode {
		private static string[] signature = { "&" };
		public override string[] Signature {
			get {
				return StringPlusNode.signature;
			}
		}

		public override int priority {
			get {
				return 0;
			}
		}

		public override Type[] ArgCheckList {
			get {
				return new Type[] { typeof(IValueNode), typeof(IValueNode) };
			}
		}

		public override Type ReturnNode {
			get {
				return typeof(WordNode);
			}
		}
		public override bool IsPermitLeftNodeBlank {
			get {
				return false;
			}
		}

		public override string Note {
			get { return "値を文字列として連結します。"; }
		}

		/// <summary>
		/// Null arguments and null values are skipped, an error is handed on, and evaluated results
		/// that are not value nodes add nothing to the output.
		/// </summary>
		protected override INode execute() {
			StringBuilder sb = new StringBuilder();
			foreach(var child in Args) {
				if(child == null) {
					continue;
				}
				INode childNode = child.eval();
				if(childNode is ErrorNode) {
					return childNode;
				}

				if(childNode is AbstractValueNode) {
					sb.Append(((AbstractValueNode)childNode).Value);
				}
			}

			var node = new WordNode();
			node.Value = sb.ToString();
			return node;
		}
	}
}

/*
 * Formula function with no arguments that returns the current local date, with its time part at
 * midnight, as a DateTimeNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Date
{
	public class TodayNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "today" };
		public override string[] Signature
		{
			get { return TodayNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			get { return new Type[] {}; }
		}

		public override Type ReturnNode
		{
			get { return typeof(FormulaOperator.Variable.DateTimeNode); }
		}

		public override string Note
		{
			get
			{
				return "実行日を取得します。\r\n"
						+ "実行日時とは関数単体が実行された時点を指します。\r\n"
						+ "処理中に日付が変更された場合、結果が異なる場合があります。\r\n"
					;
			}
		}

		protected override INode execute()
		{
			var result = new FormulaOperator.Variable.DateTimeNode();
			// DateTime.Today is read per execution, so a formula running across midnight can see
			// two different dates.
			result.Value = DateTime.Today;

			return result;
		}
	}
}

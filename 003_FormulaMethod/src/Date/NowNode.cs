/*
 * Formula function with no arguments that returns the current local date and time as a
 * DateTimeNode.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Date
{
	public class NowNode : AbstractMethodNode
	{
		private static string[] signature = new string[] { "now" };
		public override string[] Signature
		{
			get { return NowNode.signature; }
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
				return "実行日時を取得します。\r\n"
						+ "実行日時とは関数単体が実行された時点を指します。\r\n"
						+ "式が長文にわたり、複数記載がある場合、必ずしも同一とは限りません。ミリ秒レベルで異なる場合があります。\r\n"
					;
			}
		}

		protected override INode execute()
		{
			var result = new FormulaOperator.Variable.DateTimeNode();
			// The clock is read at each execution, so two now() calls in one formula can differ by
			// milliseconds; DateTime.Now is local time, not UTC.
			result.Value = DateTime.Now;

			return result;
		}
	}
}

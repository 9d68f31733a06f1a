/*
 * Builds a date-time value from formula arguments by turning them into date text and then parsing
 * that text. The argument count picks the text layout. One argument is used as the whole text,
 * three give year/month/day, six add hours, minutes and seconds, and seven add a fraction of a
 * second. The result is a DateTimeNode, or null when the text does not parse.
 */
using System;

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Variable;

namespace FormulaMethod.Date
{
	public class DateNode : AbstractMethodNode
	{
		/// <summary>
		/// Shared by every instance; the Signature getter hands back this same array each time
		/// rather than a copy.
		/// </summary>
		private static string[] signature = new string[] { "date" };
		public override string[] Signature
		{
			get { return DateNode.signature; }
		}

		public override Type[] ArgCheckList
		{
			// Seven value slots, one per part from year to milliseconds, the most that the
			// seven-argument branch of execute reads.
			get { return new Type[] { typeof(IValueNode), typeof(IValueNode), typeof(IValueNode), typeof(IValueNode), typeof(IValueNode), typeof(IValueNode), typeof(IValueNode) }; }
		}

		public override Type ReturnNode
		{
			get { return typeof(FormulaOperator.Variable.DateTimeNode); }
		}

		public override string Note
		{
			get
			{

				return "日付を作成します。\r\n"
						+"下記3パターンの引数で作成します。\r\n"
						+"\r\n"
						+ "パターン①：年月日のみ指定\r\n"
						+ "　第１引数：年\r\n"
						+ "　第２引数：月\r\n"
						+ "　第３引数：日\r\n"
						+ "パターン②：①に加えて時分秒を指定\r\n"
						+ "　第１引数：年\r\n"
						+ "　第２引数：月\r\n"
						+ "　第３引数：日\r\n"
						+ "　第４引数：時\r\n"
						+ "　第５引数：分\r\n"
						+ "　第６引数：秒\r\n"
						+ "パターン③：②に加えてミリ秒を指定\r\n"
						+ "　第１引数：年\r\n"
						+ "　第２引数：月\r\n"
						+ "　第３引数：日\r\n"
						+ "　第４引数：時\r\n"
						+ "　第５引数：分\r\n"
						+ "　第６引数：秒\r\n"
						+ "　第７引数：ミリ秒\r\n"
						+ "\r\n"
						+ "時分秒のみ、ミリ秒のみという指定はできません。\r\n"
						+ "\r\n"
						+ "例）\r\n"
						+ "date(2015,1,2) = 2015/01/02\r\n"
						+ "date(2014,3,2,23,11,30) = 2014/03/02 23:11:30\r\n"
						+ "date(2013,10,23,3,2,40,1234) = 2013/10/23 03:02:40.1234\r\n";

			}
		}

		/// <summary>
		/// Each argument is evaluated once and cast to IValueNode, so an argument whose result is
		/// not a value node throws InvalidCastException.
		/// </summary>
		protected override INode execute()
		{
			string strDate = "";

			if (this.FormatArgs.Count == 1)
			{
				// A single argument is taken as ready-made date text and passed straight to the
				// parser.
				strDate = ((IValueNode)this.FormatArgs[0].eval()).Value.ToString();
			}
			else if (this.FormatArgs.Count == 3)
			{
				// date(2015,1,2) builds "2015/1/2", which DateTime.TryParse accepts without zero
				// padding.
				strDate = string.Format("{0}/{1}/{2}"
										, ((IValueNode)this.FormatArgs[0].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[1].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[2].eval()).Value.ToString());
			}
			else if (this.FormatArgs.Count == 6)
			{
				strDate = string.Format("{0}/{1}/{2} {3}:{4}:{5}"
										, ((IValueNode)this.FormatArgs[0].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[1].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[2].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[3].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[4].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[5].eval()).Value.ToString());
			}
			else if (this.FormatArgs.Count == 7)
			{
				// The milliseconds are padded to three digits and appended as a fraction of a second,
				// so 5 reads as .005 seconds and 1234 as .1234 seconds, as in the Note's example.
				strDate = string.Format("{0}/{1}/{2} {3}:{4}:{5}.{6}"
										, ((IValueNode)this.FormatArgs[0].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[1].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[2].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[3].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[4].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[5].eval()).Value.ToString()
										, ((IValueNode)this.FormatArgs[6].eval()).Value.ToString().PadLeft(3, '0'));

			}

			var result = new FormulaOperator.Variable.DateTimeNode();
			DateTime dt;
			// Parsing follows the current culture. Any count other than 1, 3, 6 or 7 leaves
			// strDate as initialised and parsing fails. An out-of-range part such as month 13
			// fails too, so the caller gets null rather than an error node.
			if (DateTime.TryParse(strDate, out dt)) result.Value = dt;
			else result = null;

			return result;
		}
	}
}

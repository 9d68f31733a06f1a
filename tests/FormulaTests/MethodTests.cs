/*
 * Evaluates one formula per case through Engine.Eval and compares the invariant-culture text of
 * the result, covering the math, logical, date and string methods loaded from the plug-in DLLs.
 * Engine.Eval first asserts that the formula passes the check, so a grammar fault fails there
 * rather than at the comparison. One last case binds a variable through VariableManager and shows
 * lower reading its value.
 */
using Formula;
using Formula.Node;
using Formula.Node.Impl;
using System;
using Xunit;

namespace FormulaTests
{
    public class MethodTests
    {
        /// <summary>
        /// int(-2.5) = -3 rounds down, not toward zero. roundup(-456.456,-1) = -460 rounds away
        /// from zero to the tens, since negative digits act left of the point.
        /// </summary>
        [Theory]
        [InlineData("abs(-2.5)", "2.5")]
        [InlineData("average(1,2)", "1.5")]
        [InlineData("int(-2.5)", "-3")]
        [InlineData("max(1,3,2)", "3")]
        [InlineData("min(3,1,2)", "1")]
        [InlineData("mod(7,3)", "1")]
        [InlineData("product(2,3,4)", "24")]
        [InlineData("round(456.456,2)", "456.46")]
        [InlineData("rounddown(456.456,1)", "456.4")]
        [InlineData("roundup(-456.456,-1)", "-460")]
        [InlineData("sum(1,2,3)", "6")]
        public void MathMethods(string formula, string expected)
        {
            Assert.Equal(expected, Engine.Eval(formula));
        }

        /// <summary>
        /// iserror is True when any one argument is an error; not(FALSE,1&lt;0) is True with two
        /// false arguments.
        /// </summary>
        [Theory]
        [InlineData("and(TRUE,1>2)", "False")]
        [InlineData("if(FALSE,1,2)", "2")]
        [InlineData("iserror(sum(1),1/0)", "True")]
        [InlineData("not(FALSE,1<0)", "True")]
        [InlineData("or(FALSE,TRUE)", "True")]
        public void LogicalMethods(string formula, string expected)
        {
            Assert.Equal(expected, Engine.Eval(formula));
        }

        /// <summary>
        /// date accepts parts down to a fraction of a second, or a single date string.
        /// </summary>
        [Theory]
        [InlineData("texte(date(2013,10,23,3,2,40,1234),\"yyyy-MM-dd HH:mm:ss.ffff\")", "2013-10-23 03:02:40.1234")]
        [InlineData("texte(date(\"2014-12-21\"),\"yyyy-MM-dd\")", "2014-12-21")]
        [InlineData("texte(date(2015,1,2,3,4,5,5),\"ss.fff\")", "05.005")]
        public void DateMethodBuildsADate(string formula, string expected)
        {
            Assert.Equal(expected, Engine.Eval(formula));
        }

        [Fact]
        public void NowAndTodayGiveTheCurrentDate()
        {
            Assert.Equal(DateTime.Today.Year.ToString(), Engine.Eval("texte(now(),\"yyyy\")"));
            Assert.Equal(DateTime.Today, ((IValueNode)Engine.Analyze("today()").Tree.eval()).Value);
        }

        /// <summary>
        /// clean drops the tab and mid past the end gives empty text. In text's date formats mm
        /// gives the month and MM the minutes, as 23:00:03 shows, and gee gives an era letter with
        /// a two-digit year.
        /// </summary>
        [Theory]
        [InlineData("clean(\"a\tb\")", "ab")]
        [InlineData("concatenate(\"a\\\"b\",\"c\")", "a\"bc")]
        [InlineData("find(\"b\",\"abcb\",3)", "4")]
        [InlineData("left(\"abcdef\",3)", "abc")]
        [InlineData("len(\"abc\")", "3")]
        [InlineData("lower(upper(\"aBc\"))", "abc")]
        [InlineData("mid(\"abcdef\",2,3)", "bcd")]
        [InlineData("mid(\"abc\",5,1)", "")]
        [InlineData("right(\"abcdef\",2)", "ef")]
        [InlineData("substitute(\"a-b-c\",\"-\",\"+\")", "a+b+c")]
        [InlineData("text(123.456,\"#.00000\")", "123.45600")]
        [InlineData("text(date(1995,2,2,23,0,3),\"yyyy/mm/dd hh:MM:ss am/pm\")", "1995/02/02 23:00:03 pm")]
        [InlineData("text(date(2015,5,4),\"mmmm dddd\")", "May Monday")]
        [InlineData("text(date(2020,1,2),\"gee\")", "R02")]
        [InlineData("text(date(1800,1,2),\"yyyy/mm/dd\")", "1800/01/02")]
        [InlineData("text(date(2015,1,2,3,4,5),\"ss.ff\")", "05.00")]
        [InlineData("text(date(2015,1,2,3,4,5,45),\"ss.ff\")", "05.04")]
        [InlineData("textj(date(1985,2,20,23,0,3),\"gy/MM/dd-HH:mm:ss\")", "昭和60/02/20-23:00:03")]
        [InlineData("trim(\"  a b  \")", "a b")]
        public void StringMethods(string formula, string expected)
        {
            Assert.Equal(expected, Engine.Eval(formula));
        }

        [Fact]
        public void LowerReadsTheValueOfAVariable()
        {
            // lower takes its argument from the variable bound after analysis, not from the
            // formula text.
            var builder = Engine.Analyze("lower(x)");
            var manager = new VariableManager(builder.Tree);
            manager.loadVariable();
            manager.variableDictionary["x"] = new WordNode { Value = "ABC" };
            manager.setVariable();

            Assert.Equal("abc", Engine.Show(builder.Tree.eval()));
        }
    }
}

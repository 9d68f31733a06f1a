/*
 * Checks the formula library through NodeTreeBuilder. This covers loading operator, method and
 * value types from the plug-in DLLs, splitting text into words, priority and brackets, and
 * reporting a faulty node. It also covers variable binding, step execution and the two tree
 * printers. Most cases build an initialised builder through Engine, while a few wire nodes by hand
 * to reach one method. The step and find helpers repeat the debugger's Step button: they reduce a
 * tree until it is one value and look up, by id, the node each step made.
 */
using Formula;
using Formula.Node;
using Formula.Node.Impl;
using FormulaOperator.Operator;
using FormulaOperator.Variable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace FormulaTests
{
    public class LibraryTests
    {
        [Fact]
        public void InitalizeFillsTheTablesFromTheDlls()
        {
            var builder = Engine.Create();

            // The reader gets the operator symbols, multi-character ones such as <= included, and
            // the quote that opens a block.
            Assert.Contains("<=", builder.Reader.reserved);
            Assert.Contains("\"", builder.Reader.reserved);
            // One symbol maps to several node types: "-" is both the binary MinusNode and the
            // unary NegativeNode.
            Assert.Equal(new[] { typeof(MinusNode), typeof(NegativeNode) }, builder.Parser.OperatorTable["-"].Select(i => i.type).OrderBy(t => t.Name));
            Assert.Equal(typeof(FormulaMethod.Math.SumNode), builder.Parser.MethodTable["sum"].type);
            Assert.Equal(new[] { typeof(BoolNode), typeof(DateTimeNode), typeof(NumberNode) }, builder.Parser.ValueTable.Values.Select(i => i.type).OrderBy(t => t.Name));
        }

        [Fact]
        public void InitalizeSkipsADllThatIsNotAnAssembly()
        {
            // A fresh temp folder holds only the two plug-in DLLs and a text file named .dll, so
            // Initalize must pass over a file that it cannot load as an assembly.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var name in new[] { "FormulaOperator.dll", "FormulaMethod.dll" })
                File.Copy(Path.Combine(Engine.Folder, name), Path.Combine(folder, name));
            File.WriteAllText(Path.Combine(folder, "native.dll"), "not an assembly");

            var builder = new NodeTreeBuilder(folder);
            builder.Initalize();
            Directory.Delete(folder, true);

            Assert.True(builder.analyzeFormula("sum(1,2)"));
        }

        [Fact]
        public void ReaderTakesTheLongestReservedWordAndBlockReaderJoinsQuotedText()
        {
            var builder = Engine.Create();
            builder.Reader.formula = "a<=\"b\\\"c\"";
            var words = new List<Word>();
            while (builder.Parser.Formula.MoveNext()) words.Add(builder.Parser.Formula.Current);

            // In a<="b\"c" the reader takes <= as one word rather than <, and the quoted block
            // keeps the escaped quote as a plain quote. Positions are 1-based, and the block
            // starts at its opening quote, at 4.
            Assert.Equal(new[] { "a", "<=", "b\"c" }, words.Select(w => w.word));
            Assert.Equal(new[] { false, false, true }, words.Select(w => w.isBlock));
            Assert.Equal(new[] { 1, 2, 4 }, words.Select(w => w.startPosition));
        }

        /// <summary>
        /// 1-2-3 = (1-2)-3 = -4 shows left association, 2^3*2 = 16 shows ^ above *, and in 1--2 = 3
        /// the second - is negation; results are invariant-culture text.
        /// </summary>
        [Theory]
        [InlineData("1+2*3", "7")]
        [InlineData("(1+2)*(3-4+5)", "12")]
        [InlineData("1-2-3", "-4")]
        [InlineData("2/(1+3)/4", "0.125")]
        [InlineData(" 2 ^ 3 * 2 ", "16")]
        [InlineData("+3", "3")]
        [InlineData("1--2", "3")]
        [InlineData("-5+2", "-3")]
        [InlineData("1&\"a\"&TRUE", "1aTrue")]
        [InlineData("1+1=2", "True")]
        [InlineData("1<>2", "True")]
        [InlineData("0.5*2<>1", "False")]
        [InlineData("0.5*2=1", "True")]
        [InlineData("2<1", "False")]
        [InlineData("1<=1", "True")]
        [InlineData("1>2", "False")]
        [InlineData("2>=3", "False")]
        public void OperatorsFollowPriorityAndBrackets(string formula, string expected)
        {
            Assert.Equal(expected, Engine.Eval(formula));
        }

        [Fact]
        public void ThePriorityParentIsFoundWithThisNodesPriority()
        {
            var plus = new PlusNode();
            var multiply = new MultiplyNode();
            var top = new PlusNode();
            multiply.setLeftNode(plus);
            plus.ParentNode = multiply;
            top.setLeftNode(multiply);
            multiply.ParentNode = top;

            // Going up from the inner plus passes the higher-priority multiply and returns the
            // outer plus.
            Assert.Same(top, plus.getPriorityParentNode());
        }

        [Fact]
        public void EachAnalysisStartsWithNoLastNode()
        {
            var builder = Engine.Create();
            Assert.True(builder.analyzeFormula("1+2"));
            // On the same builder, the leading - of the second formula must read as negation, with
            // nothing left over from the first analysis.
            Assert.True(builder.analyzeFormula("-5+2"), builder.ErrorInfo?.ToString());
            Assert.Equal("-3", Engine.Show(builder.Tree.eval()));
        }

        [Fact]
        public void AMinusAfterACommaIsNegative()
        {
            // 460 comes out only if the - after the comma is read as a negative sign on the 1.
            Assert.Equal("460", Engine.Eval("round(456.456,-1)"));
            Assert.Equal("-1", Engine.Eval("sum(1,-2)"));
        }

        [Theory]
        [InlineData("1+", "+", "左辺、もしくは右辺が指定されていません。")]
        [InlineData("1+*2", "*", "左辺、もしくは右辺が指定されていません。")]
        [InlineData("sum(1,\"a\")", "sum", "引数の型が異なります。")]
        [InlineData("sum(", "sum", "引数が指定されていません。")]
        [InlineData("1+\"a\"", "+", "左辺、もしくは右辺の型が異なります。")]
        public void CheckReportsTheFaultyNode(string formula, string signature, string message)
        {
            var builder = Engine.Create();

            Assert.False(builder.analyzeFormula(formula));
            Assert.Equal(message, builder.ErrorInfo.ErrorMessage);
            // Signature is joined into one string: for 1+*2 the faulty node is the * that lacks a
            // left side, and for sum( it is the sum method.
            Assert.Equal(signature, string.Join("", ((IFunctionNode)builder.ErrorInfo.ErrorNode).Signature));
        }

        [Fact]
        public void CheckReportsANodeThatRepeatsBelowItself()
        {
            var plus = new PlusNode();
            // Listing a node among its own arguments makes the tree cyclic, which the check
            // reports as invalid grammar.
            plus.Args.Add(plus);
            plus.Args.Add(new NumberNode { Value = 1m });
            var check = new FormulaCheckVisitor { TargetNode = plus };

            Assert.True(check.isError());
            Assert.Equal("文法が不正です。", check.ErrorInfo.ErrorMessage);
        }

        [Fact]
        public void ErrorsInsideFunctionsBecomeErrorNodes()
        {
            // 1/0 gives an ErrorNode instead of throwing; iserror detects it, and & passes it on,
            // so the result carries the DivideByZeroException message.
            Assert.IsType<ErrorNode>(Engine.Analyze("1/0").Tree.eval());
            Assert.Equal("True", Engine.Eval("iserror(1/0)"));
            Assert.Equal("False", Engine.Eval("iserror(1/1)"));
            Assert.Equal("#" + new DivideByZeroException().Message, Engine.Eval("(1/0)&\"a\""));
        }

        [Fact]
        public void VariablesTakeTheValuesBoundThroughVariableManager()
        {
            var builder = Engine.Analyze("x*2+y+x");
            var manager = new VariableManager(builder.Tree);
            manager.loadVariable();
            // x occurs twice, so there are three variable nodes but only two names; with x=5 and
            // y=1 the result is 5*2+1+5 = 16.
            Assert.Equal(3, manager.variableNode.Count);
            manager.variableDictionary["x"] = new NumberNode { Value = 5m };
            manager.variableDictionary["y"] = new NumberNode { Value = 1m };
            manager.setVariable();

            Assert.Equal("16", Engine.Show(builder.Tree.eval()));
        }

        [Fact]
        public void AnUnboundVariableInsideAFunctionGivesAnErrorNode()
        {
            var builder = Engine.Analyze("sum(x)");
            var manager = new VariableManager(builder.Tree);
            manager.loadVariable();
            manager.setVariable();
            manager.variableDictionary.Clear();

            // x never gets a value, and inside sum that failure becomes an ErrorNode naming the
            // variable.
            Assert.Equal("#変数[x]が定義されていません。", Engine.Show(builder.Tree.eval()));
        }

        /// <summary>
        /// Steps a formula to one value and lists the value of the node each step made.
        /// </summary>
        private static List<string> step(string formula)
        {
            INode tree = Engine.Analyze(formula).Tree;
            var made = new List<string>();
            // Each pass reduces one function node, and the node it made is located in the new tree
            // by replaceToId.
            while (!(tree is IValueNode))
            {
                var visitor = new StepExecuteVisitor();
                visitor.Execute(tree);
                tree = visitor.currentNode;
                made.Add(Engine.Show(find(tree, visitor.replaceToId)));
            }
            return made;
        }

        /// <summary>
        /// Depth-first through Args in order, returning the first node with the id, or null; a node
        /// that is not a function node ends its branch.
        /// </summary>
        private static INode find(INode node, int id)
        {
            if (node == null || node.nodeId == id) return node;
            var function = node as IFunctionNode;
            return function == null ? null : function.Args.Select(a => find(a, id)).FirstOrDefault(n => n != null);
        }

        [Fact]
        public void StepExecutionReducesOneFunctionAtATime()
        {
            // sum(1+2,3)*2 gives 1+2 = 3, then sum = 6, then *2 = 12. In (1+2)*3 the bracket node
            // takes its own step, so 3 appears twice.
            Assert.Equal(new[] { "3", "6", "12" }, step("sum(1+2,3)*2"));
            Assert.Equal(new[] { "True", "a" }, step("if(1<2,\"a\",\"b\")"));
            Assert.Equal(new[] { "3", "3", "9" }, step("(1+2)*3"));
        }

        [Fact]
        public void PrintersShowIdsAndPositions()
        {
            var tree = Engine.Analyze("sum(1,2)*3").Tree;

            // sum gets id 0, its bracket 1 and its comma 3. The first printer shows the sum's
            // arguments directly, while the original-form printer keeps the bracket and comma
            // nodes.
            Assert.Equal("6:[*:1-10]\r\n├0:[sum:1-8]\r\n│├2:[N:5-5] 1\r\n│└4:[N:7-7] 2\r\n└7:[N:10-10] 3", new NodeFormatVisitor().visit(tree));
            Assert.Equal("6:[*:1-10]\r\n├0:[sum:1-8]\r\n│└1:[():4-8]\r\n│　└3:[,:5-7]\r\n│　　├2:[N:5-5] 1\r\n│　　└4:[N:7-7] 2\r\n└7:[N:10-10] 3", new NodeOriginalVisitor().visit(tree));
        }

        [Fact]
        public void ValuesAreReadByTheirPatterns()
        {
            var analyzed = Engine.Analyze("concatenate(12.5,TRUE,\"t\",v,date(2015,1,2))");
            var args = ((IMethodNode)analyzed.Tree).FormatArgs;

            // Each argument is typed from its text: a number, a boolean, quoted text, a bare name
            // as a variable, and a date call as a method node that evaluates to a DateTimeNode.
            Assert.Equal(new[] { typeof(NumberNode), typeof(BoolNode), typeof(WordNode), typeof(VariableNode), typeof(FormulaMethod.Date.DateNode) }, args.Select(a => a.GetType()));
            Assert.IsType<DateTimeNode>(args[4].eval());
            Assert.Same(args[3], analyzed.Parser.VariableList.Single());
            var builder = Engine.Create();
            builder.analyzeFormula("1+");
            // The right operand that 1+ lacks is filled with a BlankNode.
            Assert.IsType<BlankNode>(((IOperatorNode)builder.Tree).getRightNode());
        }
    }
}

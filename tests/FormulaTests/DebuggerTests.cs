/*
 * Drives DebuggerForm through its named controls to check the function list, the printouts and
 * parse steps shown while typing, the red marking of a fault, execution with variable values and
 * step execution. LoopList and ColorSetVisitor are also checked directly. Each test gets a fresh
 * form, shown with DllPath set to the folder of the plug-in DLLs and closed and disposed
 * afterwards. Typing goes through SelectedText one character at a time, so the formula box sees
 * every intermediate formula.
 */
using FormulaDebugger;
using FormulaDebugger.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FormulaTests
{
    /// <summary>
    /// Drives DebuggerForm through its own controls, created as Program does; needs a display (Xvfb).
    /// </summary>
    public class DebuggerTests : IDisposable
    {
        private readonly DebuggerForm form;

        public DebuggerTests()
        {
            form = new DebuggerForm();
            form.DllPath = Engine.Folder;
            // Show raises Load, which builds the builder, so DllPath must be set before it.
            form.Show();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        private T control<T>(string name) where T : Control
        {
            // Find searches the nested panels too; Single fails when a name is missing or
            // repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Types key by key over the selection.
        /// </summary>
        private void type(string keys)
        {
            // Setting SelectedText replaces the selection and leaves the caret after the inserted
            // text, so the keys land in order at the caret.
            foreach (var key in keys) control<FormulaTextBox>("formulaTextBox").SelectedText = key.ToString();
        }

        [Fact]
        public void StartListsTheLoadedFunctions()
        {
            // Flattens the children of both headers, methods and operators, into one list.
            var functions = control<TreeView>("functionTreeView").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<FunctionNode>()).ToList();
            var sum = functions.Single(f => f.FunctionName == "sum");
            // Selecting a node raises AfterSelect, which fills functionInfoTextBox.
            control<TreeView>("functionTreeView").SelectedNode = sum;

            Assert.Contains(functions, f => f.FunctionName == "<=");
            Assert.EndsWith("FormulaMethod.dll", sum.DllPath);
            Assert.Equal("NumberNode[]", sum.Argument);
            Assert.Contains("引数をすべて足し合わせた数を返します", control<TextBox>("functionInfoTextBox").Text);
        }

        [Fact]
        public void TypingShowsTheTreesAndTheParseSteps()
        {
            type("1+2*3");

            Assert.Equal("", control<TextBox>("errorTextBox").Text);
            // Ids follow creation order, not tree position, and positions are 1-based. The + gets
            // id 1 and becomes the root because * binds tighter.
            Assert.Equal("1:[+:1-5]\r\n├0:[N:1-1] 1\r\n└3:[*:3-5]\r\n　├2:[N:3-3] 2\r\n　└4:[N:5-5] 3", control<TextBox>("treeTextBox").Text);
            // Without brackets, the original-form printout matches the other one here.
            Assert.Equal(control<TextBox>("treeTextBox").Text, control<TextBox>("originalTreeTextBox").Text);
            // the parsed tree, then the tree after the one change of precedence
            Assert.Equal(2, control<TextBox>("parseStepTextBox").Text.Split(new[] { "\r\n\r\n" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void TypingAFaultShowsItsMessage()
        {
            type("1+2*");
            Assert.Equal("左辺、もしくは右辺が指定されていません。", control<TextBox>("errorTextBox").Text);
            // only the faulty node, 2* at positions 3 to 4, turns red
            var box = control<FormulaTextBox>("formulaTextBox");
            // Select takes 0-based indexes, so index 2 is the "2" at 1-based position 3.
            box.Select(2, 1);
            Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            box.Select(1, 1);
            Assert.NotEqual(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            // Typing 3 at the end completes 1+2*3 and clears the message.
            box.Select(4, 0);
            type("3");
            Assert.Equal("", control<TextBox>("errorTextBox").Text);
        }

        [Fact]
        public void ExecuteUsesTheVariableValues()
        {
            type("x*2+1");
            var grid = control<DataGridView>("variableGridView");
            Assert.Equal("x", grid.Rows[0].Cells[0].Value);
            grid.Rows[0].Cells[1].Value = "5";
            control<Button>("executeButton").PerformClick();
            // With x=5 the formula gives 5*2+1 = 11.
            Assert.Equal("11", control<TextBox>("resultTextBox").Text);

            // Indexes 1 to 4 cover "*2+1", so typing "/0" gives x/0 while the row for x keeps 5.
            control<FormulaTextBox>("formulaTextBox").Select(1, 4);
            type("/0");
            Assert.Equal("5", grid.Rows[0].Cells[1].Value);
            control<Button>("executeButton").PerformClick();
            Assert.Equal(new DivideByZeroException().Message, control<TextBox>("resultTextBox").Text);

            // a blank value makes a blank product, which joins as nothing
            control<FormulaTextBox>("formulaTextBox").Select(1, 2);
            // Replacing "/0" gives x*2&"a", after which the value cell for x is cleared.
            type("*2&\"a\"");
            grid.Rows[0].Cells[1].Value = null;
            control<Button>("executeButton").PerformClick();
            Assert.Equal("a", control<TextBox>("resultTextBox").Text);
        }

        [Fact]
        public void StepMarksTheNewNode()
        {
            type("1+2*3");
            control<Button>("stepButton").PerformClick();
            // The first step turns 2*3 into a new node at positions 0-0, whose line ends idString.
            Assert.EndsWith("[N:0-0] 6", control<TextBox>("stepIdTextBox").Text);
            Assert.Contains("6", control<TextBox>("stepTreeTextBox").Text);

            control<Button>("stepButton").PerformClick();
            Assert.EndsWith("[N:0-0] 7", control<TextBox>("stepIdTextBox").Text);
            // The second step replaces the root, so the whole step tree is the new node's single
            // line.
            Assert.Equal(control<TextBox>("stepIdTextBox").Text, control<TextBox>("stepTreeTextBox").Text);
        }

        [Fact]
        public void LoopListStartsAgainAfterTheLastItem()
        {
            // Three MoveNext calls over two items wrap round to give 1, 2, 1, and after Reset the
            // first item comes again.
            var loop = new LoopList<int> { list = new List<int> { 1, 2 } };
            var seen = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                loop.MoveNext();
                seen.Add(loop.Current);
            }
            loop.Reset();
            loop.MoveNext();
            seen.Add(loop.Current);

            Assert.Equal(new[] { 1, 2, 1, 1 }, seen);
        }

        [Fact]
        public void ColorSetVisitorMakesAMethodBlueAndBold()
        {
            var box = new RichTextBox { Text = "sum(1)" };
            // The static visit colours the box from the analysed tree, so the three characters of
            // "sum" must turn blue and bold.
            ColorSetVisitor.visit(box, Engine.Analyze(box.Text).Tree);
            box.Select(0, 3);

            Assert.Equal(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
            Assert.True(box.SelectionFont.Bold);
        }
    }
}

using Formula;
using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Globalization;
using Xunit;

// Node ids come from one process-wide counter that every analysis resets, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FormulaTests
{
    /// <summary>
    /// Loads the plug-in DLLs from the test's own folder, as FormulaDebugger does from the exe's folder.
    /// </summary>
    internal static class Engine
    {
        public static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static NodeTreeBuilder Create()
        {
            var builder = new NodeTreeBuilder(Folder);
            builder.Initalize();
            return builder;
        }

        /// <summary>
        /// Analyzes a formula that must pass the check.
        /// </summary>
        public static NodeTreeBuilder Analyze(string formula)
        {
            var builder = Create();
            Assert.True(builder.analyzeFormula(formula), formula + " : " + builder.ErrorInfo);
            return builder;
        }

        /// <summary>
        /// The value of a node as text, or "#" and the message of an ErrorNode.
        /// </summary>
        public static string Show(INode node)
        {
            if (node is ErrorNode) return "#" + ((ErrorNode)node).message;
            return Convert.ToString(((IValueNode)node).Value, CultureInfo.InvariantCulture);
        }

        public static string Eval(string formula)
        {
            return Show(Analyze(formula).Tree.eval());
        }
    }
}

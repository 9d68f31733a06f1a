/*
 * Hosts a WinForms window around one NodeTreeBuilder. On Load it builds the builder from DllPath,
 * subscribes to its parse-step event, hands it to the formula box and lists the loaded methods and
 * operators. Each time the formula box ends an evaluation, the collected parse steps are flushed
 * into one text box and both tree printouts are shown. The variable grid is rebuilt, keeping the
 * values typed for names that remain, and the step tree restarts from the new tree. Execute binds
 * the grid values into builder.Tree and evaluates it whole. Step binds them into stepTree and
 * replaces one node per click.
 */
using Formula;
using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FormulaDebugger
{
    /// <summary>
    /// 数式の構文解析木、変数、評価結果とステップ実行を表示するデバッガ画面です
    /// </summary>
    public class DebuggerForm : Form
    {
        /// <summary>
        /// 文法解析DLLの配置パスを取得、設定します
        /// </summary>
        public string DllPath { get; set; }

        /// <summary>
        /// Created only in the Load handler, from DllPath, and shared with formulaTextBox; Execute
        /// evaluates this builder's Tree, which holds the tree of the last analysis run through it.
        /// </summary>
        private NodeTreeBuilder builder;

        /// <summary>
        /// 解析中に通知された構文解析木（ステップ毎）
        /// </summary>
        private List<string> parseSteps = new List<string>();

        /// <summary>
        /// ステップ実行中の構文解析木
        /// </summary>
        private INode stepTree;

        /// <summary>
        /// Each control gets its field name as Name in InitializeComponent, so it can also be found
        /// through Controls.Find.
        /// </summary>
        private FormulaTextBox formulaTextBox;
        private TextBox errorTextBox;
        private TreeView functionTreeView;
        private TextBox functionInfoTextBox;
        private TextBox treeTextBox;
        private TextBox originalTreeTextBox;
        private TextBox parseStepTextBox;
        private TextBox stepTreeTextBox;
        private TextBox stepIdTextBox;
        private DataGridView variableGridView;
        private Button executeButton;
        private Button stepButton;
        private TextBox resultTextBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DebuggerForm()
        {
            InitializeComponent();
            // Builder setup waits for Load because DllPath is assigned after the constructor has
            // run.
            this.Load += DebuggerForm_Load;
        }

        /// <summary>
        /// WinForms docks the controls added last first. formulaTextBox and then errorTextBox
        /// therefore take the top edge, the function and variable panels take the sides, and the
        /// 2x2 tree grid, added first, fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            formulaTextBox = new FormulaTextBox { Name = "formulaTextBox", Dock = DockStyle.Top, Height = 48, Font = new Font(FontFamily.GenericMonospace, 12), ForeColor = Color.Black, BackColor = Color.White };
            errorTextBox = createTextBox("errorTextBox", false);
            errorTextBox.ForeColor = Color.Red;
            functionTreeView = new TreeView { Name = "functionTreeView" };
            functionTreeView.AfterSelect += functionTreeView_AfterSelect;
            functionInfoTextBox = createTextBox("functionInfoTextBox", true);
            functionInfoTextBox.Dock = DockStyle.Bottom;
            functionInfoTextBox.Height = 180;
            functionInfoTextBox.WordWrap = true;
            treeTextBox = createTextBox("treeTextBox", true);
            originalTreeTextBox = createTextBox("originalTreeTextBox", true);
            parseStepTextBox = createTextBox("parseStepTextBox", true);
            stepTreeTextBox = createTextBox("stepTreeTextBox", true);
            stepIdTextBox = createTextBox("stepIdTextBox", false);
            stepIdTextBox.Dock = DockStyle.Bottom;
            resultTextBox = createTextBox("resultTextBox", false);
            resultTextBox.Dock = DockStyle.Bottom;
            variableGridView = new DataGridView { Name = "variableGridView", AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            variableGridView.Columns.Add("variableName", "変数");
            variableGridView.Columns.Add("variableValue", "値");
            variableGridView.Columns[0].ReadOnly = true;
            executeButton = new Button { Name = "executeButton", Text = "実行" };
            executeButton.Click += executeButton_Click;
            stepButton = new Button { Name = "stepButton", Text = "ステップ" };
            stepButton.Click += stepButton_Click;

            var treeTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            for (var i = 0; i < 2; i++)
            {
                treeTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                treeTable.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            }
            treeTable.Controls.Add(createGroup("構文解析木", treeTextBox), 0, 0);
            treeTable.Controls.Add(createGroup("構文解析木（元の形）", originalTreeTextBox), 1, 0);
            treeTable.Controls.Add(createGroup("解析ステップ", parseStepTextBox), 0, 1);
            treeTable.Controls.Add(createGroup("ステップ実行", stepTreeTextBox), 1, 1);

            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            buttonPanel.Controls.Add(executeButton);
            buttonPanel.Controls.Add(stepButton);
            var variablePanel = new Panel { Dock = DockStyle.Right, Width = 280 };
            variablePanel.Controls.Add(createGroup("変数", variableGridView));
            variablePanel.Controls.Add(stepIdTextBox);
            variablePanel.Controls.Add(resultTextBox);
            variablePanel.Controls.Add(buttonPanel);

            var functionPanel = new Panel { Dock = DockStyle.Left, Width = 240 };
            functionPanel.Controls.Add(createGroup("関数", functionTreeView));
            functionPanel.Controls.Add(functionInfoTextBox);

            this.Text = "FormulaDebugger";
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(treeTable);
            this.Controls.Add(variablePanel);
            this.Controls.Add(functionPanel);
            this.Controls.Add(errorTextBox);
            this.Controls.Add(formulaTextBox);
        }

        /// <summary>
        /// Output boxes are read-only, monospace and unwrapped so the printouts' indent characters
        /// line up; only multiline boxes get scroll bars.
        /// </summary>
        private static TextBox createTextBox(string name, bool multiline)
        {
            return new TextBox { Name = name, ReadOnly = true, Multiline = multiline, WordWrap = false, ScrollBars = multiline ? ScrollBars.Both : ScrollBars.None, Dock = DockStyle.Top, Font = new Font(FontFamily.GenericMonospace, 9) };
        }

        /// <summary>
        /// The filled control is added before the label so the label docks to the top first and the
        /// control fills only the space below it.
        /// </summary>
        private static Panel createGroup(string title, Control control)
        {
            control.Dock = DockStyle.Fill;
            var panel = new Panel { Dock = DockStyle.Fill };
            panel.Controls.Add(control);
            panel.Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Height = 18 });
            return panel;
        }

        void DebuggerForm_Load(object sender, EventArgs e)
        {
            // Initalize must run before the function listing below, which reads the parser tables
            // that it fills.
            builder = new NodeTreeBuilder(DllPath);
            builder.Initalize();
            builder.OnStepParceFormula += builder_OnStepParceFormula;
            formulaTextBox.builder = builder;
            formulaTextBox.Initialize();
            formulaTextBox.OnEndEval += formulaTextBox_OnEndEval;

            // メソッドと演算子をシグネチャ毎に一覧にする
            var methods = builder.Parser.MethodTable.OrderBy(m => m.Key).Select(m => createFunctionNode(m.Key, m.Value));
            // OperatorTable maps one symbol to several node infos, such as "-" to MinusNode and
            // NegativeNode, so SelectMany yields one entry per info under the same symbol;
            // MethodTable has one info per name.
            var operators = builder.Parser.OperatorTable.OrderBy(o => o.Key).SelectMany(o => o.Value.Select(i => createFunctionNode(o.Key, i)));
            functionTreeView.Nodes.Add(new FunctionNode("メソッド", methods.ToArray()));
            functionTreeView.Nodes.Add(new FunctionNode("演算子", operators.ToArray()));
            functionTreeView.ExpandAll();
        }

        /// <summary>
        /// The sample instance in NodeInfo supplies Note and ArgCheckList, and the DLL path is the
        /// location of the assembly that holds the type. A null entry shows as "-" and an array
        /// type shows by its name, so sum lists "NumberNode[]".
        /// </summary>
        private static FunctionNode createFunctionNode(string signature, NodeInfo info)
        {
            var sample = (IFunctionNode)info.sample;
            return new FunctionNode(signature)
            {
                FunctionName = signature,
                DllPath = info.assembly.Location,
                Note = sample.Note,
                Argument = string.Join(", ", sample.ArgCheckList.Select(t => t == null ? "-" : t.Name))
            };
        }

        void functionTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every node added in the Load handler is a FunctionNode, the two group headers
            // included, so the cast holds.
            var node = (FunctionNode)e.Node;
            functionInfoTextBox.Text = string.Format("{0}\r\n引数: {1}\r\nDLL: {2}\r\n{3}", node.FunctionName, node.Argument, node.DllPath, node.Note);
        }

        void builder_OnStepParceFormula(object sender, EventArgs e)
        {
            // Runs during analysis, once for each step the builder reports, and keeps the printout
            // until the evaluation ends.
            parseSteps.Add(new NodeSplitterOriginalVisitor().visit(((NodeTreeBuilder.ParceStepEventArgs)e).Node));
        }

        void formulaTextBox_OnEndEval(object sender, EventArgs e)
        {
            var args = (FormulaTextBox.EndEvalEventArgs)e;
            errorTextBox.Text = args.IsError ? args.ErrorMessage : string.Empty;
            treeTextBox.Text = new NodeSplitterVisitor().visit(args.Node);
            originalTreeTextBox.Text = new NodeSplitterOriginalVisitor().visit(args.Node);
            // Steps are joined with blank lines and then cleared, so each evaluation shows only
            // its own steps; "1+2*3" gives two.
            parseStepTextBox.Text = string.Join("\r\n\r\n", parseSteps);
            parseSteps.Clear();

            // 入力済みの値は同じ変数名に引き継ぐ
            var values = variableGridView.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => r.Cells[1].Value);
            variableGridView.Rows.Clear();
            foreach (var name in args.VariableNameSet.OrderBy(n => n))
                variableGridView.Rows.Add(name, values.ContainsKey(name) ? values[name] : null);

            // Any half-stepped tree is dropped, and stepping restarts from the freshly analysed
            // tree.
            stepTree = args.Node;
            stepTreeTextBox.Text = treeTextBox.Text;
            stepIdTextBox.Text = string.Empty;
            resultTextBox.Text = string.Empty;
        }

        void executeButton_Click(object sender, EventArgs e)
        {
            // An ErrorNode result shows its message instead of a value.
            if (builder.Tree == null) return;
            bindVariables(builder.Tree);
            resultTextBox.Text = valueString(builder.Tree.eval());
        }

        void stepButton_Click(object sender, EventArgs e)
        {
            // 値ひとつになるまで１段ずつ置き換える
            if (stepTree == null || stepTree is IValueNode) return;
            // Variables are rebound before every step, so values edited between steps take effect.
            bindVariables(stepTree);
            var visitor = new StepExecuteVisitor();
            visitor.Execute(stepTree);
            // The visitor may replace the root itself, so the node it ends on becomes the new step
            // tree. For 1+2*3 the first click gives 1+6 and the second leaves the single value 7.
            stepTree = visitor.currentNode;

            // Passing the id of the node just made lets the splitter gather that node's line in
            // idString, shown under the tree.
            var splitter = new NodeSplitterVisitor { Id = visitor.replaceToId };
            stepTreeTextBox.Text = splitter.visit(stepTree);
            stepIdTextBox.Text = splitter.idString;
        }

        /// <summary>
        /// 入力された変数の値を構文解析木の変数に設定します
        /// </summary>
        private void bindVariables(INode tree)
        {
            // Commits a cell still being edited so that its value is read below.
            variableGridView.EndEdit();
            var manager = new VariableManager(tree);
            // loadVariable fills variableDictionary with the tree's variable names. Only names
            // found there take grid values, and setVariable writes them into the tree's variable
            // nodes.
            manager.loadVariable();
            foreach (DataGridViewRow row in variableGridView.Rows)
            {
                var name = (string)row.Cells[0].Value;
                if (manager.variableDictionary.ContainsKey(name))
                    manager.variableDictionary[name] = createValueNode(Convert.ToString(row.Cells[1].Value));
            }
            manager.setVariable();
        }

        /// <summary>
        /// 値の文字列から、パーサーと同じく値テーブルの正規表現に合う値ノードを作ります。合わなければ文字列です
        /// </summary>
        private IValueNode createValueNode(string text)
        {
            // The trimmed, upper-cased text is tried against each pattern key, and the first match
            // picks the value type. IsMatch succeeds on a match anywhere unless the pattern is
            // anchored. A matched node gets the trimmed text, not the upper-cased key, while
            // unmatched text becomes a WordNode with the text untrimmed.
            var keyword = text.Trim().ToUpper();
            var info = builder.Parser.ValueTable.Where(v => Regex.IsMatch(keyword, v.Key)).Select(v => v.Value).FirstOrDefault();
            var node = info == null ? new WordNode() : (IValueNode)info.assembly.CreateInstance(info.type.FullName);
            node.Value = info == null ? text : text.Trim();
            return node;
        }

        private static string valueString(INode node)
        {
            // Errors are checked first so they show their message; any other node that is not a
            // value node shows as empty text.
            if (node is ErrorNode) return ((ErrorNode)node).message;
            var value = node as IValueNode;
            return value == null ? string.Empty : Convert.ToString(value.Value);
        }
    }
}

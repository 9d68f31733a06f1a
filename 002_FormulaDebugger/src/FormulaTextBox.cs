using FormulaDebugger.Utility;
using Formula;
using Formula.Node;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FormulaDebugger
{
    /// <summary>
    /// Rich text box that reparses and recolours its formula on every edit, then raises OnEndEval
    /// with the parse result.
    /// </summary>
    public class FormulaTextBox : RichTextBox
    {
        /// <summary>
        /// 配置ファイルで定義されていた値を記憶しておくための変数です。
        /// </summary>
        private Font _DefaultFont { get; set; }

        private Color _DefaultForeColor { get; set; }

        private Color _DefaultBackColor { get; set; }

        public NodeTreeBuilder builder { get; set; }

        /// <summary>
        /// Raised after each reparse; its arguments are EndEvalEventArgs, with Node holding the
        /// parsed tree even when parsing failed.
        /// </summary>
        public event EventHandler OnEndEval;
        public FormulaTextBox()
        {
            dummyTextBox = new RichTextBox();
            dummyTextBox.TextChanged += dummyTextBox_TextChanged;
            this.TextChanged += _TextChanged;
        }
        /// <summary>
        /// Call after the designer has set colours and font; the reset in _TextChanged restores
        /// these captured values, so calling it earlier stores the wrong ones.
        /// </summary>
        public void Initialize()
        {
            _DefaultForeColor = this.ForeColor;
            _DefaultBackColor = this.BackColor;
            _DefaultFont = this.Font;
        }
        void _TextChanged(object sender, EventArgs e)
        {
            // Unhooked while the text is rewritten, because assigning Rtf below raises TextChanged
            // again and would otherwise recurse without end.
            this.TextChanged -= _TextChanged;
            var start = this.SelectionStart;
            dummyTextBox.SelectionStart = 0;
            // Selects one past the end so that the colour and font reset covers all existing text,
            // including the final character.
            dummyTextBox.SelectionLength = dummyTextBox.Text.Length + 1;
            dummyTextBox.ForeColor = _DefaultForeColor;
            dummyTextBox.BackColor = _DefaultBackColor;
            dummyTextBox.Font = _DefaultFont;
            this.ForeColor = _DefaultForeColor;
            this.BackColor = _DefaultBackColor;
            this.Font = _DefaultFont;
            // Setting the hidden box's text triggers dummyTextBox_TextChanged, which colours it;
            // its Rtf is then copied back so the visible box never flickers through partial
            // colouring.
            // Mono's Rtf ends the last line with a paragraph mark, which comes back as a trailing
            // line break; it is dropped so that breaks do not pile up at the end on every edit.
            dummyTextBox.Text = this.Text.TrimEnd('\n');
            this.Rtf = dummyTextBox.Rtf;
            // Rtf assignment moves the caret, so the position saved before the rewrite is put
            // back.
            this.SelectionStart = start;
            this.TextChanged += _TextChanged;
        }

        private RichTextBox dummyTextBox { get; set; }
        void dummyTextBox_TextChanged(object sender, EventArgs e)
        {
            // コンポーネントの初期化
            if (builder == null) return;
            // Restarts the colour cycle so the same formula gets the same colours on every
            // keystroke.
            ColorUtility.getInstance().Reset();

            var t = sender as RichTextBox;
            var formula = t.Text;

            // 数式解析開始
            var isSuccess = builder.analyzeFormula(formula, true);
            var node = builder.Tree;

            ColorSetVisitor.visit(t, node);
            var error = builder.ErrorInfo;
            if (!isSuccess)
            {
                // Positions are 1-based as in ColorSetVisitor, and the end position is inclusive,
                // hence the plus one; for a node spanning 3 to 5 the red selection is 3 characters.
                t.SelectionStart = error.ErrorNode.startPosition > 1 ? error.ErrorNode.startPosition - 1 : 0;
                t.SelectionLength = error.ErrorNode.endPosition - error.ErrorNode.startPosition + 1;
                t.SelectionColor = Color.Red;
            }

            VariableManager manager = new VariableManager(node, null);
            manager.loadVariable();
            // Variable names as a set, so a name used several times appears once.
            HashSet<string> nameSet = new HashSet<string>(manager.variableDictionary.Keys);

            if (OnEndEval != null)
                OnEndEval(this,
                    new EndEvalEventArgs()
                    {
                        IsError = (isSuccess == false),
                        ErrorMessage = error == null ? null : error.ErrorMessage,
                        ErrorNode = error == null ? null : error.ErrorNode,
                        Formula = formula,
                        VariableNameSet = nameSet,
                        Node = node
                    });
        }

        public class EndEvalEventArgs : EventArgs
        {
            public bool IsError { get; set; }
            public INode ErrorNode { get; set; }
            public string ErrorMessage { get; set; }
            public string Formula { get; set; }
            public HashSet<string> VariableNameSet { get; set; }
            public INode Node { get; set; }
        }
    }
}

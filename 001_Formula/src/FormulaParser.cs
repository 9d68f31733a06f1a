/*
 * Builds a syntax tree from the Word stream in one left-to-right pass, without applying
 * precedence. Each operator takes the tree built so far as its left argument, and values and
 * methods are appended to the Args of the current root when it is a function node. Node classes
 * come from the three lookup tables and are created by type name from their assemblies. An opening
 * bracket hands the same stream to a nested parser that returns at the matching closing bracket.
 * Values that match no pattern become VariableNodes collected in VariableList.
 */
using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Formula
{
    /// <summary>
    /// 数式パーサークラス
    /// </summary>
    public class FormulaParser
    {
        /// <summary>
        /// 演算子のテーブルを取得、設定します
        /// </summary>
        public IDictionary<string, List<NodeInfo>> OperatorTable;

        /// <summary>
        /// メソッドテーブルを取得、設定します
        /// </summary>
        public IDictionary<string, NodeInfo> MethodTable;

        /// <summary>
        /// 値テーブルを取得、設定します
        /// </summary>
        public IDictionary<string, NodeInfo> ValueTable;

        /// <summary>
        /// 数式を取得、設定します
        /// </summary>
        public IEnumerator<Word> Formula { get; set; }

        /// <summary>
        /// 最後のノードを取得、設定します
        /// </summary>
        public INode LastNode { get; set; }

        /// <summary>
        /// 変数のリストを取得、設定します
        /// </summary>
        public List<VariableNode> VariableList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormulaParser()
        {
            // OperatorTable and MethodTable are keyed by lower-case signatures. An operator symbol
            // maps to a list because one symbol may have both a prefix and an infix form.
            // ValueTable keys are regular expressions.
            OperatorTable = new System.Collections.Concurrent.ConcurrentDictionary<string, List<NodeInfo>>();
            MethodTable = new System.Collections.Concurrent.ConcurrentDictionary<string, NodeInfo>();
            VariableList = new List<VariableNode>();
            ValueTable = new System.Collections.Concurrent.ConcurrentDictionary<string, NodeInfo>();
        }

        /// <summary>
        /// 構文解析を行います
        /// </summary>
        /// <returns>ルートとなるノードを返却します</returns>
        public INode parse()
        {
            INode root = null;
            LastNode = null;

            while (Formula.MoveNext())
            {
                var block = Formula.Current;
                // Spaces arrive from the reader as separate words and are skipped here. A quoted
                // block is kept even when it is empty or blank.
                if (block.word == null || (!block.isBlock && string.IsNullOrWhiteSpace(block.word)) )
                    continue;

                // Lower-casing makes operator and method lookups case-insensitive against the
                // lower-cased keys. Value patterns instead see the upper-cased word further below.
                var normalizeWord = block.word.ToLower();
                if (! block.isBlock ) normalizeWord = normalizeWord.Trim();

                INode target = null;

                //演算子の確認
                if (!block.isBlock && OperatorTable.ContainsKey(normalizeWord))
                {
                    //LetfNodeありなし両方でチェックする
                    var operatorNodeInfo = OperatorTable[normalizeWord].Where( a => ((IOperatorNode)a.sample).IsPermitLeftNodeBlank == 
                        ( LastNode == null || (LastNode is IOperatorNode && ! (LastNode is IBracketNode) ) ) ).SingleOrDefault();

                    // A symbol can have both a prefix and an infix form. The prefix form is chosen
                    // when nothing precedes it or the previous node is an operator other than a
                    // bracket, e.g. the second minus in 1 - -2 or the minus in round(1,-2). If no
                    // form matches, the first registered one is used.
                    operatorNodeInfo = operatorNodeInfo ?? OperatorTable[normalizeWord][0];

                    // A new instance is created for each occurrence; the sample in NodeInfo only
                    // serves to pick the form. The SingleOrDefault above throws if two forms of a
                    // symbol give the same IsPermitLeftNodeBlank.
                    target = (INode)operatorNodeInfo.assembly.CreateInstance(operatorNodeInfo.type.FullName);
                    target.startPosition = block.startPosition;
                    target.endPosition = block.endPosition;
                    // LastNode decides between prefix and infix form for the next operator, so it
                    // is set before any return below. The caller of a nested parser reads that
                    // parser's LastNode to set the closing end of its bracket.
                    LastNode = target;

                    if (target is IBracketNode)
                    {
                        if (((IBracketNode)target).OpenBracket == normalizeWord)
                        {
                            //開始括弧という事はインデックス演算子とかでしかありえない
                            var bracketParser = new FormulaParser();
                            // An opening bracket parses its contents with a nested parser sharing
                            // the same tables, word stream and variable list. The outer loop
                            // therefore resumes after the matching closing bracket.
                            bracketParser.MethodTable = MethodTable;
                            bracketParser.OperatorTable = OperatorTable;
                            bracketParser.ValueTable = ValueTable;
                            bracketParser.Formula = Formula;
                            bracketParser.VariableList = VariableList;
                            var bracketRoot = bracketParser.parse();
                            //最終ノード位置によって左の括弧は位置を記録していくので、子の最終ノード位置が変わったら親も変わる
                            if (bracketParser.LastNode != null) target.endPosition = bracketParser.LastNode.endPosition;

                            //再帰処理なので範囲外の括弧にあたったら戻る
                            ((IBracketNode)target).Args.Add(bracketRoot);
                            // Empty brackets leave a null entry in Args, because bracketRoot is
                            // null when the closing bracket comes first.
                            if (bracketRoot != null) bracketRoot.ParentNode = target;

                            // Example 1 + round(2): root is the round node, whose parent is the
                            // plus node. The bracket is added to round's Args, and root climbs
                            // back to the plus node, so later operators wrap the whole sum.
                            if (root == null) root = target;
                            else if (root is IFunctionNode)
                            {
                                ((IFunctionNode)root).Args.Add(target);
                                target.ParentNode = root;
                            }

                            if (root.ParentNode != null)
                                root = root.ParentNode;

                            continue;
                        }


                        // At top level, a closing bracket also ends parsing, and words after it
                        // are not read.
                        if (((IBracketNode)target).CloseBracket == normalizeWord )
                        {
                            //右辺が設定されていない場合はブランクをセットし終了
                            if (root is IOperatorNode && ((IOperatorNode)root).getRightNode() == null) ((IOperatorNode)root).setRightNode(new Node.Impl.BlankNode());

                            return root;
                        }

                    }

                }

                if (target != null)
                {
                    // When an operator directly follows another, as in 1 + * 2, the first still
                    // lacks its right operand, so it gets a BlankNode there.
                    if (root is IOperatorNode)
                    {
                        //右辺が設定されていない場合はブランクをセットする
                        if (((IOperatorNode)root).getRightNode() == null) ((IOperatorNode)root).setRightNode(new Node.Impl.BlankNode());
                    }

                    
                    //演算子は同クラスの場合基本的に左辺からみる
                    //例）引き算・割り算は左辺から装飾する  1 - 2 -3 -> ( 1 - 2 ) - 3から解釈
                    ((AbstractOperatorNode)target).Args.Add(root);
                    // Example 1 + 2 * 3: the star takes the plus node as its left argument, giving
                    // (1 + 2) * 3 at this stage, and NodeTreeBuilder then runs
                    // PriorityChangeVisitor over the tree. For a prefix form at the start, root is
                    // null, so the left argument is null.
                    if (root != null) root.ParentNode = target;
                    root = target;
                }
                else
                {
                    //メソッドかどうか確認
                    if (!block.isBlock && MethodTable.ContainsKey(normalizeWord))
                    {
                        // NodeTreeBuilder does not reserve method names in the reader, so a name
                        // reaches here only as a whole word set apart by spaces, operators or
                        // brackets.
                        var methodNodeInfo = MethodTable[normalizeWord];
                        target = (INode)methodNodeInfo.assembly.CreateInstance(methodNodeInfo.type.FullName);
                        target.startPosition = block.startPosition;
                        target.endPosition = block.endPosition;
                    }
                    
                    //一見して判別不能な場合
                    if (target == null)
                    {

                        //BlockReaderで設定されたものはブロック式
                        if (block.isBlock)
                        {
                            // A quoted block always becomes a WordNode holding the text between
                            // the quotes, with case and spaces kept.
                            target = new WordNode();
                            ((AbstractValueNode)target).Value = block.word;
                        }
                        else
                        {
                            // Patterns are tried against the trimmed upper-case word in the
                            // dictionary's enumeration order, and the first match wins. If two
                            // patterns match the same word, that order decides the class. The
                            // stored Value keeps the original case.
                            var keyword = block.word.Trim().ToUpper();

                            //値の種類分探す
                            foreach (var curkey in ValueTable)
                            {
                                //正規表現で照合する
                                if (Regex.IsMatch(keyword, curkey.Key))
                                {
                                    target = (INode)curkey.Value.assembly.CreateInstance(curkey.Value.type.FullName);
                                    break;
                                }
                            }

                            if(target==null)
                            {
                                //値が何かわからない場合は変数とみなす
                                target = new VariableNode();
                                // Each occurrence adds a new VariableNode, so a name used twice
                                // appears twice in VariableList.
                                VariableList.Add((VariableNode)target);
                            }

                            //文字の有無に限らずトリム
                            ((AbstractValueNode)target).Value = block.word.Trim();
                        }
                    }

                    // Value nodes get their positions here; method nodes already had theirs set
                    // above.
                    target.startPosition = block.startPosition;
                    target.endPosition = block.endPosition ;

                    //値のノード、演算子のノードはメソッドの引数になれる
                    if (root != null && root is IFunctionNode)
                    {
                        ((IFunctionNode)root).Args.Add(target);
                        target.ParentNode = root;
                    }

                    //演算子のノード、関数の場合はターゲットを最初から掴んでいる
                    if (root == null || target is IFunctionNode)
                        root = target;

                    // Once LastNode is a value, a following symbol that has both forms is read in
                    // its infix form.
                    LastNode = target;
                }
            }

            //右辺が設定されていない場合はブランクをセットし終了
            if (root is IOperatorNode && ((IOperatorNode)root).getRightNode() == null) ((IOperatorNode)root).setRightNode(new Node.Impl.BlankNode());

            // For input ending in an operator, such as 1 +, the plus has just been given a
            // BlankNode right side and is returned as the root.
            return root;
            
        }
    }
}

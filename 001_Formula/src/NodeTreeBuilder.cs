/*
 * Connects the parts of the formula pipeline, and Initalize must run before analyzeFormula.
 * Initalize loads INode classes from DllPath and creates the FormulaReader, a BlockReader over it
 * and a FormulaParser reading that. It then registers each class under its signatures or its
 * pattern. analyzeFormula parses one string and repeats parent linking and priority changes until
 * nothing changes. It then widens positions and optionally checks the tree. OnStepParceFormula
 * receives the tree after parsing and after every change.
 */
using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Formula
{
    /// <summary>
    /// プラグインスタイルで各処理を結合する、ワーカークラス
    /// </summary>
    public class NodeTreeBuilder : IDisposable
    {
        /// <summary>
        /// ステップ毎の構文解析ツリーを描画するイベントハンドルを設定します
        /// </summary>
        public event EventHandler OnStepParceFormula;

        /// <summary>
        /// 構文解析木を取得、設定します
        /// </summary>
        public INode Tree { get; set; }

        /// <summary>
        /// DLLのパスを取得、設定します
        /// </summary>
        public string DllPath { get; set; }

        /// <summary>
        /// Readerを取得、設定します
        /// </summary>
        public FormulaReader Reader { get; set; }

        /// <summary>
        /// Parserを取得、設定します
        /// </summary>
        public FormulaParser Parser { get; set; }

        /// <summary>
        /// エラー情報を取得、設定します
        /// </summary>
        public FormulaCheckVisitor.ErrorInformation ErrorInfo { get; set; }

        /// <summary>
        /// 各解析処理を複合させて、式を解析する
        /// </summary>
        /// <returns>エラーがなければtrue</returns>
        public bool analyzeFormula(string formula , bool isCheckError = true)
        {
            Tree = null;
            ObjectIdUtility.getInstance().reset();

            // The reader, block reader and parser are reused between calls; rewinding the reader
            // and giving it the new text restarts the word stream.
            Reader.Reset();
            Reader.formula = formula;

            var root = Parser.parse();

            if ( OnStepParceFormula != null)
            {
                OnStepParceFormula(this , new ParceStepEventArgs() {  Formula = formula , Node = root  });
            }

            while (true)
            {
                // Parents are set again before every priority pass because the previous pass may
                // have moved nodes. Afterwards root is taken from getRootNode, as the old root may
                // no longer be at the top.
                var p = new ParentSetVisitor();
                p.currentNode = root;
                p.visit();

                var v = new PriorityChangeVisitor();
                v.currentNode = root;
                var isChanged = v.visit();
                // The loop ends only when a pass reports no change.
                if (!isChanged) break;

                root = root.getRootNode();

                if (OnStepParceFormula != null)
                {
                    OnStepParceFormula(this, new ParceStepEventArgs() { Formula = formula, Node = root });
                }
            }

            //中身が増えたり減ったりするので、アレ込みで位置を再計算する
            PositionSetVisitor.updatePosition(root);

            // Tree is set before the check, so it holds the result even when false is returned.
            // ErrorInfo is written only when an error is found.
            Tree = root;

            //構造チェックを行う
            if ( isCheckError )
            { 
                var n = new FormulaCheckVisitor();
                n.TargetNode = root;
                if ( n.isError())
                {
                    ErrorInfo = n.ErrorInfo;
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NodeTreeBuilder( string dllPath )
        {
            DllPath = dllPath;
        }

        /// <summary>
        /// リソース解放処理を行います
        /// </summary>
        public void Dispose()
        {
            if (Reader != null) Reader.Dispose();
        }

        /// <summary>
        /// 文法解析DLLから各クラスの設定を行います
        /// </summary>
        public void Initalize()
        {
            var loader = new DllLoader { DllPath = DllPath };
            loader.Load();
            Console.Write(loader.ToString());

            Reader = new FormulaReader();
            Reader.reserved.Add(" ");                     //理由：FormulaReaderで持ってみる

            var breader = new BlockReader();
            breader.target = Reader;
            // The block reader uses the same escape and block signature as the reader. initialize
            // at the end of this method reserves both, so each arrives as a token of its own.
            breader.escapeSequence = Reader.escapeSequence;
            breader.blockSignature = Reader.blockSignature;

            Parser = new FormulaParser();
            Parser.Formula = breader;

            //ブロックサインとエスケープシーケンスは返還対象から除くため無視する
            foreach (var i in loader.DllTable)
            {
                //演算子、メソッド、値のクラス毎にParserにセットしていく
                if (i.Key.GetInterface(typeof(IValueNode).FullName) != null && !i.Key.IsAbstract)
                {
                    // The parser creates VariableNode, WordNode and BlankNode itself; these, and
                    // ErrorNode, are kept out of pattern matching.
                    if (i.Key == typeof(VariableNode) || i.Key == typeof(ErrorNode) || i.Key == typeof(WordNode) || i.Key == typeof(BlankNode)) continue;
                    var r = (IValueNode)i.Value.CreateInstance(i.Key.FullName);
                    // Each value class is keyed by its Regex pattern. Add throws on a duplicate
                    // key, so two value classes with the same pattern cannot both be registered.
                    Parser.ValueTable.Add(r.Regex, new NodeInfo { assembly = i.Value, sample = r, type = i.Key });
                }
                else if (i.Key.GetInterface(typeof(IFunctionNode).FullName) != null && !i.Key.IsAbstract)
                {
                    var r = (IFunctionNode)i.Value.CreateInstance(i.Key.FullName);
                    // Operator symbols become reserved words, so the reader splits them out even
                    // without spaces, as in 1+2. Method names are not reserved and need a space,
                    // bracket or operator beside them.
                    if (r is IOperatorNode)
                    {
                        //予約語で演算子の記号を追加する
                        foreach (var s in r.Signature) Reader.reserved.Add(s.ToLower());
                    }

                    if (i.Key.GetInterface(typeof(IMethodNode).FullName) != null)
                    {
                        // A method signature can belong to one class only, since Add throws on a
                        // duplicate.
                        foreach (var s in r.Signature)
                            Parser.MethodTable.Add(s.ToLower(), new NodeInfo { type = i.Key, assembly = i.Value, sample = r });
                    }
                    else if (i.Key.GetInterface(typeof(IOperatorNode).FullName) != null)
                    {
                        foreach (var s in r.Signature)
                        {
                            // Several classes may share an operator symbol, such as a prefix and
                            // an infix form, and the parser picks between them by
                            // IsPermitLeftNodeBlank.
                            if (!Parser.OperatorTable.ContainsKey(s.ToLower())) Parser.OperatorTable.Add(s.ToLower(), new List<NodeInfo>());
                            Parser.OperatorTable[s.ToLower()].Add(new NodeInfo { type = i.Key, assembly = i.Value, sample = r });
                        }
                    }
                    else
                    {
                        // Function classes that are neither methods nor operators are not
                        // registered.
                        continue;
                    }
                }
            }
            // The escape and block signatures are reserved last, so they are split from
            // surrounding text like operators.
            Reader.initialize();
        }

        /// <summary>
        /// ステップ毎に解析したツリーを通知する為のイベント
        /// </summary>
        public class ParceStepEventArgs : EventArgs
        {
            /// <summary>
            /// 解析中の数式を取得、設定します
            /// </summary>
            public string Formula { get; set; }
            
            /// <summary>
            /// 解析中の構文木を取得、設定します
            /// </summary>
            public INode Node { get; set; }
        }
    }
}

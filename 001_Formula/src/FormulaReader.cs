/*
 * Splits the formula string into tokens, each either a run of ordinary characters or a reserved
 * word matched longest-first. NodeTreeBuilder fills reserved with a space and the operator
 * symbols, and initialize appends the escape and block signatures. Position counts the characters
 * consumed, and BlockReader reads it to place each word. The reader is its own single-pass
 * enumerator, and Reset rewinds it to the start of formula.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Formula
{
    /// <summary>
    /// 文法を読み込むクラスです
    /// </summary>
    public class FormulaReader : IEnumerator<string>, IEnumerable<string>
    {
        /// <summary>
        /// 解析済みの文字列の長さを取得、設定します
        /// </summary>
        private int position = 0;

        /// <summary>
        /// 解析の対象となる予約語を取得、設定します
        /// </summary>
        public List<string> reserved { get; set; }

        /// <summary>
        /// 数式を取得、設定します
        /// </summary>
        public string formula { get; set; }

        #region IEnumeratorから継承

        /// <summary>
        /// 現在の文字列を取得、設定します
        /// </summary>
        private string current;

        /// <summary>
        /// エスケープシーケンスを取得、設定します
        /// </summary>
        public string escapeSequence { get; set; }

        /// <summary>
        /// ブロックのサインを取得、設定します
        /// </summary>
        public string blockSignature { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormulaReader()
        {
            reserved = new List<string>();                      //理由：BlockReaderから加工したもので取り直しているので初期化
            // By default a backslash escapes and a double quote delimits blocks; NodeTreeBuilder
            // copies both values into its BlockReader.
            escapeSequence = "\\";
            blockSignature = "\"";
            Reset();
        }

        /// <summary>
        /// 初期化処理を行います
        /// </summary>
        public void initialize()
        {
            reserved.Add(escapeSequence);
            reserved.Add(blockSignature);
        }

        /// <summary>
        /// 現在の解析位置を取得します
        /// </summary>
        public int Position
        {
            // Position points just past the current token, so it equals the 1-based index of the
            // token's last character.
            get { return position; }
        }

        /// <summary>
        /// 現在の文字列の値を取得します
        /// </summary>
        public string Current
        {
            get { return current; }
        }

        /// <summary>
        /// 解析処理の実態
        /// </summary>
        /// <returns>解析できたの有無</returns>
        public bool MoveNext()
        {
            //読み込んだ文字列を格納するコレクション
            var sb = new StringBuilder();
            var result = false;

            //末尾になっていない場合は実行継続
            while( position < formula.Length)
            {
                char c = formula[position++];

                //読み込んだ文字列が予約語に一致する項目が存在するかチェック
                if ( reserved.Contains( c.ToString() ))
                {
                    // The symbol grows one character at a time while the longer string is still
                    // reserved. With < and <= reserved, <=1 yields <=. A symbol can only start at
                    // a character that is reserved on its own.
                    var symbol = new StringBuilder();
                    symbol.Append(c);

                    //予約語に一致しなくなるまで検索を続ける
                    while (position < formula.Length)
                    {
                        symbol.Append(formula[position++]);
                        if (!reserved.Contains(symbol.ToString()))
                        {
                            // The character that broke the match is given back so the next call
                            // reads it. At end of input nothing is removed, because the last
                            // appended character still matched.
                            position--;
                            symbol.Remove(symbol.Length - 1, 1);
                            break;
                        }
                    }

                    //上記が終わった直後、読み込んでいた文字がなかったら
                    //予約語で区切ったとみなして解析終了
                    if (string.IsNullOrEmpty(sb.ToString()))
                    {
                        current = symbol.ToString();
                    }
                    else
                    {
                        //文字があったら
                        current = sb.ToString();
                        // Text read before the symbol is returned first, and position rewinds over
                        // the symbol. For 12+3 the first call returns 12 with position 2, the next
                        // returns + with position 3.
                        position -= symbol.Length;
                    }

                    result = true;

                    break;
                }

                //予約語がなかったら読み込んでいる文字をStringBuilderに足し込んでいく
                sb.Append(c);
                current = sb.ToString();
                result = true;
            }

            // At end of input with nothing read, the result is false and Current keeps the
            // previous token.
            return result;
        }

        /// <summary>
        /// 解析ポジションを初期化します
        /// </summary>
        public void Reset()
        {
            // Only the position is cleared; formula and reserved keep their values.
            position = 0;
        }
        #endregion

        /// <summary>
        /// コレクションを取得します
        /// </summary>
        /// <returns>コレクションを取得します</returns>
        public IEnumerator<string> GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// コレクションを取得します
        /// </summary>
        /// <returns>コレクションを取得します</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// リソース解放処理を行います
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// 現在の文字列を取得します
        /// </summary>
        object IEnumerator.Current
        {
            get { return current; }
        }
    }
}

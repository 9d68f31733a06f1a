/*
 * Groups the string tokens of a FormulaReader into Word values for the parser. Outside quotes,
 * each MoveNext call yields one token. From a block signature to the next unescaped one, every
 * token in between, spaces included, is joined into one Word flagged isBlock. An escape token
 * makes the token after it literal. Positions are read from the reader after each token, so the
 * target must be a FormulaReader whenever a block signature appears.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Formula
{
    /// <summary>
    /// 文字列からブロック単位で取得するクラスです
    /// </summary>
    public class BlockReader : IEnumerator<Word>, IEnumerable<Word>
    {
        /// <summary>
        /// 現在のワード
        /// </summary>
        private Word current;

        /// <summary>
        /// 現在のワードを取得します
        /// </summary>
        public Word Current
        {
            get { return current; }
        }

        /// <summary>
        /// 対象となるリーダを取得、設定します
        /// </summary>
        public IEnumerator<string> target { get; set; }

        /// <summary>
        /// ブロックのサインを取得、設定します
        /// </summary>
        public string blockSignature { get; set; }

        /// <summary>
        /// エスケープシーケンスを取得、設定します
        /// </summary>
        public string escapeSequence { get; set; }

        object IEnumerator.Current
        {
            get { return current; }
        }

        /// <summary>
        /// 次に読み込みます
        /// </summary>
        /// <returns>読み込めていたらtrue</returns>
        public bool MoveNext()
        {
            var result = false;
            var isBlocking = false;
            var sb = new StringBuilder();
            // startPosition stays -1 until the first token or an opening signature sets it.
            // Positions are 1-based and inclusive because Position counts the characters consumed.
            // For example, for 12+3 the word 12 gets start 2-2+1 = 1 and end 2.
            var startPosition = -1;
            var endPosition = 0;
            var isBlock = false;

            while (target.MoveNext())
            {
                var escaped = false;
                // The escape token itself is dropped and the following token is taken as it is. An
                // escaped block signature is therefore appended as text instead of opening or
                // closing a block.
                if (target.Current == escapeSequence)
                {
                    escaped = true;
                    target.MoveNext();
                }

                if (!escaped && target.Current == blockSignature)
                {
                    //ブロック単位の場合
                    isBlocking = !isBlocking;
                    isBlock = true;

                    // A block's span covers its quotes. For a four-character formula made of a
                    // quote, ab and a quote, the opening quote leaves Position 1 and the closing
                    // one Position 4, so the word ab gets start 1 and end 4.
                    if (isBlocking )
                        startPosition = ((FormulaReader)target).Position;
                    else
                        endPosition = ((FormulaReader)target).Position;
                }
                else
                {
                    if (startPosition < 0 && target is FormulaReader)
                        startPosition = ((FormulaReader)target).Position - target.Current.Length +1;

                    sb.Append(target.Current);
                }

                if (target is FormulaReader && endPosition < ((FormulaReader)target).Position)
                    endPosition = ((FormulaReader)target).Position;

                result = true;

                // Outside a block one token is a complete word, so the loop stops. Inside a block
                // it continues to the closing signature, or to the end of input if there is none.
                if (!isBlocking)
                {
                    break;
                }
            }

            // current is replaced even when nothing was read, which leaves an empty Word with
            // start -1 and end 0.
            current = new Word();
            current.isBlock = isBlock;
            current.startPosition = startPosition;
            current.endPosition = endPosition;
            current.word = sb.ToString();

            return result;
        }

        /// <summary>
        /// リーダをリセットします
        /// </summary>
        public void Reset()
        {
            if (target != null) target.Reset();
        }

        /// <summary>
        /// コレクションを取得します
        /// </summary>
        /// <returns>コレクションを取得します</returns>
        public IEnumerator<Word> GetEnumerator()
        {
            // The reader is its own enumerator, so enumeration is single-pass and shares its
            // position with every other user of this instance. GetEnumerator does not rewind it.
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
    }
}

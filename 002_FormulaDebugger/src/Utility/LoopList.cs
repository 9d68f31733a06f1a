using System.Collections.Generic;

namespace FormulaDebugger.Utility
{
    /// <summary>
    /// 末尾の次は先頭に戻って要素を返し続けるリストです
    /// </summary>
    public class LoopList<T>
    {
        /// <summary>
        /// 現在の位置。Reset直後は先頭の手前
        /// </summary>
        private int index = -1;

        /// <summary>
        /// 要素のリストを取得、設定します
        /// </summary>
        public List<T> list { get; set; }

        /// <summary>
        /// 現在の要素を取得します
        /// </summary>
        public T Current
        {
            get { return list[index]; }
        }

        /// <summary>
        /// 次の要素に進みます。末尾の次は先頭に戻ります
        /// </summary>
        /// <returns>常にtrue</returns>
        public bool MoveNext()
        {
            index = (index + 1) % list.Count;
            return true;
        }

        /// <summary>
        /// 先頭の手前に戻します
        /// </summary>
        public void Reset()
        {
            index = -1;
        }
    }
}

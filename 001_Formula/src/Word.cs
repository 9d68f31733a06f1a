namespace Formula
{
    /// <summary>
    /// BlockReaderが読み込んだ１単語です
    /// </summary>
    public class Word
    {
        /// <summary>
        /// 単語の文字列を取得、設定します
        /// </summary>
        public string word { get; set; }

        /// <summary>
        /// 引用符で囲まれたブロックかを取得、設定します
        /// </summary>
        public bool isBlock { get; set; }

        /// <summary>
        /// 開始位置を取得、設定します
        /// </summary>
        public int startPosition { get; set; }

        /// <summary>
        /// 終了位置を取得、設定します
        /// </summary>
        public int endPosition { get; set; }
    }
}

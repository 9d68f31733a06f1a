namespace Formula.Node
{
    /// <summary>
    /// Treated by ArrayVisitor as a wrapper whose first argument is the content.
    /// </summary>
    public interface IBracketNode : IOperatorNode, IFunctionNode, INode 
    {
        /// <summary>
        /// 開始記号
        /// </summary>
        string OpenBracket { get;}

        /// <summary>
        /// 終了記号
        /// </summary>
        string CloseBracket { get;}
    }
}

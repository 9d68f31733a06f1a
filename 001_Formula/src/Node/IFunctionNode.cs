using System;
using System.Collections.Generic;

namespace Formula.Node
{
    /// <summary>
    /// 数値計算式の関数ノードのインターフェース
    /// </summary>
    public interface IFunctionNode : INode
    {
        /// <summary>
        /// 関数のシグネチャ
        /// </summary>
        string[] Signature { get; }

        /// <summary>
        /// ターミナルノードを格納するリスト
        /// </summary>
        List<INode> Args { get; }

        /// <summary>
        /// 引数定義
        /// </summary>
        Type[] ArgCheckList { get;}
        
        /// <summary>
        /// 返却値定義
        /// </summary>
        Type ReturnNode { get;}

        /// <summary>
        /// 説明文
        /// </summary>
        string Note { get; }
    }
}

/*
 * Variable leaf whose eval() returns the value node stored under its Value text in
 * variableDictionary, which VariableManager.setVariable assigns.
 */
using System;
using System.Collections.Generic;
using Formula.Node.Impl;

namespace Formula.Node
{
    /// <summary>
    /// 変数ノード
    /// </summary>
    public class VariableNode : AbstractValueNode
    {
        /// <summary>
        /// ノードの指す値（定数か変数）を返却する
        /// </summary>
        /// <returns></returns>
        public override INode eval()
        {
            // An unknown name throws ArgumentException, and the dictionary must already be set or
            // the lookup itself fails.
            if (!variableDictionary.ContainsKey(Value.ToString()))
            {
                throw new ArgumentException(string.Format("変数[{0}]が定義されていません。",Value.ToString()));
            }

            return this.variableDictionary[ Value.ToString()] ;
        }

        public override string ToString()
        {
            return string.Format("{0}:[V:{1}-{2}] {3}", nodeId, startPosition, endPosition, Value);
        }

        public IDictionary<string, IValueNode> variableDictionary { get; set; }
    }
}

/*
 * Base for leaf nodes holding a single object value, which eval() returns unchanged as the node
 * itself. getDecimal and getBoolean convert that value: the decimal by parsing its string form,
 * the boolean through a chain of type and text checks.
 */
using System;

namespace Formula.Node
{
    /// <summary>
    /// 値ノード・基底クラス（数値・文字列）
    /// </summary>
    public abstract class AbstractValueNode : AbstractNode, IValueNode
    {
        /// <summary>
        /// 値（代入用）
        /// </summary>
        public virtual object Value 
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// 正規化表現
        /// </summary>
        public virtual string Regex { get; }

        /// <summary>
        /// eval()
        /// </summary>
        /// <returns></returns>
        public override INode eval()
        {
            return this;
        }

        /// <summary>
        /// 数値を返却する.
        /// 存在しない場合は null
        /// </summary>
        /// <returns></returns>
        public virtual decimal? getDecimal()
        {
            if (value == null)
                return null;

            decimal result;
            // Parses the string form, so a decimal, an int or text such as "3.5" all convert,
            // while "abc" yields null; parsing follows the current culture.
            if (Decimal.TryParse(value.ToString(), out result))
                return result;
                
            return null;
        }

        /// <summary>
        /// 真偽値を返却する.
        /// 存在しない場合は false
        /// </summary>
        /// <returns></returns>
        public virtual bool getBoolean()
        {
            if (value == null)
                return false;

            if(value is bool)
                return (bool)value;

            // Empty or whitespace-only text counts as false before any parsing is tried.
            if (string.IsNullOrWhiteSpace(value.ToString()))
                return false;

            if(value is decimal)
                return ((decimal)value == 0 ? false:true);

            bool result;
            if (bool.TryParse(value.ToString(), out result))
                return result;

            // Text that is neither a boolean word nor exactly "0" is true, e.g. "abc" gives true
            // and the string "0.0" gives true, while a decimal 0.0 was already false above.
            return (value.ToString() == "0" ? false : true);
        }

        /// <summary>
        /// 値
        /// </summary>
        public object value;
    }
}

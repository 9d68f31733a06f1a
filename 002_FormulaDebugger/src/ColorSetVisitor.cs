using Formula.Node;
using System.Windows.Forms;

using System.Drawing;
using Collections=System.Collections;
using FormulaDebugger.Utility;

namespace FormulaDebugger {
    public class ColorSetVisitor {
        
        public static void visit(RichTextBox targetTextBox, INode targetNode) {
            if(null==targetNode || targetNode is Formula.Node.Impl.BlankNode ) return ;
            Color tColor = Color.Black;
            bool italCommand = false;
            bool boldCommand = false;
            if (targetNode is IBracketNode) {
                // Each bracket node draws the next rotating color, so the color depends on the
                // order in which nodes are visited.
                tColor = ColorUtility.getInstance().getNextColor();
                boldCommand = true;
                italCommand = false;
            } else if (targetNode is ISeparatorNode) {
            } else if (targetNode is IOperatorNode) {
                tColor = Color.Blue;
                italCommand = false;
                boldCommand = false;
            } else if (targetNode is IMethodNode) {
                tColor = Color.Blue;
                italCommand = false;
                boldCommand = true;
            } else if (targetNode is Formula.Node.Impl.WordNode) {
                tColor = Color.Black;
                italCommand = false;
                boldCommand = true; 
            } else if (targetNode is VariableNode)  {
                italCommand = true;
                boldCommand = true;
                tColor = Color.Green;
            } else if (targetNode is IValueNode)
            {
                italCommand = false;
                boldCommand = false;
            } 
            
            // Positions are treated as 1-based and converted to the box's 0-based index. A start
            // of 0 or 1 both map to 0, so nothing goes negative.
            targetTextBox.SelectionStart = targetNode.startPosition > 1 ? targetNode.startPosition - 1 : 0;
            // Both ends are inclusive, so a node spanning 3 to 5 selects 3 characters.
            targetTextBox.SelectionLength = targetNode.endPosition - targetNode.startPosition + 1;
            Font orginalFont = targetTextBox.SelectionFont;
            
            targetTextBox.SelectionColor = tColor;
            // The new font keeps the family and size of the selected text and replaces only the
            // style. Unflagged nodes end up regular. One font is made per node.
            Font toverFont;
            if (boldCommand & italCommand) toverFont = new Font(orginalFont.FontFamily, orginalFont.Size, FontStyle.Bold|FontStyle.Italic);
            else if (italCommand) toverFont = new Font(orginalFont.FontFamily, orginalFont.Size, FontStyle.Italic);
            else if (boldCommand) toverFont = new Font(orginalFont.FontFamily, orginalFont.Size, FontStyle.Bold);
            else toverFont = new Font(orginalFont.FontFamily, orginalFont.Size, FontStyle.Regular);
             
            targetTextBox.SelectionFont = toverFont;
            // The parent is styled before its arguments, so nested arguments overwrite any
            // overlapping part of the parent's range.
            if (targetNode is IFunctionNode) {
                foreach (INode t in ((IFunctionNode)targetNode).Args) {
                    visit(targetTextBox, t);
                }
            }

        } 
    }
}

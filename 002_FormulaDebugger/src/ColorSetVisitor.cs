/*
 * Colors and styles a formula's text in a RichTextBox according to each node's kind. visit selects
 * the node's character range, sets a color and font style, then recurses into a function node's
 * arguments. Arguments are styled after their parent, so their formatting overrides the parent's
 * on any shared range. Bracket colors come from the shared ColorUtility instance, so visit order
 * decides each bracket's color.
 */
using Formula.Node;
using System.Windows.Forms;

using System.Drawing;
using FormulaDebugger.Utility;

namespace FormulaDebugger {
    public class ColorSetVisitor {
        
        public static void visit(RichTextBox targetTextBox, INode targetNode) {
            // Null and blank nodes are skipped, so no text is selected or restyled for them.
            if(null==targetNode || targetNode is Formula.Node.Impl.BlankNode ) return ;
            Color color = Color.Black;
            bool isItalic = false;
            bool isBold = false;
            // The first matching kind wins. Separator and value nodes keep black, regular text.
            if (targetNode is IBracketNode) {
                color = ColorUtility.getInstance().getNextColor();
                isBold = true;
                isItalic = false;
            } else if (targetNode is ISeparatorNode) {
            } else if (targetNode is IOperatorNode) {
                color = Color.Blue;
                isItalic = false;
                isBold = false;
            } else if (targetNode is IMethodNode) {
                color = Color.Blue;
                isItalic = false;
                isBold = true;
            } else if (targetNode is Formula.Node.Impl.WordNode) {
                color = Color.Black;
                isItalic = false;
                isBold = true; 
            } else if (targetNode is VariableNode)  {
                isItalic = true;
                isBold = true;
                color = Color.Green;
            } else if (targetNode is IValueNode)
            {
                isItalic = false;
                isBold = false;
            } 
            
            // Positions are treated as one-based: start 3 and end 5 select index 2 with length 3.
            // A start of 0 or 1 both map to index 0.
            targetTextBox.SelectionStart = targetNode.startPosition > 1 ? targetNode.startPosition - 1 : 0;
            targetTextBox.SelectionLength = targetNode.endPosition - targetNode.startPosition + 1;
            Font originalFont = targetTextBox.SelectionFont;
            
            targetTextBox.SelectionColor = color;
            // The new font keeps the family and size of the selected text and replaces only the
            // style. Unflagged nodes end up regular. One font is made per node.
            Font newFont;
            if (isBold & isItalic) newFont = new Font(originalFont.FontFamily, originalFont.Size, FontStyle.Bold|FontStyle.Italic);
            else if (isItalic) newFont = new Font(originalFont.FontFamily, originalFont.Size, FontStyle.Italic);
            else if (isBold) newFont = new Font(originalFont.FontFamily, originalFont.Size, FontStyle.Bold);
            else newFont = new Font(originalFont.FontFamily, originalFont.Size, FontStyle.Regular);
             
            targetTextBox.SelectionFont = newFont;
            if (targetNode is IFunctionNode) {
                foreach (INode t in ((IFunctionNode)targetNode).Args) {
                    visit(targetTextBox, t);
                }
            }

        } 
    }
}

/*
 * Hands out highlight colours from one shared instance that holds nine fixed colours in a
 * LoopList; FormulaTextBox calls Reset before each colouring pass.
 */
using System.Collections.Generic;
using System.Drawing;

namespace FormulaDebugger.Utility
{
    public class ColorUtility
    {
        static public ColorUtility getInstance()
        {
            // Created lazily on first use; the private constructor makes this the only way to
            // obtain an instance.
            if (utility == null)
                utility = new ColorUtility();
            return utility;
        }

        static private ColorUtility utility = null;
        private LoopList<Color> list;

        private ColorUtility()
        {
            list = new LoopList<Color>();
            list.list = new List<Color>();
            list.list.Add(Color.LightCoral);
            list.list.Add(Color.Turquoise);
            list.list.Add(Color.CornflowerBlue);
            list.list.Add(Color.MediumOrchid);
            list.list.Add(Color.DarkKhaki);
            list.list.Add(Color.PaleVioletRed);
            list.list.Add(Color.MediumAquamarine);
            list.list.Add(Color.RosyBrown);
            list.list.Add(Color.DarkSeaGreen);
        }

        /// <summary>
        /// Advances the list before reading Current, so each call moves one step through the
        /// colours.
        /// </summary>
        public Color getNextColor()
        {
            list.MoveNext();
            return list.Current;
        }
        public void Reset()
        {
            list.Reset();
        }
    }
}

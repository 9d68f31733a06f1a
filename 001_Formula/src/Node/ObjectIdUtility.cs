/*
 * Process-wide singleton counter that hands out node ids 0, 1, 2 and so on; reset() starts it
 * again at zero.
 */
namespace Formula.Node
{
    internal class ObjectIdUtility
    {
        private ObjectIdUtility() { }
        private static ObjectIdUtility instance = new ObjectIdUtility();

        private int next = 0;

        public static ObjectIdUtility getInstance()
        {
            return ObjectIdUtility.instance;
        }

        public void reset()
        {
            next = 0;
        }

        public int NextVal()
        {
            // Post-increment, so the first call returns 0.
            return next++;
        }
    }
}

/*
 * Application exception with only a parameterless constructor and no added data.
 */
using System;

namespace Formula.Exception
{
    public class NodeException : ApplicationException
    {
        public NodeException()
        {
        }
    }
}

/*
 * Exception that records the Word it concerns and a message text in two settable properties of its
 * own.
 */
using System;

namespace Formula.Exception
{
    internal class FormulaException : ApplicationException
    {
        public FormulaException(Word word, string msg)
        {
            this.word = word;
            this.message = msg;
        }

        public Word word { get; set; }

        public string message { get; set; }
    }
}

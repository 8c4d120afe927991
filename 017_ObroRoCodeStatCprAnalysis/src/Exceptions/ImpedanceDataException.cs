/*
 * Plain Exception subclass with only a parameterless constructor and a message constructor, and no
 * state of its own.
 */
using System;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Exceptions
{
    public class ImpedanceDataException : Exception
    {
        public ImpedanceDataException() { }
        public ImpedanceDataException(string message) : base(message) { }
    }
}

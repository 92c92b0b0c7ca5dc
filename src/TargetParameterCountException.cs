/*
 * Defines the library's own exception for an invocation with the wrong number of parameters, which
 * carries a caught system exception's message and inner exception.
 */
#region Using directives

using System;

#endregion

namespace Crestron.SimplSharp.Reflection
{
    public class TargetParameterCountException : SystemException
    {
        public TargetParameterCountException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}

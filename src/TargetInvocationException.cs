/*
 * Defines the library's own exception for a method or constructor that threw when invoked, which
 * carries a caught system exception's message and inner exception.
 */
#region Using directives

using System;

#endregion

namespace Crestron.SimplSharp.Reflection
{
    public class TargetInvocationException : SystemException
    {
        public TargetInvocationException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}

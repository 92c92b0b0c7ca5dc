/*
 * Defines the library's own ambiguous-match exception, which carries a caught system exception's
 * message and inner exception.
 */
#region Using directives

using System;

#endregion

namespace Crestron.SimplSharp.Reflection
{
    public class AmbiguousMatchException : SystemException
    {
        public AmbiguousMatchException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}

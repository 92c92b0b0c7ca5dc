/*
 * Exception for sandbox denials whose Message wraps the detail text, e.g. "System.IO.File" becomes
 * "RestrictionViolationException: System.IO.File - Not allowed due to restrictions".
 */
using System;

namespace Crestron.SimplSharp.Reflection
{
    public class RestrictionViolationException : Exception
    {
        private readonly string _messageDetail = String.Empty;

        public RestrictionViolationException(string message)
        {
            _messageDetail = message;
        }

        public RestrictionViolationException()
        {
            _messageDetail = "";
        }

        /// <summary>
        /// The detail is never passed to the base Exception, so only this override carries it.
        /// </summary>
        public override string Message
        {
            get
            {
                return String.Format("RestrictionViolationException: {0} - Not allowed due to restrictions",
                                     _messageDetail);
            }
        }
    }
}

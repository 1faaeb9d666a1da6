/*
 * An exception type whose message and inner exception are both optional and passed straight to
 * Exception.
 */
using System;

namespace JaldeZo.Helpers
{
    public class ConnectionErrorException : Exception
    {
        public ConnectionErrorException(string message = null, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

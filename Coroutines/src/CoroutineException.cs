using System;

namespace Coroutines
{
    // Exception class for any errors with coroutines.
    public class CoroutineException : Exception
    {
        /// <summary>
        /// Messages carry the inner exception's text rather than InnerException.
        /// </summary>
        internal CoroutineException(string message) : base(message)
        {
        }
    }
}

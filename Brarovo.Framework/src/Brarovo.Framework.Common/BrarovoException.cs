/*
 * Application exception; the two-argument constructor keeps the cause as InnerException, as
 * Convert does with a row's FormatException.
 */
using System;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Ошибка приложения.
    /// </summary>
    [Serializable]
    public class BrarovoException : Exception
    {
        public BrarovoException(string message) : base(message) { }

        public BrarovoException(string message, Exception innerException) : base(message, innerException) { }
    }
}

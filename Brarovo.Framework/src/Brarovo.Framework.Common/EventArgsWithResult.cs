using System;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Event arguments that carry an argument to the handler and a result back from it.
    /// </summary>
    public class EventArgsWithResult<TArg, TResult> : EventArgs
    {
        public EventArgsWithResult(TArg argument)
        {
            Argument = argument;
        }

        public TArg Argument { get; private set; }

        /// <summary>Left at default when no handler sets it.</summary>
        public TResult Result { get; set; }
    }
}

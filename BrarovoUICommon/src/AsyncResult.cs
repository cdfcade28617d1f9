/*
 * Holds a value that an asynchronous operation delivers later. Handler matches an Action<T>
 * callback and stores the value. Value throws until Handler has run, and HasValue lets callers
 * check first.
 */
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common;
using Brarovo.GuiCommon.Properties;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Type for AsyncOperation results.
    /// </summary>
    /// <remarks>
    /// Value cannot be retrieved till operation completed.
    /// </remarks>
    /// <typeparam name="T">value type.</typeparam>
    [CreatedOnce]
    public class AsyncResult<T>
    {
        /// <summary>
        /// Kept separate from valueSet, so a stored default such as 0 for int is told apart from
        /// "no value yet".
        /// </summary>
        private T value;
        /// <summary>
        /// Becomes true on the first Handler call and never goes back to false.
        /// </summary>
        private bool valueSet;

        /// <summary>
        /// Value. 
        /// </summary>
        /// <exception cref="BrarovoException">is thrown if value wasn't set.</exception>
        public T Value
        {
            get
            {
                if (!valueSet)
                    throw new BrarovoException(Resources.AsyncResultValueNotSetError);
                return value;
            }
        }

        /// <summary>
        /// Handler for operation result processing.
        /// </summary>
        /// <param name="val">operation result value</param>
        public void Handler(T val)
        {
            // Repeated calls overwrite the value, so the last one wins.
            value = val;
            valueSet = true;
        }

        /// <summary>
        /// Handy way to chech if value was set.
        /// </summary>
        /// <returns>true if value was set, and false otherwise.</returns>
        public bool HasValue
        {
            get
            {
                return valueSet;
            }
        }
    }
}

// Runs a server call through AsyncActionExecutor (wait dialog) and keeps its answer in an AsyncResult.
using System;
using Brarovo.Data;
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common.Helpers;

namespace Brarovo.UI.Common
{
    public class AsyncCallHelper<T>
    {
        private readonly AsyncResult<T> result = new AsyncResult<T>();

        /// <summary>The answer of the last successful call.</summary>
        public T Value
        {
            get { return result.Value; }
        }

        /// <summary>Runs the call; false when it failed on the server or the user cancelled it.</summary>
        [ResultNotIgnored]
        public bool Call(ServiceCall<T> call)
        {
            try
            {
                return new AsyncActionExecutor(() => result.Handler(call.CallSync()), null).Execute();
            }
            catch (Exception e)
            {
                LogFactory.Instance.GetLogger(GetType()).Error("Server call failed", e);
                return false;
            }
        }
    }
}

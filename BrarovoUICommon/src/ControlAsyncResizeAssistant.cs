/*
 * Lets a control defer its base size-change handling on one platform. When a 32-bit process runs
 * on 64-bit Windows NT 5.2, the handler is queued with BeginInvoke instead of running inline.
 * Elsewhere, or when the handle is missing or the control is disposed, it runs synchronously.
 * Failures to queue are logged at most three times per instance.
 */
using System;
using System.Windows.Forms;
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Helpers;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Ассистент процесса асинхронного релайаута элементов управления
    /// </summary>
    public class ControlAsyncResizeAssistant
    {
        private readonly Control targetControl;

        public ControlAsyncResizeAssistant([NotNull] Control targetControl)
        {
            this.targetControl = targetControl;
        }

        /// <summary>
        /// Counts every failure to queue and is never reset; only logging stops at the cap.
        /// </summary>
        private int errorsCount;

        private const Int32 MaxErrorsCountToLog = 3;

        /// <summary>
        /// Meant to be called from the control's own size-change override, with the base
        /// implementation passed as the action.
        /// </summary>
        public void OnSizeChanged([NotNull] Action baseOnSizeChanged)
        {
            // BeginInvoke needs a created handle, so without one the call falls through to the
            // synchronous branch.
            if (IsProblemPlatform() && targetControl.IsHandleCreated && !targetControl.IsDisposed)
            {
                try
                {
                    targetControl.BeginInvoke((MethodInvoker) (() =>
                    {
                        // The control can be disposed between queueing and running, so this check
                        // repeats at run time.
                        if (targetControl.IsDisposed) return;
                        baseOnSizeChanged();
                    }));
                }
                catch (InvalidOperationException ex)
                {
                    // For example, the first three failures are logged and the fourth and later
                    // ones are only counted.
                    if (errorsCount < MaxErrorsCountToLog)
                        LogFactory.Instance.GetLogger(GetType()).Error("Failed to call OnSizeChanged asynchronously", ex);
                    errorsCount++;
                }
            }
            else // для остальных ситуаций выполняем синхронную операцию
                baseOnSizeChanged();
        }

        private bool IsProblemPlatform()
        {
            // True only for a 32-bit process on a 64-bit OS whose NT version is exactly 5.2.
            return !Environment.Is64BitProcess
                   && Environment.Is64BitOperatingSystem
                   && Environment.OSVersion.Platform == PlatformID.Win32NT
                   && Environment.OSVersion.Version.Major == 5
                   && Environment.OSVersion.Version.Minor == 2;
        }
    }
}

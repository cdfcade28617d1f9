using System;
using System.Windows.Forms;

namespace Brarovo.Front.Common.Helpers
{
    /// <summary>
    /// Runs code on a control's UI thread.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>Runs the action at once on the UI thread, or marshals it there from another thread.</summary>
        public static void InvokeIfNeeded(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        /// <summary>Marshals the action to the control's UI thread and waits for it.</summary>
        public static void InvokeAction(this Control control, Action action)
        {
            control.Invoke(action);
        }
    }
}

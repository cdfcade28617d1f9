/*
 * Blocks keyboard and mouse input for the whole application while background work runs, and uses a
 * timer to signal when the wait has gone on long enough to show a wait dialog. BlockEvents
 * installs a shared message filter that drops key and mouse messages, starts the 500 ms timer, and
 * disables the parent window with a wait cursor. UnblockEvents removes the filter and enables the
 * window again. Derived classes set completed and exception from the worker thread and poll
 * timerTick. The event handlers close the dialog if it appears after completion and keep pulling
 * focus back to it.
 */
using System;
using System.Windows.Forms;
using Brarovo.Front.Common.Helpers;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Help class for running asynchronous operations.
    /// </summary>
    public abstract class AsyncHelperBase
    {
        /// <summary>
        /// Inclusive ranges of Windows keyboard and mouse message identifiers; Filter drops every
        /// message that falls inside either range.
        /// </summary>
        protected const Int32 WM_MOUSEFIRST = 0x0200;
        protected const Int32 WM_MOUSELAST = 0x020d;
        protected const Int32 WM_KEYFIRST = 0x0100;
        protected const Int32 WM_KEYLAST = 0x010f;

        /// <summary>
        /// The wait dialog that derived classes show once timerTick is set; its Shown and LostFocus
        /// handlers are wired in the constructor.
        /// </summary>
        protected readonly DialogInfo messageBox = new DialogInfo();

        /// <summary>
        /// Used both as the timer interval and by AsyncActionExecutor as the timeout for taking its
        /// showing lock.
        /// </summary>
        protected const int WaitForShowinglockReleasedIntervalInMs = 500;

        /// <summary>
        /// Timer which shows dialog if elapsed interval passed.
        /// </summary>
        protected readonly Timer timer = new Timer { Interval = WaitForShowinglockReleasedIntervalInMs };

        /// <summary>
        /// Is task completed.
        /// </summary>
        protected bool completed;

        /// <summary>
        /// Control that contains asynchronous operation.
        /// </summary>
        protected readonly Control parentControl;

        /// <summary>
        /// Timer ticked - need to show message box.
        /// </summary>
        protected bool timerTick;

        /// <summary>
        /// Exception thrown inside parallel task.
        /// </summary>
        protected Exception exception;

        /// <summary>
        /// parentControl may be null; every use in this class and in AsyncActionExecutor checks for
        /// null first.
        /// </summary>
        protected AsyncHelperBase(Control parentControl)
        {
            this.parentControl = parentControl;
            messageBox.Shown += messageBox_Shown;
            messageBox.LostFocus += messageBox_LostFocus;
            timer.Tick += timer_Tick;
        }

        #region Methods

        /// <summary>
        /// Win32 call that turns mouse and keyboard input to a window off or on; BlockEvents and
        /// UnblockEvents pass false and true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        protected static extern bool EnableWindow(IntPtr window, bool enable);

        /// <summary>
        /// Begin of critical section which executed synchronously.
        /// </summary>
        protected void BlockEvents()
        {
            // The filter applies to this thread's whole message loop, not just parentControl, so
            // input to every window on the UI thread is dropped until UnblockEvents.
            Application.AddMessageFilter(filter);
            timer.Enabled = true;
            if (parentControl != null)
            {
                // Иначе может провалиться в InvokeRequired, если хэндл не создан
                var _ = parentControl.Handle;
                // Marshals to the control's thread if the caller is on another thread, so the
                // window state and cursor always change on the UI thread.
                parentControl.InvokeIfNeeded(() =>
                {
                    EnableWindow(parentControl.Handle, false);
                    parentControl.UseWaitCursor = true;
                });
            }
        }

        /// <summary>
        /// End of critical section which executed synchronously.
        /// </summary>
        protected void UnblockEvents()
        {
            // Removes the filter even when parentControl is null, which mirrors BlockEvents. The
            // wait cursor is not reset here; AsyncActionExecutor clears it in its own finally.
            Application.RemoveMessageFilter(filter);
            if (parentControl != null && !parentControl.IsDisposed)
            {
                // Иначе может провалиться в InvokeRequired, если хэндл не создан
                var _ = parentControl.Handle;
                parentControl.InvokeIfNeeded(() => EnableWindow(parentControl.Handle, true)); 
            }
        }
        #endregion

        #region Filter
        /// <summary>
        /// Static, so every helper adds and removes the same filter instance.
        /// </summary>
        protected static readonly Filter filter = new Filter();

        /// <summary>
        /// Filter of keyboard and mouse events.
        /// </summary>
        protected class Filter : IMessageFilter
        {
            #region IMessageFilter Members

            /// <summary>
            /// Returning true discards the message before dispatch. For example, key-down 0x0100
            /// falls in the key range and is dropped. Paint and timer messages lie outside both
            /// ranges and pass through, so the UI still repaints and the timer still ticks.
            /// </summary>
            public Boolean PreFilterMessage(ref Message m)
            {
                return (m.Msg >= WM_KEYFIRST) && (m.Msg <= WM_KEYLAST) ||
                       (m.Msg >= WM_MOUSEFIRST) && (m.Msg <= WM_MOUSELAST);
            }

            #endregion
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Handler of messageBox shown event.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">EventArgs.</param>
        private void messageBox_Shown(object sender, EventArgs e)
        {
            // Completion can land between the decision to show the dialog and the dialog actually
            // appearing; setting OK here closes it straight away.
            if (completed)
            {
                messageBox.DialogResult = DialogResult.OK; // Close message box, if just shown after operation complete
            }
        }

        /// <summary>
        /// Handler of timer ticked event.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">EventArgs.</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Only the flag is set; the timer keeps running until the derived class disables it.
            if (completed)
            {
                return;
            }
            timerTick = true;
        }

        /// <summary>
        /// Focus the messageBox on lost focus event.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">EventArgs.</param>
        private void messageBox_LostFocus(object sender, EventArgs e)
        {
            // Returns focus to the dialog whenever it loses focus, so the user cannot move on to
            // other windows while it is open.
            messageBox.Focus();
        }
        #endregion
    }
}

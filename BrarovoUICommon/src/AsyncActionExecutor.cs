/*
 * Runs an Action through delegate BeginInvoke, or waits for a given Task, while the calling UI
 * thread keeps pumping messages with input blocked. Execute starts the work and then enters
 * ShowDialog. Callback runs when the work ends, records any exception, sets completed and closes
 * the dialog. ShowDialog waits until the work completes or the 500 ms timer ticks; in the second
 * case it shows a modal wait dialog that may offer cancellation. It returns true on completion and
 * false on cancellation or when another executor holds the shared lock, and it rethrows worker
 * exceptions on the caller's thread. Each instance is single-use.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common;
using Brarovo.Front.Common.Helpers;
using Brarovo.GuiCommon.Properties;
using Brarovo.UI.Common.Helpers;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Асинхроное выполнение операций.
    /// </summary>
    public sealed class AsyncActionExecutor : AsyncHelperBase
    {
        #region Fields

        /// <summary>
        /// Асинхронная операция.
        /// </summary>
        private readonly Action action;

        /// <summary>
        /// Set only by the Task constructor. Either action or task is non-null, never both, and
        /// Execute branches on action.
        /// </summary>
        private readonly System.Threading.Tasks.Task task;

        /// <summary>
        /// Static, so only one executor in the process can run ShowDialog at a time.
        /// </summary>
        private static readonly object showingLock = new object();

        #endregion

        #region Properties
        /// <summary>
        /// Becomes the dialog's info text when the wait outlasts the timer.
        /// </summary>
        private String message = Resources.AsyncCallHelperMessageDefaultValue;

        /// <summary>
        /// Shown after a cancellation, unless it is null.
        /// </summary>
        private String cancelMessage = Resources.AsyncCallHelperCancelMessageDefaultValue;

        /// <summary>
        /// Forwards to the dialog and decides whether it offers a cancel choice.
        /// </summary>
        public bool CancelEnabled
        {
            get { return this.messageBox.CancelEnabled; }
            set { this.messageBox.CancelEnabled = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Событие, возникающее в случае, если пользователь нажал кнопку 'Отмена' в диалоге, отображаемом во время выполнения операции
        /// </summary>
        public event EventHandler OperationCancelled;

        #endregion

        /// <summary>
        /// Выполнить асинхронную операцию.
        /// </summary>
        /// <returns></returns>
        [ResultNotIgnored]
        public Boolean Execute()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            if(action != null)
                action.BeginInvoke(Callback, null);
            else
                task.ContinueWith(t =>
                {
                    // Passing null skips EndInvoke because action is null; the continuation runs
                    // whatever the task's outcome is, and Callback collects the task's exception.
                    Callback(null);
                });
            // Returns only after the work finishes, the user cancels, or the lock cannot be taken.
            return ShowDialog();
        }

        /// <summary>
        /// Runs off the UI thread, either on the delegate's worker thread or in the task
        /// continuation.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            try
            {
                // EndInvoke rethrows any exception the action threw, and GetResult that of a faulted
                // or cancelled task, which makes it available to store below.
                action?.EndInvoke(ar);
                task?.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                // поймали исключение в другом потоке, сохраняем для вызывающего потока
                exception = e;
            }
            finally
            {
                // Being in finally means both success and failure end the polling loop in
                // ShowDialog.
                completed = true; // завершили работу
                // это должно быть сделано после установки exception и completed
                if (messageBox.IsHandleCreated)
                    messageBox.InvokeAction(() =>
                    {
                        // An invisible dialog is left alone; if it appears later, messageBox_Shown
                        // sees completed and closes it.
                        if (messageBox.Visible)
                        {
                            // OK is not Retry, so the show loop in ShowDialog ends.
                            messageBox.DialogResult = DialogResult.OK;
                            messageBox.Hide();
                        }
                    });
            }
        }
    
        /// <summary>
        /// Открывает диалог "идет операция ...". В случае завершения, диалог закрывается.
        /// Если время истекло, то предлагается возможность прервания.
        /// В случае появления исключения в async операции оно выбрасывается в эту операцию.
        /// В случае отмены пользователем, метод возвращает признак отмены.
        /// </summary>
        /// <returns></returns>
        private bool ShowDialog()
        {
            // Waits up to 500 ms for another executor's dialog to finish. On timeout it disposes
            // the dialog and returns false while the work started in Execute keeps running.
            if (!Monitor.TryEnter(showingLock, WaitForShowinglockReleasedIntervalInMs))
            {
                messageBox.Dispose();
                return false;
            }

            try
            {
                if (exception != null) // проверка исключения перед запуском и ожиданием завершения
                    throw exception;
                // Quick work may already be completed here; only a disposed dialog means a second run.
                if (messageBox.IsDisposed)
                    throw new BrarovoException(Resources.AsyncCallHelperShowDialogReuseError);
                // The inner finally guarantees input is unblocked even if pumping messages throws.
                try
                {
                    // DoEvents keeps paint and timer messages flowing while the filter drops
                    // input. The loop ends when Callback sets completed or the first tick sets
                    // timerTick.
                    BlockEvents();
                    // wait for completion
                    // Wait for: call ended or action finished with exception
                    while (!completed && !timerTick)
                        Application.DoEvents();
                    // Stops further ticks once the loop has exited for either reason.
                    timer.Enabled = false;
                }
                finally
                {
                    // Input must be unblocked before the modal dialog opens, otherwise the filter
                    // would also drop clicks on the dialog.
                    UnblockEvents();
                }

                // For example, a 200 ms operation finishes before the first tick and no dialog
                // appears; a 3 s operation shows the dialog after about 500 ms.
                if (timerTick && !completed)
                {
                    messageBox.InfoText = message;
                    // The cycle prevents user from closing the message box by Alt+F4.
                    do
                    {
                        // Modal; it closes when Callback sets OK or the user cancels. A Retry
                        // result shows it again.
                        messageBox.ShowDialog(parentControl);
                    } while (messageBox.DialogResult == DialogResult.Retry);   
                    
                    // The event is the caller's hook for stopping the work; this method does not
                    // stop the action or task itself.
                    if(messageBox.DialogResult == DialogResult.Cancel && OperationCancelled != null)
                    {
                        OperationCancelled(this, EventArgs.Empty);
                    }
                }

                // The work may have failed while the dialog was open, so exceptions are checked
                // again after it closes.
                if (exception != null) // проверка исключения после завершения. возможно операция завершилась уже после отмены
                    throw exception;

                // Not completed here means the dialog closed without Callback having run, that is,
                // the user cancelled.
                if (!completed && exception == null) // if operation was cancelled
                {
                    completed = true;
                    if (cancelMessage != null)
                    {
                        GuiUtil.ShowInfoMessage(parentControl, cancelMessage);
                    }

                    return false;
                }
                return true;
            }
            finally
            {
                // Clears the wait cursor that BlockEvents set.
                if (parentControl != null && !parentControl.IsDisposed) parentControl.UseWaitCursor = false;
                // Disposing the dialog is another reason an instance cannot be executed twice.
                messageBox.Dispose();
                // Releases the lock taken at the start, on every path after it was acquired.
                Monitor.Exit(showingLock);
            }
        }

        /// <summary>
        /// Action path: Execute runs it through BeginInvoke and collects its exception through
        /// EndInvoke.
        /// </summary>
        public AsyncActionExecutor(Action action, Control parentControl) : base(parentControl)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            this.action = action;
        }

        /// <summary>
        /// Task path: the task is expected to be started elsewhere; Execute only attaches a
        /// continuation to it.
        /// </summary>
        public AsyncActionExecutor(System.Threading.Tasks.Task task, Control parentControl) : base(parentControl)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            this.task = task;
        }
    }
}

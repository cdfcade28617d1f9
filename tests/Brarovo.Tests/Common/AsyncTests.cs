// Tests of the asynchronous helpers: AsyncActionExecutor, AsyncResult, ControlAsyncResizeAssistant.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brarovo.Framework.Common;
using Brarovo.GuiCommon.Properties;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Controls.BrarovoGrid;
using Xunit;

namespace Brarovo.Tests.Common
{
    /// <summary>
    /// Win32 EnableWindow returns nonzero only if the window was already disabled, so the first
    /// call both disables the window and reports its previous state. If the window was enabled, the
    /// second call enables it again, so checking leaves the window as it was.
    /// </summary>
    public class AsyncTests
    {
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr window, bool enable);

        private static bool IsDisabled(IntPtr window)
        {
            var wasDisabled = EnableWindow(window, false);
            if (!wasDisabled) EnableWindow(window, true);
            return wasDisabled;
        }

        [Fact]
        public void Execute_QuickWorkReturnsTrueWithoutDialog_AndRethrowsWorkerException()
        {
            var ran = false;
            // The handler fails on any modal form, and Handle rethrows that failure, so this
            // asserts that quick work finishes without showing the wait dialog.
            Assert.True(ModalDialogs.Handle(() => new AsyncActionExecutor(() => ran = true, null).Execute(), f => Assert.Fail("no dialog expected")));
            Assert.True(ran);
            // This overload takes work that is already running; a task that sleeps 50 ms still
            // ends in true.
            Assert.True(new AsyncActionExecutor(Task.Run(() => Thread.Sleep(50)), null).Execute());
            // A failure in the work reaches the caller with its own exception type, whether it
            // comes from a faulted task or from a throwing delegate.
            Assert.Throws<InvalidOperationException>(() => new AsyncActionExecutor(Task.FromException(new InvalidOperationException()), null).Execute());
            Assert.Throws<InvalidOperationException>(() => new AsyncActionExecutor(() => throw new InvalidOperationException(), null).Execute());
        }

        [Fact]
        public void Execute_SlowWorkShowsWaitDialogAgainAfterAltF4_CancelReturnsFalseAndTellsUser_ThenCannotRunAgain()
        {
            using (var release = new ManualResetEvent(false))
            {
                // The worker blocks on release until the test sets it after Execute returns, so
                // the work stays unfinished through every dialog the handler sees.
                var executor = new AsyncActionExecutor(() => release.WaitOne(), null) { CancelEnabled = true };
                var cancelled = 0;
                executor.OperationCancelled += (s, e) => cancelled++;
                var shown = new List<string>();
                var done = ModalDialogs.Handle(() => executor.Execute(), form =>
                {
                    shown.Add(form is DialogInfo dialog ? dialog.InfoText : ModalDialogs.MessageText(form));
                    // The first wait dialog is closed, as Alt+F4 would close it, and the executor
                    // shows it again. On that second showing the only visible button is clicked.
                    // The third form is the cancel message box, which is closed.
                    if (shown.Count == 2)
                        form.Controls.OfType<Button>().Single(b => b.Visible).PerformClick();
                    else
                        form.Close();
                });
                // Release the blocked worker only after Execute has returned, so that the cancel,
                // not the end of the work, is what made Execute return false.
                release.Set();
                Assert.False(done);
                Assert.Equal(1, cancelled);
                Assert.Equal(new[] { Resources.AsyncCallHelperMessageDefaultValue, Resources.AsyncCallHelperMessageDefaultValue,
                    Resources.AsyncCallHelperCancelMessageDefaultValue }, shown);
                // An executor whose run was cancelled refuses a second Execute.
                Assert.Throws<BrarovoException>(() => executor.Execute());
            }
        }

        [Fact]
        public void Execute_WithParent_BlocksItAndShowsWaitCursorUntilDone()
        {
            using (var form = new Form())
            {
                form.Show();
                var during = new List<bool>();
                // The work runs off the UI thread, so form.Invoke samples the form's state on the
                // UI thread while Execute is still waiting.
                Assert.True(new AsyncActionExecutor(() => form.Invoke((Action)(() =>
                {
                    during.Add(IsDisabled(form.Handle));
                    during.Add(form.UseWaitCursor);
                })), form).Execute());
                Assert.Equal(new[] { true, true }, during);
                // Once Execute returns, the parent is enabled again and its wait cursor is off.
                Assert.False(IsDisabled(form.Handle));
                Assert.False(form.UseWaitCursor);
            }
        }

        [Fact]
        public void AsyncResult_ValueThrowsUntilHandled_ThenGivesLastValue()
        {
            var result = new AsyncResult<int>();
            // Before Handler has been called, reading Value throws instead of giving default(int).
            Assert.Throws<BrarovoException>(() => result.Value);
            result.Handler(1);
            // Handler may be called more than once; each call replaces the value, so 1 then 2
            // gives 2.
            result.Handler(2);
            Assert.Equal(2, result.Value);
        }

        [Fact]
        public void DataViewResize_GoesThroughAssistantSynchronously()
        {
            using (var control = new BrarovoDataViewControl())
            {
                var resized = 0;
                control.SizeChanged += (s, e) => resized++;
                // One Size assignment must raise exactly one SizeChanged, and it must do so before
                // the setter returns.
                control.Size = new System.Drawing.Size(123, 45);
                Assert.Equal(1, resized);
            }
        }
    }
}

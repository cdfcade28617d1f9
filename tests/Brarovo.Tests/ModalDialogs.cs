// Test helper: runs code that opens modal dialogs or message boxes and hands each one to a handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Brarovo.Tests
{
    /// <summary>
    /// Handles the modal forms (dialogs, message boxes) that code under test opens on the test's thread.
    /// </summary>
    public static class ModalDialogs
    {
        /// <summary>
        /// Runs the action on this thread; each modal form that appears meanwhile (again after each
        /// re-show) is passed to handler, which inspects it and closes it. A handler's exception
        /// closes the form and is rethrown after the action.
        /// </summary>
        public static T Handle<T>(Func<T> action, Action<Form> handler)
        {
            var seen = new HashSet<Form>();
            Exception handlerError = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !seen.Contains(f)).ToList())
                    {
                        seen.Add(form);
                        // A form that gets hidden counts as new when it is shown again.
                        EventHandler hidden = null;
                        hidden = (sender, args) =>
                        {
                            if (form.Visible) return;
                            seen.Remove(form);
                            form.VisibleChanged -= hidden;
                        };
                        form.VisibleChanged += hidden;
                        try { handler(form); }
                        catch (Exception ex)
                        {
                            handlerError = handlerError ?? ex;
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                var result = action();
                if (handlerError != null)
                    throw new InvalidOperationException("The modal dialog handler failed", handlerError);
                return result;
            }
        }

        /// <summary>
        /// As <see cref="Handle{T}"/> for an action without result.
        /// </summary>
        public static void Handle(Action action, Action<Form> handler)
        {
            Handle(() => { action(); return 0; }, handler);
        }

        /// <summary>
        /// The message of a message box (null for another form).
        /// </summary>
        public static string MessageText(Form form)
        {
            for (var type = form.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                    return (string)field.GetValue(form);
            }
            return null;
        }
    }
}

// Test helpers: the modal forms the code under test opens; controls, main window commands, results as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;
using Brarovo.UI.Common;

namespace Brarovo.Tests
{
    public static class ModalDialogs
    {
        /// <summary>Runs the action, handing each modal form it shows (again if re-shown) to handler, whose exception is rethrown.</summary>
        public static T Handle<T>(Func<T> action, Action<Form> handler)
        {
            var seen = new HashSet<Form>();
            Exception error = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
                    {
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
                            error = error ?? ex;
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                var result = action();
                if (error != null)
                    throw new InvalidOperationException("The modal dialog handler failed", error);
                return result;
            }
        }

        public static void Handle(Action action, Action<Form> handler) => Handle(() => { action(); return 0; }, handler);

        /// <summary>Runs the action, closing each message box it shows; gives their texts.</summary>
        public static List<string> Messages(Action action)
        {
            var messages = new List<string>();
            Handle(action, form => { messages.Add(MessageText(form)); form.Close(); });
            return messages;
        }

        /// <summary>The message of a message box (null for another form).</summary>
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

    internal static class UiHelper
    {
        public static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        public static void SetRoundRule(Form form, RoundMode mode, decimal precision)
        {
            var panel = Find<RoundRulePanel>(form, "roundRulePanel");
            panel.mode.SelectedItem = mode;
            panel.precision.Value = precision;
        }

        /// <summary>Sets a main window's date picker and OKs, or reads its results list into rows; false for another form.</summary>
        public static bool AnswerMainWindowForm(Form form, DateTime date, List<string> rows)
        {
            var list = form.Controls.OfType<ListBox>().SingleOrDefault();
            if (list != null)
            {
                rows.AddRange(list.Items.Cast<object>().Select(item => item.ToString()));
                form.Close();
                return true;
            }
            if (!(form.Controls.Find("datePicker", true).SingleOrDefault() is DateTimePicker picker))
                return false;
            picker.Value = date;
            form.DialogResult = DialogResult.OK;
            return true;
        }

        public static ToolStripItem MenuCommand(MainForm mainForm, string text) => mainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(menu => menu.DropDownItems.Cast<ToolStripItem>()).Single(item => item.Text == text);

        public static DepartmentEntity Department(string name) => EntityManager.INSTANCE.GetAll<DepartmentEntity>().Single(d => d.NameLocal == name);

        /// <summary>The prices as "product (size) price", sorted.</summary>
        public static string Prices(Dictionary<ProductSizeKey, decimal> prices) =>
            string.Join(", ", prices.Select(p => FormattableString.Invariant($"{p.Key} {p.Value:0.##}")).OrderBy(s => s));

        /// <summary>The grid's rows, cells joined by "|" (dates as yyyy-MM-dd, numbers without trailing zeros).</summary>
        public static string[] Rows(DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>()
            .Select(cell => cell.Value is DateTime date ? date.ToString("yyyy-MM-dd") : string.Format(CultureInfo.InvariantCulture, "{0:0.##}", cell.Value)))).ToArray();

        /// <summary>A copy of the server's data file without the elements of that name.</summary>
        public static string DataFileWithout(string elementName)
        {
            var data = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"));
            data.Root.Elements(elementName).Remove();
            var path = Path.GetTempFileName();
            data.Save(path);
            return path;
        }
    }
}

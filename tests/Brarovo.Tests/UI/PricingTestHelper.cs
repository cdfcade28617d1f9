// Shared helpers of the pricing, invoice and report tests: server data, controls, grid rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;

namespace Brarovo.Tests.UI
{
    internal static class PricingTestHelper
    {
        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Sets the rounding rule in the form's RoundRulePanel.</summary>
        public static void SetRoundRule(Form form, RoundMode mode, decimal precision)
        {
            var panel = Find<Brarovo.UI.Common.RoundRulePanel>(form, "roundRulePanel");
            Find<ComboBox>(panel, "mode").SelectedItem = mode;
            Find<NumericUpDown>(panel, "precision").Value = precision;
        }

        /// <summary>
        /// Answers a form of the main window's commands: sets the date picker's date and OKs, or
        /// reads the results list into rows and closes it; false for another form.
        /// </summary>
        public static bool AnswerMainWindowForm(Form form, DateTime date, List<string> rows)
        {
            var list = form.Controls.OfType<ListBox>().SingleOrDefault();
            if (list != null)
            {
                rows.AddRange(list.Items.Cast<object>().Select(item => item.ToString()));
                form.Close();
                return true;
            }
            var picker = form.Controls.Find("datePicker", true).SingleOrDefault() as DateTimePicker;
            if (picker == null)
                return false;
            picker.Value = date;
            form.DialogResult = DialogResult.OK;
            return true;
        }

        public static ToolStripItem MenuCommand(MainForm mainForm, string text)
        {
            return mainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.Cast<ToolStripItem>())
                .Single(item => item.Text == text);
        }

        public static ProductSizeKey Key(string productName, string sizeName = null)
        {
            var product = EntityManager.INSTANCE.GetAll<Product>().Single(p => p.NameLocal == productName);
            return new ProductSizeKey(product, sizeName == null ? null : product.Sizes.Single(s => s.NameLocal == sizeName));
        }

        public static DepartmentEntity Department(string name)
        {
            return EntityManager.INSTANCE.GetAll<DepartmentEntity>().Single(d => d.NameLocal == name);
        }

        /// <summary>The grid's rows, cells joined by "|" (dates as yyyy-MM-dd, numbers without trailing zeros).</summary>
        public static string[] Rows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell =>
                cell.Value is DateTime date ? date.ToString("yyyy-MM-dd") :
                cell.Value is decimal number ? number.ToString("0.##", CultureInfo.InvariantCulture) : cell.Value + ""))).ToArray();
        }

        /// <summary>A copy of the server's data file without the elements of that name.</summary>
        public static string DataFileWithout(string elementName)
        {
            var data = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"));
            data.Root.Elements(elementName).Remove();
            var path = Path.Combine(Path.GetTempPath(), "brarovo-data-" + Guid.NewGuid() + ".xml");
            data.Save(path);
            return path;
        }
    }
}

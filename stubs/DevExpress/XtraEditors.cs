// Stand-in of DevExpress.XtraEditors: forms, buttons, labels and the combo box editor on plain WinForms controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }
    public enum TextEditStyles { Standard, HideTextEditor }
    public enum BorderStyles { Default, Simple }

    public class EditorButton
    {
        /// <summary>
        /// The kind is dropped and Buttons is never read in this stub; DevExpress draws the button
        /// of the given kind.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    /// <summary>The items of a ComboBoxEdit; kept in the inner WinForms ComboBox.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBox.ObjectCollection items;
        internal ComboBoxItemCollection(ComboBox.ObjectCollection items) { this.items = items; }

        public int Count => items.Count;
        public int Add(object item) => items.Add(item);
        public void AddRange(ICollection collection) { foreach (var item in collection) items.Add(item); }
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : ISupportInitialize
    {
        internal RepositoryItemComboBox(ComboBox combo) { Items = new ComboBoxItemCollection(combo.Items); }

        public ComboBoxItemCollection Items { get; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public TextEditStyles TextEditStyle { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class XtraUserControl : UserControl { }

    public class SimpleButton : Button { }

    /// <summary>A Label whose Appearance colours and font, where their Use* options are set, apply when it is created.</summary>
    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnHandleCreated(EventArgs e)
        {
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            base.OnHandleCreated(e);
        }
    }

    /// <summary>A drop-down list: wraps a ComboBox with DropDownStyle DropDownList.</summary>
    public class ComboBoxEdit : Control
    {
        /// <summary>
        /// Always DropDownList, whatever TextEditStyle says, so the user can only pick an item;
        /// DevExpress lets the user type text in the Standard style.
        /// </summary>
        private readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(combo);
            Controls.Add(combo);
            Size = new System.Drawing.Size(100, combo.Height);
            combo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>
        /// Read-only in this stub; in DevExpress EditValue can also be set.
        /// </summary>
        public object EditValue => combo.SelectedItem;

        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }

        public event EventHandler SelectedIndexChanged;

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); combo.Focus(); }
    }
}

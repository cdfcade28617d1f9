// Stand-in of the DevExpress.XtraEditors part of the DevExpress suite: forms, buttons, labels and
// the combo box editor, on top of the plain WinForms controls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Ellipsis, Glyph, Close, OK, Delete, DropDown }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    }

    /// <summary>The items of a ComboBoxEdit; kept in the inner WinForms ComboBox.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBox.ObjectCollection items;
        internal ComboBoxItemCollection(ComboBox.ObjectCollection items) { this.items = items; }

        public int Count => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(object item) => items.Add(item);
        public void AddRange(ICollection collection) { foreach (var item in collection) items.Add(item); }
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a ComboBoxEdit.</summary>
    public class RepositoryItemComboBox : ISupportInitialize
    {
        public RepositoryItemComboBox() : this(new ComboBox()) { }
        internal RepositoryItemComboBox(ComboBox combo) { Items = new ComboBoxItemCollection(combo.Items); }

        public ComboBoxItemCollection Items { get; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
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

    /// <summary>A Label whose Appearance ForeColor/Font apply when their Use* options are set.</summary>
    public class LabelControl : Label
    {
        public LabelControl() { Appearance.Changed += (s, e) => ApplyAppearance(); }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
        }
    }

    /// <summary>A drop-down list: wraps a ComboBox with DropDownStyle DropDownList.</summary>
    public class ComboBoxEdit : Control
    {
        private readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(combo);
            Controls.Add(combo);
            Size = new System.Drawing.Size(100, combo.Height);
            combo.SelectedIndexChanged += (s, e) =>
            {
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>The selected item object; setting a value not in Items clears the selection.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get => combo.SelectedItem;
            set => combo.SelectedIndex = value == null ? -1 : combo.Items.IndexOf(value);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler EditValueChanged;

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); combo.Focus(); }
    }
}

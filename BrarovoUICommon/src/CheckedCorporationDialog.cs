/*
 * Modal form wrapping a checkable tree of corporation objects, with a prompt label and OK and
 * Cancel buttons. The caller sets AvailableTypes, MultiCheckAllowed, PromptText and
 * IsSelectionNotRequired, shows the form, and after OK reads CheckedEntities. OK is enabled only
 * when an item is checked or no selection is required. This is recomputed every time the list
 * raises SelectionSetChanged or IsSelectionNotRequired is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Framework.Data;
using Brarovo.UI.Common.Controls.BrarovoGrid;

namespace Brarovo.UI.Common
{
    public class CheckedCorporationDialog: DevExpress.XtraEditors.XtraForm
    {
        private IContainer components;
        private DevExpress.XtraEditors.LabelControl labelPrompt;
        private CheckedCorporationObjectControl checkedCorporationObjectControl;
        private Button buttonOk;
        private Button buttonCancel;
        private bool isSelectionNotRequired;

        #region Public interface

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckedCorporationDialog"/> class.
        /// </summary>
        public CheckedCorporationDialog(bool useSimpleView = false)
        {
            // Must come first, because UpdateControls reads controls that are created here.
            InitializeComponent();
            // IsSelectionNotRequired is still false at this point, so OK starts disabled until
            // the property is set or an object is checked.
            UpdateControls();
            if (useSimpleView)
                checkedCorporationObjectControl.HideInfoColumns();
        }

        /// <summary>
        /// List of the permitted corporation data types.
        /// </summary>
        public IEnumerable<Type> AvailableTypes
        {
            get { return checkedCorporationObjectControl.AvailableTypes; }
            // Copies the sequence into a list; LINQ's ToList throws ArgumentNullException on a
            // null value.
            set { checkedCorporationObjectControl.AvailableTypes = value.ToList(); }
        }

        /// <summary>
        /// Checked corporation objects.
        /// </summary>
        public IEnumerable<PersistedEntity> CheckedEntities
        {
            // Lazy projection: each enumeration reflects the checks at that moment, not at the
            // time of the call.
            get { return checkedCorporationObjectControl.CheckedItems.Select(item => item.Entity); }
        }

        /// <summary>
        /// Allows checking multiple objects.
        /// </summary>
        public bool MultiCheckAllowed
        {
            get { return checkedCorporationObjectControl.MultiCheck; }
            set { checkedCorporationObjectControl.MultiCheck = value; }
        }

        /// <summary>
        /// Diaolog promt.
        /// </summary>
        public string PromptText
        {
            get { return labelPrompt.Text; }
            set { labelPrompt.Text = value; }
        }

        /// <summary>
        /// No object selection required.
        /// </summary>
        public bool IsSelectionNotRequired
        {
            get { return isSelectionNotRequired; }
            set { isSelectionNotRequired = value; UpdateControls(); }
        }

        #endregion

        #region Private implementation

        void UpdateControls()
        {
            // For example, with nothing checked and IsSelectionNotRequired false, OK is disabled;
            // checking one object enables it.
            buttonOk.Enabled = IsSelectionNotRequired || checkedCorporationObjectControl.CheckedItems.Any();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and returns this value from
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void checkedCorporationObjectControl_SelectionSetChanged()
        {
            UpdateControls();
        }
        #endregion

        #region Designer

        /// <summary>
        /// Disposes designer-owned components before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; resources supply text, positions and sizes. The list is set up as a
        /// tree view with its context menu, add, edit and delete items turned off.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CheckedCorporationDialog));
            var menuItemsFactory = new DefaultMenuItemsFactory();
            labelPrompt = new DevExpress.XtraEditors.LabelControl();
            checkedCorporationObjectControl = new CheckedCorporationObjectControl();
            buttonOk = new Button();
            buttonCancel = new Button();
            ((ISupportInitialize)checkedCorporationObjectControl).BeginInit();
            SuspendLayout();
            // 
            // labelPrompt
            // 
            resources.ApplyResources(labelPrompt, "labelPrompt");
            labelPrompt.Name = "labelPrompt";
            // 
            // checkedCorporationObjectControl
            // 
            resources.ApplyResources(checkedCorporationObjectControl, "checkedCorporationObjectControl");
            checkedCorporationObjectControl.ColumnsRemovingAvailable = true;
            checkedCorporationObjectControl.DataViewState = BrarovoDataViewState.TreeList;
            checkedCorporationObjectControl.ImageDirection = BrarovoDataViewImageDirection.Independent;
            checkedCorporationObjectControl.MenuItemsFactory = menuItemsFactory;
            checkedCorporationObjectControl.Name = "checkedCorporationObjectControl";
            checkedCorporationObjectControl.NeedContextMenuBuild = true;
            checkedCorporationObjectControl.OnlyWorkingDepartments = false;
            checkedCorporationObjectControl.RestoreLayout = true;
            checkedCorporationObjectControl.ShowAddMenuItem = false;
            checkedCorporationObjectControl.ShowClipboardMenu = false;
            checkedCorporationObjectControl.ShowContextMenu = false;
            checkedCorporationObjectControl.ShowDeleteMenuItem = false;
            checkedCorporationObjectControl.ShowEditMenuItem = false;
            checkedCorporationObjectControl.UseMultyColumnSortHelper = false;
            checkedCorporationObjectControl.SelectionSetChanged += checkedCorporationObjectControl_SelectionSetChanged;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // CheckedCorporationDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(checkedCorporationObjectControl);
            Controls.Add(labelPrompt);
            MinimizeBox = false;
            Name = "CheckedCorporationDialog";
            ShowIcon = false;
            ((ISupportInitialize)checkedCorporationObjectControl).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

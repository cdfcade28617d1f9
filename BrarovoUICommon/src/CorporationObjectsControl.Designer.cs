namespace Brarovo.UI.Common
{
    partial class CorporationObjectsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorporationObjectsControl));
            this.gridViewMain = new Brarovo.UI.Common.Controls.BrarovoGrid.BrarovoGridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJurPerson = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnStores = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageListCorporationObjects = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageListCorporationObjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewMain
            // 
            this.gridViewMain.AllowCopy = false;
            this.gridViewMain.AllowCut = false;
            this.gridViewMain.AllowPaste = false;
            this.gridViewMain.Appearance.FixedLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridViewMain.Appearance.FixedLine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridViewMain.Appearance.FixedLine.Options.UseBackColor = true;
            this.gridViewMain.Appearance.FixedLine.Options.UseForeColor = true;
            this.gridViewMain.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightSteelBlue;
            this.gridViewMain.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridViewMain.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridViewMain.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridViewMain.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightSteelBlue;
            this.gridViewMain.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewMain.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewMain.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewMain.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.LightSteelBlue;
            this.gridViewMain.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewMain.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewMain.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewMain.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.gridViewMain.Appearance.HorzLine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.gridViewMain.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewMain.Appearance.HorzLine.Options.UseForeColor = true;
            this.gridViewMain.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.gridViewMain.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewMain.Appearance.SelectedRow.BackColor = System.Drawing.Color.LightSteelBlue;
            this.gridViewMain.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewMain.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewMain.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewMain.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridViewMain.Appearance.VertLine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridViewMain.Appearance.VertLine.Options.UseBackColor = true;
            this.gridViewMain.Appearance.VertLine.Options.UseForeColor = true;
            this.gridViewMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.gridViewMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnType,
            this.gridColumnDescription,
            this.gridColumnCode,
            this.gridColumnAddress,
            this.gridColumnJurPerson,
            this.gridColumnStores});
            this.gridViewMain.GridControl = this;
            this.gridViewMain.Name = "gridViewMain";
            this.gridViewMain.OptionsMenu.EnableColumnMenu = false;
            this.gridViewMain.OptionsMenu.EnableFooterMenu = false;
            this.gridViewMain.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewMain.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewMain.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // gridColumnName
            // 
            resources.ApplyResources(this.gridColumnName, "gridColumnName");
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.MinWidth = 60;
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.OptionsColumn.AllowMove = false;
            // 
            // gridColumnType
            // 
            resources.ApplyResources(this.gridColumnType, "gridColumnType");
            this.gridColumnType.FieldName = "CorporatedTypeStr";
            this.gridColumnType.MinWidth = 70;
            this.gridColumnType.Name = "gridColumnType";
            this.gridColumnType.OptionsColumn.AllowEdit = false;
            this.gridColumnType.OptionsColumn.AllowMove = false;
            this.gridColumnType.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnDescription
            // 
            resources.ApplyResources(this.gridColumnDescription, "gridColumnDescription");
            this.gridColumnDescription.FieldName = "Description";
            this.gridColumnDescription.MinWidth = 100;
            this.gridColumnDescription.Name = "gridColumnDescription";
            this.gridColumnDescription.OptionsColumn.AllowMove = false;
            // 
            // gridColumnCode
            // 
            resources.ApplyResources(this.gridColumnCode, "gridColumnCode");
            this.gridColumnCode.FieldName = "DepartmentId";
            this.gridColumnCode.MinWidth = 50;
            this.gridColumnCode.Name = "gridColumnCode";
            this.gridColumnCode.OptionsColumn.AllowMove = false;
            // 
            // gridColumnAddress
            // 
            resources.ApplyResources(this.gridColumnAddress, "gridColumnAddress");
            this.gridColumnAddress.FieldName = "Address";
            this.gridColumnAddress.MinWidth = 50;
            this.gridColumnAddress.Name = "gridColumnAddress";
            this.gridColumnAddress.OptionsColumn.AllowMove = false;
            // 
            // gridColumnJurPerson
            // 
            resources.ApplyResources(this.gridColumnJurPerson, "gridColumnJurPerson");
            this.gridColumnJurPerson.FieldName = "JurPerson";
            this.gridColumnJurPerson.MinWidth = 100;
            this.gridColumnJurPerson.Name = "gridColumnJurPerson";
            this.gridColumnJurPerson.OptionsColumn.AllowEdit = false;
            this.gridColumnJurPerson.OptionsColumn.AllowMove = false;
            this.gridColumnJurPerson.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnStores
            // 
            resources.ApplyResources(this.gridColumnStores, "gridColumnStores");
            this.gridColumnStores.FieldName = "Stores";
            this.gridColumnStores.MinWidth = 150;
            this.gridColumnStores.Name = "gridColumnStores";
            this.gridColumnStores.OptionsColumn.AllowEdit = false;
            this.gridColumnStores.OptionsColumn.AllowMove = false;
            this.gridColumnStores.OptionsColumn.ReadOnly = true;
            // 
            // imageListCorporationObjects
            // 
            this.imageListCorporationObjects.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageListCorporationObjects.ImageStream")));
            // 
            // CorporationObjectsControl
            // 
            this.DataViewState = BrarovoDataViewState.TreeList;
            this.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this, "$this");
            this.MainView = this.gridViewMain;
            this.Name = "brarovoDataView";
            this.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMain});
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageListCorporationObjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Brarovo.UI.Common.Controls.BrarovoGrid.BrarovoGridView gridViewMain;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnType;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnDescription;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnCode;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnAddress;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnJurPerson;
        protected DevExpress.XtraGrid.Columns.GridColumn gridColumnStores;
        private DevExpress.Utils.ImageCollection imageListCorporationObjects;
    }
}

/*
 * A dialog that asks the server for new product prices from a markup percent, a rounding rule and,
 * optionally, one incoming invoice of a given day. The date constructor reads that day's invoices
 * into the document list, after a no-document entry. OK validates the rounding panel and copies
 * both panels' values into their properties. It then sends the request and, on success, stores the
 * answer in ProductsPrices and closes the form. The caller reads ProductsPrices after ShowDialog
 * returns OK.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Brarovo.Common.Extensions;
using Brarovo.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public class FillByDeliveryData : XtraForm
    {
        private System.ComponentModel.IContainer components;
		protected RoundRulePanel roundRulePanel;
		private SimpleButton buttonCancel;
		private SimpleButton buttonOK;
        protected LabelControl labelControlDoc;
        protected ComboBoxEdit comboBoxDocument;
        protected LabelControl labelWarning;
        protected PercentPanel percentPanel;        
        protected Dictionary<ProductSizeKey, decimal> productsPrices = new Dictionary<ProductSizeKey, decimal>();
        /// <summary>
        /// Keeps its default when the parameterless constructor is used, because only the date
        /// constructor sets it and fills the document list.
        /// </summary>
        private readonly DateTime date;

        public FillByDeliveryData()
        {
            this.InitializeComponent();
        }
        public FillByDeliveryData(DateTime date)
            : this()
        {
            this.date = date;
            this.SetData();
        }

        public Dictionary<ProductSizeKey, decimal> ProductsPrices
        {
            get { return productsPrices; }
        }
        #region Доки от поставщиков
        private void SetData()
        {
            var incomingDocsRecords = ServiceClientFactory.DocumentService.GetIncomingDocumentsRecords(date,
                date, DocumentType.INCOMING_INVOICE).CallSync();

            comboBoxDocument.Properties.Items.Clear();
            comboBoxDocument.Properties.Items.Add( Resources.FillByDeliveryDataNoDocument );
            comboBoxDocument.Properties.Items.AddRange( incomingDocsRecords.Select( r => new ComboBoxDocumentItem( r.DocumentSummaryCaption, r.DocumentID.GetValueOrFakeDefault() ) ).ToList() );
            // Index 0 is the no-document entry, so by default no invoice is used.
            comboBoxDocument.SelectedIndex = 0;
            labelWarning.Visible = false;
        }
        #endregion
        private void LoadData()
        {
            percentPanel.LoadData();
            roundRulePanel.LoadData();
        }

        protected virtual void buttonOK_Click(object sender, EventArgs e)
        {
            // Returning here leaves the form open, because buttonOK has no DialogResult of its
            // own.
            if( !roundRulePanel.ValidateControl() )
				return;
            // Must run before the request: PercentPanel.Percent is refreshed from its box only in
            // its LoadData.
            LoadData();

            // The no-document entry is a plain string, so the cast yields null and the request
            // carries no document id; a ComboBoxDocumentItem gives its Guid.
            Guid? incomingDocumentId = ( comboBoxDocument.EditValue as ComboBoxDocumentItem )?.Id;

            // Cleared first, so a failed request leaves the caller an empty result; on success the
            // field is replaced by the server's dictionary rather than filled.
            productsPrices.Clear();
            var helper = new AsyncCallHelper<Dictionary<ProductSizeKey, decimal>>();
            var call = ServiceClientFactory.ProductPriceFixedMarkupService.AutoGenerateNewProductPrices( MultiDepartments.Instance.ChainOrRmsSingleDepartment,
                percentPanel.Percent, incomingDocumentId, roundRulePanel.RoundRule );
            if( !helper.Call( call ) )
            {
                GuiUtil.ShowErrorMessage( this, Resources.CalculateByMarkupFailedToGetNewPrices, Resources.ErrorMessageCaption );
                return;
            }
            productsPrices = helper.Value;

            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Обработка закрытия формы и отчистка ресурсов

        protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillByDeliveryData));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlDoc = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxDocument = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelWarning = new DevExpress.XtraEditors.LabelControl();
            this.roundRulePanel = new Brarovo.UI.Common.RoundRulePanel();
            this.percentPanel = new Brarovo.UI.PercentPanel();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDocument.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelControlDoc
            // 
            resources.ApplyResources(this.labelControlDoc, "labelControlDoc");
            this.labelControlDoc.Name = "labelControlDoc";
            // 
            // comboBoxDocument
            // 
            resources.ApplyResources(this.comboBoxDocument, "comboBoxDocument");
            this.comboBoxDocument.Name = "comboBoxDocument";
            this.comboBoxDocument.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxDocument.Properties.Buttons"))))});
            this.comboBoxDocument.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // labelWarning
            // 
            this.labelWarning.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // roundRulePanel
            // 
            resources.ApplyResources(this.roundRulePanel, "roundRulePanel");
            this.roundRulePanel.Name = "roundRulePanel";
            // 
            // percentPanel
            // 
            resources.ApplyResources(this.percentPanel, "percentPanel");
            this.percentPanel.Name = "percentPanel";
            // 
            // FillByDeliveryData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.percentPanel);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.comboBoxDocument);
            this.Controls.Add(this.labelControlDoc);
            this.Controls.Add(this.roundRulePanel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillByDeliveryData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDocument.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private classes

        /// <summary>
        /// A combo entry that shows the document caption through ToString and carries the document
        /// id for the request.
        /// </summary>
        private class ComboBoxDocumentItem
        {
            private readonly Guid id;
            private readonly string text;

            public ComboBoxDocumentItem( string text, Guid id )
            {
                this.id = id;
                this.text = text;
            }

            public Guid Id
            {
                get { return id; }
            }

            public override string ToString()
            {
                return text;
            }
        }

        #endregion
    }
}

using DevExpress.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Brarovo.Common;
using Brarovo.Common.Extensions;
using Brarovo.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Properties;
using System.Resources;

namespace Brarovo.UI
{
    public class FillByInvoiceData : FillByDeliveryData
    {
        private readonly Dictionary<Product, decimal> invoicePrices;
        
        public FillByInvoiceData( Dictionary<Product, decimal> invoicePrices )
        {
            this.invoicePrices = invoicePrices;
            comboBoxDocument.Visible = false;
            percentPanel.Enabled = false;
            labelWarning.Visible = false;
            labelControlDoc.Visible = false;
        }

        protected override void buttonOK_Click( object sender, EventArgs e )
        {
            if( !roundRulePanel.ValidateControl() )
                return;
            productsPrices.Clear();

            productsPrices = CalcPrices( invoicePrices, roundRulePanel.RoundRule );

            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private static Dictionary<ProductSizeKey, decimal> CalcPrices( Dictionary<Product, decimal> basePrices, RoundRule roundRule )
        {
            var prices = new Dictionary<ProductSizeKey, decimal>();
            var roundingPrecision = roundRule.Precision;
            var roundingMode = roundRule.RoundMode;
            foreach( var pair in basePrices )
            {
                prices.Add( new ProductSizeKey( pair.Key, null ), CalculatePrice( pair.Key, pair.Value, roundingMode, roundingPrecision ) );
            }
            return prices;
        }

        private static decimal CalculatePrice( Product product, decimal basePrice, RoundMode roundingMode, decimal precision )
        {
            var price = basePrice * ( 1 + product.PriceMarkupPercent.GetValueOrFakeDefault() / 100 );
            return price.Round( roundingMode, precision );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillByInvoiceData));
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDocument.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelWarning
            // 
            this.labelWarning.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this, "$this");
            this.Name = "FillByInvoiceData";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxDocument.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
    }
}

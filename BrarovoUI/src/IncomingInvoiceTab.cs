/*
 * Sets up the tab that shows incoming invoices. The base page gets an IncomingInvoiceGrid from
 * CreateControl and fills it through LoadData.
 */
namespace Brarovo.UI
{
    public class IncomingInvoiceTab : Brarovo.Framework.UI.Common.BaseTabPage
    {
        public static string Id = "incomingInvoiceManager";

        public IncomingInvoiceTab( string baseName )
            : base( baseName )
        {
            tabHelpIndex = 205;
        }


        public override System.Windows.Forms.UserControl CreateControl()
        {
            return new IncomingInvoiceGrid();
        }

        public override string GetTabPageId()
        {
            return Id;
        }

        public override bool LoadData( System.Windows.Forms.UserControl control )
        {
            var incomingInvoiceGrid = (IncomingInvoiceGrid)control;
            // The cast assumes the control came from CreateControl. The false argument goes to
            // RefreshGrid unchanged.
            return incomingInvoiceGrid.RefreshGrid( false );
        }

    }
}

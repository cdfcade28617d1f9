// The main window's commands that open the incoming invoices and profit and loss tabs.
using System.Windows.Forms;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public partial class MainForm
    {
        partial void AddTabCommands(ToolStripMenuItem menu)
        {
            menu.DropDownItems.Add(Resources.MainFormIncomingInvoices, null,
                (sender, e) => OpenTab(new IncomingInvoiceTab(Resources.MainFormIncomingInvoices)));
            menu.DropDownItems.Add(Resources.MainFormPandLReport, null,
                (sender, e) => OpenTab(new PandLReportTab(Resources.MainFormPandLReport)));
        }
    }
}

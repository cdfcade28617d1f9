/*
 * Converts incoming invoices from CSV on top of CsvProductConverter. Item preprocessing is turned
 * off, and each row is read into a plain CsvProductRecord.
 */
using Brarovo.Common.Csv;

namespace Brarovo.UI
{
    internal class CsvIncomingInvoiceConverter : CsvProductConverter
    {
        #region Construction

        public CsvIncomingInvoiceConverter()
        {
        }

        /// <summary>
        /// Puts the path in the inherited fileNameDocument field. The parameterless constructor
        /// leaves that field unset.
        /// </summary>
        public CsvIncomingInvoiceConverter(string fileNameDocument)
        {
            this.fileNameDocument = fileNameDocument;
        }

        #endregion
        #region Protected members

        protected override bool PreprocessItems
        {
            get { return false; }
        }

        protected override ICsvProductRecord CreateRecord()
        {
            return new CsvProductRecord();
        }

        #endregion
    }
}

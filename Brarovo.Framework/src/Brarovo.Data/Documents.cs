using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Data;

namespace Brarovo.Data
{
    public enum DocumentType
    {
        INCOMING_INVOICE,
        PRODUCTION_DOCUMENT
    }

    /// <summary>A line of a document: a product (in a size, or none) with its amount and price.</summary>
    public class DocumentItem
    {
        public DocumentItem(ProductSizeKey product, decimal amount, decimal price)
        {
            Product = product;
            Amount = amount;
            Price = price;
        }

        public ProductSizeKey Product { get; private set; }
        public decimal Amount { get; private set; }
        public decimal Price { get; private set; }

        public decimal Sum
        {
            get { return Amount * Price; }
        }
    }

    /// <summary>An incoming invoice or a production document of a department.</summary>
    public class IncomingDocument : PersistedEntity
    {
        public IncomingDocument(Guid id, DocumentType type, string number, DateTime date, DepartmentEntity department) : base(id)
        {
            Type = type;
            Number = number;
            Date = date;
            Department = department;
            Items = new List<DocumentItem>();
        }

        public DocumentType Type { get; private set; }
        public string Number { get; private set; }
        public DateTime Date { get; private set; }
        public DepartmentEntity Department { get; private set; }
        public string Supplier { get; set; }
        public List<DocumentItem> Items { get; private set; }

        public decimal Sum
        {
            get { return Items.Sum(item => item.Sum); }
        }
    }

    /// <summary>A document in a list to choose from.</summary>
    public class IncomingDocumentRecord
    {
        public IncomingDocumentRecord(Guid? documentId, string documentSummaryCaption)
        {
            DocumentID = documentId;
            DocumentSummaryCaption = documentSummaryCaption;
        }

        public Guid? DocumentID { get; private set; }
        public string DocumentSummaryCaption { get; private set; }
    }

    /// <summary>
    /// A product size's entry in one department's price list: its own price and inclusion, and, in
    /// a price list of a client category, the category's.
    /// </summary>
    public class DepartmentPriceList
    {
        public DepartmentEntity Department { get; set; }
        public ClientPriceCategory CategoryProvider { get; set; }
        public bool Included { get; set; }
        public decimal? Price { get; set; }
        public bool? IncludedInCategory { get; set; }
        public decimal? CategoryPrice { get; set; }
    }

    /// <summary>A product size with its entries in the departments' price lists.</summary>
    public class MenuRow
    {
        public MenuRow(ProductSizeKey productSizeKey)
        {
            ProductSizeKey = productSizeKey;
            DepartmentPriceList = new List<DepartmentPriceList>();
        }

        public ProductSizeKey ProductSizeKey { get; private set; }
        public List<DepartmentPriceList> DepartmentPriceList { get; private set; }
    }

    /// <summary>A document that changes the departments' menus from its date on.</summary>
    public class MenuChangesDocument : PersistedEntity
    {
        public MenuChangesDocument(Guid id, string number, DateTime date) : base(id)
        {
            Number = number;
            Date = date;
            Rows = new List<MenuRow>();
        }

        public string Number { get; private set; }
        public DateTime Date { get; private set; }
        public List<MenuRow> Rows { get; private set; }
    }

    /// <summary>A department's profit and loss over a period.</summary>
    public class PandLRecord
    {
        public PandLRecord(DepartmentEntity department, decimal revenue, decimal costOfSales)
        {
            Department = department;
            Revenue = revenue;
            CostOfSales = costOfSales;
        }

        public DepartmentEntity Department { get; private set; }
        public decimal Revenue { get; private set; }
        public decimal CostOfSales { get; private set; }

        public decimal GrossProfit
        {
            get { return Revenue - CostOfSales; }
        }
    }
}

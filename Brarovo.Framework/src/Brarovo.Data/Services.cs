using System;
using System.Collections.Generic;

namespace Brarovo.Data
{
    /// <summary>A prepared call to the server; CallSync runs it and returns the answer.</summary>
    public class ServiceCall<T>
    {
        private readonly Func<T> call;

        public ServiceCall(Func<T> call)
        {
            this.call = call;
        }

        /// <summary>Runs the call; a failure on the server comes back as an exception.</summary>
        public T CallSync()
        {
            return call();
        }
    }

    public interface IDocumentService
    {
        /// <summary>The documents of that type dated from..to (days included), for a choice list.</summary>
        ServiceCall<List<IncomingDocumentRecord>> GetIncomingDocumentsRecords(DateTime from, DateTime to, DocumentType type);

        /// <summary>The documents of that type dated from..to (days included).</summary>
        ServiceCall<List<IncomingDocument>> GetIncomingDocuments(DateTime from, DateTime to, DocumentType type);

        ServiceCall<List<MenuChangesDocument>> GetMenuChangesDocuments();
    }

    public interface IProductPriceFixedMarkupService
    {
        /// <summary>
        /// A new price per product size: the document's item price, or with no document the
        /// product's cost at the department (at any department when it is null), raised by percent
        /// and rounded by the rule.
        /// </summary>
        ServiceCall<Dictionary<ProductSizeKey, decimal>> AutoGenerateNewProductPrices(DepartmentEntity department, decimal percent, Guid? documentId, RoundRule roundRule);

        /// <summary>Per department and key: the cost on that date raised by the product's markup, rounded and held to the threshold.</summary>
        ServiceCall<Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, decimal>>> CalculatePricesWithFixedMarkupAndThresholdForDepartments(
            ICollection<ProductSizeKey> products, ICollection<DepartmentEntity> departments, DateTime date,
            PriceMarkupCalculationOptions options, ClientPriceCategory priceCategory);
    }

    public interface IStoreService
    {
        /// <summary>Per department and product, the cost known from its incoming documents up to that date.</summary>
        ServiceCall<Dictionary<DepartmentEntity, Dictionary<Product, EvaluableDecimalValue>>> GetNonEstimatedProductsCost(DateTime date);
    }

    public interface IReportService
    {
        /// <summary>The department's menu on that date: one row per product size with its entry.</summary>
        ServiceCall<List<MenuRow>> GetMenuReport(DepartmentEntity department, DateTime date);

        /// <summary>Revenue and cost of sales per department for sales dated from..to (days included).</summary>
        ServiceCall<List<PandLRecord>> GetPandLReport(DateTime from, DateTime to);
    }

    /// <summary>
    /// The client's access to the server's services.
    /// </summary>
    public static class ServiceClientFactory
    {
        public static IDocumentService DocumentService { get; private set; }
        public static IProductPriceFixedMarkupService ProductPriceFixedMarkupService { get; private set; }
        public static IStoreService StoreService { get; private set; }
        public static IReportService ReportService { get; private set; }

        /// <summary>Points the client at a server.</summary>
        public static void Connect(IDocumentService documentService, IProductPriceFixedMarkupService productPriceFixedMarkupService,
            IStoreService storeService, IReportService reportService)
        {
            DocumentService = documentService;
            ProductPriceFixedMarkupService = productPriceFixedMarkupService;
            StoreService = storeService;
            ReportService = reportService;
        }
    }
}

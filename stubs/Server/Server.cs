// In-process stand-in of the back-office server: answers computed from its data file (ServerData.cs);
// a call it cannot answer throws a BrarovoException when it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Extensions;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;

namespace Brarovo.Server
{
    public partial class StubServer : IDocumentService, IProductPriceFixedMarkupService, IStoreService, IReportService
    {
        /// <summary>Everything the client caches.</summary>
        public IEnumerable<PersistedEntity> Entities
        {
            get { return entities; }
        }

        /// <summary>The departments the current user works in.</summary>
        public IEnumerable<Guid> CurrentUserDepartmentIds
        {
            get { return currentUserDepartmentIds; }
        }

        public ServiceCall<List<IncomingDocumentRecord>> GetIncomingDocumentsRecords(DateTime from, DateTime to, DocumentType type)
        {
            return new ServiceCall<List<IncomingDocumentRecord>>(() => Documents(from, to, type)
                .Select(d => new IncomingDocumentRecord(d.Id, string.Format("{0} {1:d} — {2}, {3:0.00}", d.Number, d.Date, d.Department, d.Sum)))
                .ToList());
        }

        public ServiceCall<List<IncomingDocument>> GetIncomingDocuments(DateTime from, DateTime to, DocumentType type)
        {
            return new ServiceCall<List<IncomingDocument>>(() => Documents(from, to, type).ToList());
        }

        public ServiceCall<List<MenuChangesDocument>> GetMenuChangesDocuments()
        {
            return new ServiceCall<List<MenuChangesDocument>>(() => menuChanges.ToList());
        }

        public ServiceCall<Dictionary<ProductSizeKey, decimal>> AutoGenerateNewProductPrices(DepartmentEntity department, decimal percent, Guid? documentId, RoundRule roundRule)
        {
            return new ServiceCall<Dictionary<ProductSizeKey, decimal>>(() =>
            {
                var place = department == null ? null : Find<DepartmentEntity>(department.Id);
                var prices = documentId.HasValue
                    ? Find<IncomingDocument>(documentId.Value).Items.Select(item => new KeyValuePair<ProductSizeKey, decimal>(item.Product, item.Price))
                    : Costs(d => place == null || d.Department == place).Select(cost => new KeyValuePair<ProductSizeKey, decimal>(new ProductSizeKey(cost.Key, null), cost.Value));
                var result = new Dictionary<ProductSizeKey, decimal>();
                foreach (var price in prices)
                    foreach (var key in price.Key.ProductSize == null ? price.Key.Product.WithSizes() : new[] { price.Key })
                        result[key] = Raise(price.Value, percent, roundRule);
                return result;
            });
        }

        public ServiceCall<Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, decimal>>> CalculatePricesWithFixedMarkupAndThresholdForDepartments(
            ICollection<ProductSizeKey> products, ICollection<DepartmentEntity> departments, DateTime date,
            PriceMarkupCalculationOptions options, ClientPriceCategory priceCategory)
        {
            return new ServiceCall<Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, decimal>>>(() =>
            {
                var category = priceCategory == null || priceCategory.IsBasePriceList ? baseCategory : Find<ClientPriceCategory>(priceCategory.Id);
                var menu = Menu(date);
                var result = new Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, decimal>>();
                foreach (var department in departments)
                {
                    var place = Find<DepartmentEntity>(department.Id);
                    var costs = Costs(place, date);
                    var prices = result[department] = new Dictionary<ProductSizeKey, decimal>();
                    foreach (var key in products.Where(k => costs.ContainsKey(k.Product)))
                    {
                        var price = Raise(costs[key.Product], key.Product.PriceMarkupPercent ?? 0, options.RoundRule);
                        (bool Included, decimal? Price) current;
                        if (menu.TryGetValue((place, key, category), out current) && current.Included && current.Price.HasValue
                            && Math.Abs(price - current.Price.Value) <= current.Price.Value * options.ThresholdPercent / 100)
                            price = current.Price.Value;
                        prices[key] = price;
                    }
                }
                return result;
            });
        }

        public ServiceCall<Dictionary<DepartmentEntity, Dictionary<Product, EvaluableDecimalValue>>> GetNonEstimatedProductsCost(DateTime date)
        {
            return new ServiceCall<Dictionary<DepartmentEntity, Dictionary<Product, EvaluableDecimalValue>>>(() => entities.OfType<DepartmentEntity>()
                .ToDictionary(d => d, d => Costs(d, date).ToDictionary(cost => cost.Key, cost => new EvaluableDecimalValue(cost.Value))));
        }

        public ServiceCall<List<MenuRow>> GetMenuReport(DepartmentEntity department, DateTime date)
        {
            return new ServiceCall<List<MenuRow>>(() =>
            {
                var place = Find<DepartmentEntity>(department.Id);
                return Menu(date).Where(m => m.Key.Department == place && m.Key.Category == baseCategory).Select(m =>
                {
                    var row = new MenuRow(m.Key.Key);
                    row.DepartmentPriceList.Add(new DepartmentPriceList
                    {
                        Department = department, CategoryProvider = baseCategory, Included = m.Value.Included, Price = m.Value.Price
                    });
                    return row;
                }).ToList();
            });
        }

        public ServiceCall<List<PandLRecord>> GetPandLReport(DateTime from, DateTime to)
        {
            return new ServiceCall<List<PandLRecord>>(() => sales.Where(s => s.Date.Date >= from.Date && s.Date.Date <= to.Date)
                .GroupBy(s => s.Department).OrderBy(g => g.Key.Code)
                .Select(g => new PandLRecord(g.Key, g.Sum(s => s.Sum), g.Sum(s => s.Amount * CostOrZero(g.Key, s.Key.Product, s.Date))))
                .ToList());
        }

        private IEnumerable<IncomingDocument> Documents(DateTime from, DateTime to, DocumentType type)
        {
            return documents.Where(d => d.Type == type && d.Date.Date >= from.Date && d.Date.Date <= to.Date)
                .OrderBy(d => d.Date).ThenBy(d => d.Number, StringComparer.Ordinal);
        }

        /// <summary>Each product's price in the latest incoming invoice passing the filter.</summary>
        private Dictionary<Product, decimal> Costs(Func<IncomingDocument, bool> filter)
        {
            return Documents(DateTime.MinValue, DateTime.MaxValue, DocumentType.INCOMING_INVOICE).Where(filter)
                .SelectMany(d => d.Items).GroupBy(item => item.Product.Product).ToDictionary(g => g.Key, g => g.Last().Price);
        }

        private Dictionary<Product, decimal> Costs(DepartmentEntity department, DateTime date)
        {
            return Costs(d => d.Department == department && d.Date.Date <= date.Date);
        }

        private decimal CostOrZero(DepartmentEntity department, Product product, DateTime date)
        {
            decimal cost;
            return Costs(department, date).TryGetValue(product, out cost) ? cost : 0;
        }

        private static decimal Raise(decimal price, decimal percent, RoundRule rule)
        {
            return (price * (1 + percent / 100)).Round(rule.RoundMode, rule.Precision);
        }

        /// <summary>The stored price lists with the menu changes dated up to that day applied in date order.</summary>
        private Dictionary<(DepartmentEntity Department, ProductSizeKey Key, ClientPriceCategory Category), (bool Included, decimal? Price)> Menu(DateTime date)
        {
            var menu = new Dictionary<(DepartmentEntity Department, ProductSizeKey Key, ClientPriceCategory Category), (bool Included, decimal? Price)>(priceList);
            foreach (var document in menuChanges.Where(d => d.Date.Date <= date.Date).OrderBy(d => d.Date).ThenBy(d => d.Number, StringComparer.Ordinal))
                foreach (var row in document.Rows)
                    foreach (var entry in row.DepartmentPriceList)
                    {
                        menu[(entry.Department, row.ProductSizeKey, baseCategory)] = (entry.Included, entry.Price);
                        if (!entry.CategoryProvider.IsBasePriceList && entry.IncludedInCategory.HasValue)
                            menu[(entry.Department, row.ProductSizeKey, entry.CategoryProvider)] = (entry.IncludedInCategory.Value, entry.CategoryPrice);
                    }
            return menu;
        }

        private T Find<T>(Guid id) where T : PersistedEntity
        {
            PersistedEntity entity;
            if (byId.TryGetValue(id, out entity) && entity is T)
                return (T)entity;
            throw new BrarovoException(string.Format("Unknown {0} {1}", typeof(T).Name, id));
        }
    }
}

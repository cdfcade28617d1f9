/*
 * Works out new sale prices for a set of product sizes across departments, using a fixed markup
 * and threshold for one price category on one date. TryCalculate sends the whole request to the
 * server in a single call. On success, it turns the per-department answer into a per-product
 * lookup and stores it in DepartmentProductsPrices. On failure, it shows an error message instead.
 * Separate static helpers regroup price maps in the same way and fetch product costs per
 * department.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Properties;
using Brarovo.Data;
using Brarovo.Framework.Common;

namespace Brarovo.UI.Pricing {
    public class ProductPricesMarkupCalculator {

        /// <summary>
        /// Only stores the inputs, and no server call happens here, so DepartmentProductsPrices
        /// stays unset until TryCalculate succeeds.
        /// </summary>
        public ProductPricesMarkupCalculator(ClientPriceCategory priceCategory, ICollection<ProductSizeKey> products, DateTime date, PricingOptionsDialogModel pricingOptions) {
            Products = products;
            Date = date;
            PricingOptions = pricingOptions;
            PriceCategory = priceCategory;
        }

		/// <summary>
		/// Keyed by product size, then by department; a failed TryCalculate leaves the previous
		/// value untouched, so read it only after TryCalculate returns true.
		/// </summary>
		public Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, decimal>> DepartmentProductsPrices { get; private set; }

        public ICollection<ProductSizeKey> Products { get; private set; }
        public ClientPriceCategory PriceCategory { get; private set; }
        public DateTime Date { get; private set; }

        public PricingOptionsDialogModel PricingOptions { get; private set; }
        public RoundRule RoundRule { get; private set; }

        public decimal Percent { get; private set; }

        /// <summary>
        /// Returns true when the server call succeeded and DepartmentProductsPrices was refreshed.
        /// </summary>
        public bool TryCalculate(ICollection<DepartmentEntity> departments) {
            return GetPricesFromServer(departments);
        }
        
        private bool GetPricesFromServer(ICollection<DepartmentEntity> departments) {
            var asyncCall = new AsyncCallHelper<Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, decimal>>>();
            // Products is copied into a HashSet so each key is sent once, and Date.Date sends the
            // calendar day without its time of day.
            var call = ServiceClientFactory.ProductPriceFixedMarkupService.CalculatePricesWithFixedMarkupAndThresholdForDepartments(new HashSet<ProductSizeKey>(Products), departments, Date.Date, PricingOptions.ToPriceMarkupCalculationOptions(), PriceCategory);

            // success tells whether asyncCall.Value holds a result; only then is it read below.
            var success = asyncCall.Call(call);

            if (success) {
                DepartmentProductsPrices = ReformatCalculatedPrices(asyncCall.Value);
            } else {
                GuiUtil.ShowErrorMessage(null, Resources.CalculateByMarkupFailedToGetNewPrices, Resources.ErrorMessageCaption);
            }

            return success;
        }

        /// <summary>
        /// Each Product is expanded into the keys returned by WithSizes, and every one of those
        /// keys gets that product's price. If two products in one department yield the same key,
        /// ToDictionary throws because that department appears twice in the group.
        /// </summary>
        public static Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, TPrice>> ReformatCalculatedPrices<TPrice>(Dictionary<DepartmentEntity, Dictionary<Product, TPrice>> byDepartment) {
            List<Triplet<ProductSizeKey, DepartmentEntity, TPrice>> pricesFlatList = new List<Triplet<ProductSizeKey, DepartmentEntity, TPrice>>();
            foreach (var byProductPair in byDepartment) {
                var dep = byProductPair.Key;

                var departmentPrices = byProductPair.Value;
                foreach (var price in departmentPrices) {
                    pricesFlatList.AddRange(price.Key.WithSizes().Select(productSizeKey => new Triplet<ProductSizeKey, DepartmentEntity, TPrice>(productSizeKey, dep, price.Value)));
                }
            }
            var groupedByProduct = pricesFlatList.GroupBy(rec => rec.First);
            var result = new Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, TPrice>>();
            foreach (var productGroup in groupedByProduct) {
                var pricesByDepartment = productGroup.ToDictionary(r => r.Second, r => r.Third);
                result.Add(productGroup.Key, pricesByDepartment);
            }
            return result;
        }

        /// <summary>
        /// Inverts a department-to-product map into a product-to-department map. For example, {A:
        /// {p1: 10, p2: 12}, B: {p1: 11}} becomes {p1: {A: 10, B: 11}, p2: {A: 12}}. Each pair
        /// occurs once because keys are unique at both levels.
        /// </summary>
        public static Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, TPrice>> ReformatCalculatedPrices<TPrice>(Dictionary<DepartmentEntity, Dictionary<ProductSizeKey, TPrice>> byDepartment) {
            List<Triplet<ProductSizeKey, DepartmentEntity, TPrice>> pricesFlatList = new List<Triplet<ProductSizeKey, DepartmentEntity, TPrice>>();
            foreach (var byProductPair in byDepartment) {
                var dep = byProductPair.Key;

                var departmentPrices = byProductPair.Value;
                foreach (var price in departmentPrices) {
                    pricesFlatList.Add(new Triplet<ProductSizeKey, DepartmentEntity, TPrice>(price.Key, dep, price.Value));
                }
            }
            var groupedByProduct = pricesFlatList.GroupBy(rec => rec.First);
            var result = new Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, TPrice>>();
            foreach (var productGroup in groupedByProduct) {
                var pricesByDepartment = productGroup.ToDictionary(r => r.Second, r => r.Third);
                result.Add(productGroup.Key, pricesByDepartment);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the call fails, without showing any message, so callers must check for
        /// null themselves.
        /// </summary>
        public static Dictionary<DepartmentEntity, Dictionary<Product, EvaluableDecimalValue>> GetCostsFromServer(DateTime date) {
            var call = ServiceClientFactory.StoreService.GetNonEstimatedProductsCost(date);
            var asyncCall = new AsyncCallHelper<Dictionary<DepartmentEntity, Dictionary<Product, EvaluableDecimalValue>>>();
            if (!asyncCall.Call(call)) {
                return null;
            }
            return asyncCall.Value;
        }
    }
}

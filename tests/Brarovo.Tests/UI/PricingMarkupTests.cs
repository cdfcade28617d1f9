// Tests of the prices by fixed markup and threshold and of the product costs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;
using Brarovo.UI.Pricing;
using Brarovo.UI.Properties;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    /// <summary>
    /// Each test works on the stub server's data; Describe prints each value as product key, the
    /// department's first letter and the value with at most two decimals, so 295.00 reads 295.
    /// </summary>
    public class PricingMarkupTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test connects first.
        /// </summary>
        public PricingMarkupTests() => Program.ConnectToServer(null);

        /// <summary>As "product (size)/department's initial value", sorted.</summary>
        private static string Describe<T>(Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, T>> values) => string.Join(", ", values.SelectMany(p => p.Value
            .Select(d => string.Format(CultureInfo.InvariantCulture, "{0}/{1} {2:0.##}", p.Key, d.Key.NameLocal[0], d.Value))).OrderBy(s => s, StringComparer.Ordinal));

        /// <summary>As the main window's command: all products' sizes on 31 March, rounded up to 10, threshold 5 %.</summary>
        private static ProductPricesMarkupCalculator Calculator(ClientPriceCategory category) => new ProductPricesMarkupCalculator(category,
            EntityManager.INSTANCE.GetAllNotDeleted<Product>().SelectMany(p => p.WithSizes()).ToList(), new DateTime(2026, 3, 31),
            new PricingOptionsDialogModel { RoundRule = new RoundRule(RoundMode.UP, 10), ThresholdPercent = 5, PriceCategory = category });

        [Fact]
        public void TryCalculateAppliesMarkupRoundingThresholdAndCategory()
        {
            // Single requires exactly one category named VIP, or the test throws.
            var calculator = Calculator(EntityManager.INSTANCE.GetAll<ClientPriceCategory>().Single(c => c.NameLocal == "VIP"));
            // True means the calculation succeeded for the two departments; entries are sorted
            // ordinally, so Beef Steak comes first.
            Assert.True(calculator.TryCalculate(new[] { Department("Central Restaurant"), Department("Riverside Cafe") }));
            // Costs × (1 + markup), up to 10; Central's VIP steak price 295 stays (within 5 %).
            Assert.Equal("Beef Steak/C 295, Beef Steak/R 330, Cola 0.5/C 70, Cola 0.5/R 70, Mineral Water/C 30, Tomato Soup (Large)/C 80, " +
                "Tomato Soup (Large)/R 120, Tomato Soup (Small)/C 80, Tomato Soup (Small)/R 120", Describe(calculator.DepartmentProductsPrices));
        }

        [Fact]
        public void FailedCalculationShowsErrorAndKeepsNoPrices()
        {
            // With no price category and a department unknown to the server, the calculation is
            // expected to fail.
            var calculator = Calculator(null);
            // Starts true so the false checked below comes from TryCalculate.
            var done = true;
            Assert.Equal(new[] { Resources.CalculateByMarkupFailedToGetNewPrices },
                ModalDialogs.Messages(() => done = calculator.TryCalculate(new[] { new Department(Guid.NewGuid(), new LocalizableValue("Unknown")) })));
            Assert.False(done);
            // A failed run leaves no partial prices behind.
            Assert.Null(calculator.DepartmentProductsPrices);
        }

        /// <summary>
        /// GetCostsFromServer gives costs as of 15 March and ReformatCalculatedPrices keys them by
        /// product size: both Tomato Soup sizes share one cost per department, 40 at Central and 60
        /// at Riverside, and Riverside has no Cola cost yet.
        /// </summary>
        [Fact]
        public void CostsFromServerAreSpreadOverProductSizes()
        {
            // Latest invoice prices up to 15 March per department (Riverside's cola comes on the 20th).
            Assert.Equal("Beef Steak/C 200, Beef Steak/R 220, Cola 0.5/C 35, Mineral Water/C 20, Tomato Soup (Large)/C 40, Tomato Soup (Large)/R 60, " +
                "Tomato Soup (Small)/C 40, Tomato Soup (Small)/R 60",
                Describe(ProductPricesMarkupCalculator.ReformatCalculatedPrices(ProductPricesMarkupCalculator.GetCostsFromServer(new DateTime(2026, 3, 15)))));
        }
    }
}

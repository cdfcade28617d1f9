/*
 * Tests of the stand-in server reached through the program's own joining (Program.ConnectToServer):
 * its answers are computed from stubs/Server/data.xml (the expected numbers are worked out by hand
 * from that file) and a call it cannot answer fails on the client's side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;
using Brarovo.UI.Common;
using Xunit;

namespace Brarovo.Tests.Server
{
    public class StubServerTests
    {
        private static readonly Guid CentralId = new Guid("d0000000-0000-0000-0000-000000000001");
        private static readonly Guid ColaId = new Guid("f0000000-0000-0000-0000-000000000003");

        [Fact]
        public void ConnectedClientGetsTheDataAndAnswersComputedFromIt()
        {
            Program.ConnectToServer(null);
            Assert.Equal(2, EntityManager.INSTANCE.GetAllNotDeleted<Department>().Count());
            Assert.Equal(new[] { CentralId }, CompanySetup.CurrentUserDepartmentIds);

            var helper = new AsyncCallHelper<List<PandLRecord>>();
            Assert.True(helper.Call(ServiceClientFactory.ReportService.GetPandLReport(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31))));
            // Central: 620 + 240 + 272 + 30 sold at costs 2 × 200 + 3 × 40 + 4 × 35 + 1 × 0 (no invoice of
            // Extra Cheese); Riverside: 260 at 2 × 60 (its sale of 02.04 is outside).
            Assert.Equal(new[] { "Central Restaurant 1162 660", "Riverside Cafe 260 120" },
                helper.Value.Select(r => r.Department + " " + r.Revenue + " " + r.CostOfSales));
        }

        [Fact]
        public void CallNamingAnUnknownDocumentFails()
        {
            Program.ConnectToServer(null);
            var helper = new AsyncCallHelper<Dictionary<ProductSizeKey, decimal>>();
            Assert.False(helper.Call(ServiceClientFactory.ProductPriceFixedMarkupService.AutoGenerateNewProductPrices(
                null, 10, Guid.NewGuid(), new RoundRule(RoundMode.MATH, 1))));
        }

        [Fact]
        public void MenuAndCostsTakeWhatIsDatedUpToTheDay()
        {
            var server = Program.ConnectToServer(null);
            var central = (DepartmentEntity)EntityManager.INSTANCE.Get(CentralId);
            Func<DateTime, string> menu = date => string.Join(", ", server.GetMenuReport(central, date).CallSync()
                .Select(r => r.ProductSizeKey + " " + (r.DepartmentPriceList.Single().Included ? r.DepartmentPriceList.Single().Price + "" : "-")));
            Assert.Equal("Tomato Soup (Small) 75, Tomato Soup (Large) 120, Beef Steak 310, Cola 0.5 60, Mineral Water -, Extra Cheese 30",
                menu(new DateTime(2026, 3, 11, 23, 0, 0)));
            // MC-001 of 12.03 sets Cola to 68 and puts Mineral Water on the menu at 30.
            Assert.Equal("Tomato Soup (Small) 75, Tomato Soup (Large) 120, Beef Steak 310, Cola 0.5 68, Mineral Water 30, Extra Cheese 30",
                menu(new DateTime(2026, 3, 12)));

            // Cola came at 30 (INV-001, 02.03), then at 35 (INV-002, 10.03).
            var cola = (Product)EntityManager.INSTANCE.Get(ColaId);
            Func<DateTime, decimal?> cost = date => server.GetNonEstimatedProductsCost(date).CallSync()[central][cola].Value;
            Assert.Equal(30m, cost(new DateTime(2026, 3, 9)));
            Assert.Equal(35m, cost(new DateTime(2026, 3, 10)));
        }
    }
}

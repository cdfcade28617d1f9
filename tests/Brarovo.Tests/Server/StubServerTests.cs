// Tests of the client's calls to the stand-in server as the program joins them (Program.ConnectToServer):
// the answers come from stubs/Server/data.xml (expected numbers worked out by hand) or the call fails.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.UI;
using Brarovo.UI.Common;
using Xunit;

namespace Brarovo.Tests.Server
{
    public class StubServerTests
    {
        [Fact]
        public void CallGivesTheAnswerComputedFromTheData_OrFalseWhenTheServerFails()
        {
            Program.ConnectToServer(null);
            var report = new AsyncCallHelper<List<PandLRecord>>();
            Assert.True(report.Call(ServiceClientFactory.ReportService.GetPandLReport(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31))));
            // Central: 620 + 240 + 272 + 30 sold at 2 × 200 + 3 × 40 + 4 × 35 + 0; Riverside: 260 at 2 × 60 (not its April sale).
            Assert.Equal(new[] { "Central Restaurant 1162 660", "Riverside Cafe 260 120" }, report.Value.Select(r => r.Department + " " + r.Revenue + " " + r.CostOfSales));
            // A document the server does not know.
            Assert.False(new AsyncCallHelper<Dictionary<ProductSizeKey, decimal>>().Call(ServiceClientFactory.ProductPriceFixedMarkupService
                .AutoGenerateNewProductPrices(null, 10, Guid.NewGuid(), new RoundRule(RoundMode.MATH, 1))));
        }
    }
}

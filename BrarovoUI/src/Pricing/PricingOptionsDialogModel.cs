// The options of a price calculation by markup that the user sets in PricingOptionsDialog.
using Brarovo.Data;

namespace Brarovo.UI.Pricing
{
    public class PricingOptionsDialogModel
    {
        public RoundRule RoundRule { get; set; }

        /// <summary>A current price stays while the new one differs from it by no more than this percent.</summary>
        public decimal ThresholdPercent { get; set; }

        public ClientPriceCategory PriceCategory { get; set; }

        public PriceMarkupCalculationOptions ToPriceMarkupCalculationOptions()
        {
            return new PriceMarkupCalculationOptions(RoundRule, ThresholdPercent);
        }
    }
}

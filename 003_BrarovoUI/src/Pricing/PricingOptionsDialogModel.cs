// The options of a price calculation by markup that the user sets in PricingOptionsDialog.
using Brarovo.Data;

namespace Brarovo.UI.Pricing
{
    /// <summary>
    /// Rounding rule, threshold and price category of a price calculation by markup.
    /// </summary>
    public class PricingOptionsDialogModel
    {
        public RoundRule RoundRule { get; set; }

        /// <summary>A current price stays while the new one differs from it by no more than this percent.</summary>
        public decimal ThresholdPercent { get; set; }

        /// <summary>The price list whose current prices the threshold keeps.</summary>
        public ClientPriceCategory PriceCategory { get; set; }

        public PriceMarkupCalculationOptions ToPriceMarkupCalculationOptions()
        {
            return new PriceMarkupCalculationOptions(RoundRule, ThresholdPercent);
        }
    }
}

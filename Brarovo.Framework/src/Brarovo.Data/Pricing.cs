using System;
using Brarovo.Common;

namespace Brarovo.Data
{
    public enum RoundMode
    {
        /// <summary>To the nearest multiple, halves away from zero.</summary>
        MATH,
        UP,
        DOWN
    }

    /// <summary>How prices are rounded: to a multiple of Precision, by RoundMode.</summary>
    public class RoundRule
    {
        public RoundRule(RoundMode roundMode, decimal precision)
        {
            RoundMode = roundMode;
            Precision = precision;
        }

        public RoundMode RoundMode { get; private set; }
        public decimal Precision { get; private set; }
    }

    /// <summary>A price list: the base prices, or the prices of a category of clients.</summary>
    public class ClientPriceCategory : NamedEntity
    {
        public ClientPriceCategory(Guid id, LocalizableValue name, bool isBasePriceList) : base(id, name)
        {
            IsBasePriceList = isBasePriceList;
        }

        public bool IsBasePriceList { get; private set; }
    }

    /// <summary>What a price calculation by markup takes besides the costs.</summary>
    public class PriceMarkupCalculationOptions
    {
        public PriceMarkupCalculationOptions(RoundRule roundRule, decimal thresholdPercent)
        {
            RoundRule = roundRule;
            ThresholdPercent = thresholdPercent;
        }

        public RoundRule RoundRule { get; private set; }

        /// <summary>A current price stays while the new one differs from it by no more than this percent.</summary>
        public decimal ThresholdPercent { get; private set; }
    }

    /// <summary>A value that may be unknown (a cost with no incoming document, say).</summary>
    public struct EvaluableDecimalValue
    {
        public EvaluableDecimalValue(decimal? value) : this()
        {
            Value = value;
        }

        public decimal? Value { get; private set; }

        public bool IsEvaluated
        {
            get { return Value.HasValue; }
        }

        public override string ToString()
        {
            return Value.HasValue ? Value.Value.ToString() : string.Empty;
        }
    }
}

// A CSV product row "product code; amount; price" (numbers with a point), the product looked up by its code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;

namespace Brarovo.Common.Csv
{
    public class CsvProductRecord : ICsvProductRecord
    {
        public Product Product { get; private set; }
        public decimal Amount { get; private set; }
        public decimal Price { get; private set; }

        public void Read(IList<string> fields)
        {
            if (fields.Count < 3)
                throw new FormatException(CsvProductConverter.GetText("CsvRowFieldsMissing"));
            Product = EntityManager.INSTANCE.GetAllNotDeleted<Product>().FirstOrDefault(p => p.Num == fields[0]);
            if (Product == null)
                throw new FormatException(string.Format(CsvProductConverter.GetText("CsvRowUnknownProductCode"), fields[0]));
            Amount = decimal.Parse(fields[1], NumberStyles.Number, CultureInfo.InvariantCulture);
            Price = decimal.Parse(fields[2], NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>Adds the other row's amount; the price becomes the average weighted by amount.</summary>
        public void Merge(ICsvProductRecord other)
        {
            var amount = Amount + other.Amount;
            if (amount != 0)
                Price = (Amount * Price + other.Amount * other.Price) / amount;
            Amount = amount;
        }
    }
}

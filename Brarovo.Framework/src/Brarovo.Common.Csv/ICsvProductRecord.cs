// A product row of a CSV file: the product, its amount and price.
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.Common.Csv
{
    public interface ICsvProductRecord
    {
        Product Product { get; }
        decimal Amount { get; }
        decimal Price { get; }

        /// <summary>Reads the record from the row's fields; a FormatException tells why it cannot.</summary>
        void Read(IList<string> fields);

        void Merge(ICsvProductRecord other);
    }
}

// Reads product rows from a CSV file (";"-separated, a header line first) into records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Brarovo.Framework.Common;

namespace Brarovo.Common.Csv
{
    /// <summary>
    /// Subclasses supply CreateRecord and must set fileNameDocument before calling Convert, which
    /// builds one record per data row through that factory.
    /// </summary>
    public abstract class CsvProductConverter
    {
        private static readonly ResourceManager resources =
            new ResourceManager("Brarovo.Framework.src.Brarovo.Common.Csv.CsvProductConverter", typeof(CsvProductConverter).Assembly);

        /// <summary>
        /// Path of the CSV file that Convert reads; it must be set first, or File.ReadAllLines
        /// throws.
        /// </summary>
        protected string fileNameDocument;

        /// <summary>Whether rows of the same product are merged into one record.</summary>
        protected virtual bool PreprocessItems
        {
            get { return true; }
        }

        protected abstract ICsvProductRecord CreateRecord();

        /// <summary>Reads the rows after the header, blank ones skipped; a bad row throws a BrarovoException.</summary>
        public List<ICsvProductRecord> Convert()
        {
            var lines = File.ReadAllLines(fileNameDocument);
            var records = new List<ICsvProductRecord>();
            // Starting at index 1 skips the header, so a header-only or empty file yields an empty
            // list.
            for (var i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                    continue;
                var record = CreateRecord();
                try
                {
                    // Each field is trimmed, so " A1 ; 2 ; 3.5" becomes "A1", "2", "3.5".
                    record.Read(lines[i].Split(';').Select(field => field.Trim()).ToList());
                }
                catch (FormatException e)
                {
                    throw new BrarovoException(string.Format(GetText("CsvRowCannotBeRead"), i + 1, e.Message), e);
                }
                records.Add(record);
            }
            return PreprocessItems ? MergeSameProducts(records) : records;
        }

        internal static string GetText(string name)
        {
            return resources.GetString(name);
        }

        private static List<ICsvProductRecord> MergeSameProducts(IEnumerable<ICsvProductRecord> records)
        {
            var merged = new List<ICsvProductRecord>();
            // The first record of each product absorbs the later ones: rows of 2 at 10 and 3 at 20
            // become one CsvProductRecord of 5 at 16, and groups keep the order of first
            // appearance.
            foreach (var sameProduct in records.GroupBy(record => record.Product))
            {
                var first = sameProduct.First();
                foreach (var other in sameProduct.Skip(1))
                    first.Merge(other);
                merged.Add(first);
            }
            return merged;
        }
    }
}

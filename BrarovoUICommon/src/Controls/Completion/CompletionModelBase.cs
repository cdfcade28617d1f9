// The common part of the product completion models: over EntityManager's non-deleted products, the
// items whose text matches and that pass the filters, by the sort order's rank of the product type, then by text.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;

namespace Brarovo.UI.Common.Controls.Completion
{
    public abstract class CompletionModelBase<TItem> : ICompletionDataModel
    {
        private readonly List<Predicate<TItem>> filters = new List<Predicate<TItem>>();
        private readonly bool matchFromStart;
        protected IProductCompletionModelSortOrder sortOrder;

        /// <param name="matchFromStart">the text must start with the typed text (else contain it)</param>
        protected CompletionModelBase(bool matchFromStart)
        {
            this.matchFromStart = matchFromStart;
        }

        /// <summary>Adds the filter when enabled; name tells it to the user.</summary>
        public void AddHardFilter(bool enabled, string name, Predicate<TItem> filter)
        {
            if (enabled) filters.Add(filter);
        }

        public void AddSoftFilter(bool enabled, string name, Predicate<TItem> filter)
        {
            AddHardFilter(enabled, name, filter);
        }

        public IList<object> GetItems(string text)
        {
            var rank = sortOrder == null ? new Dictionary<ProductType, int>() : sortOrder.SortOrder;
            return EntityManager.INSTANCE.GetAllNotDeleted<Product>().SelectMany(CreateItems)
                .Where(item => Matches(TextOf(item), text) && filters.All(filter => filter(item)))
                .OrderBy(item => rank.TryGetValue(ProductOf(item).Type, out var r) ? r : int.MaxValue)
                .ThenBy(TextOf, StringComparer.CurrentCultureIgnoreCase)
                .Cast<object>().ToList();
        }

        private bool Matches(string itemText, string text)
        {
            if (string.IsNullOrEmpty(text)) return true;
            if (itemText == null) return false;
            return matchFromStart
                ? itemText.StartsWith(text, StringComparison.CurrentCultureIgnoreCase)
                : itemText.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        protected abstract IEnumerable<TItem> CreateItems(Product product);

        protected abstract Product ProductOf(TItem item);

        /// <summary>The text matched against the typed text.</summary>
        protected abstract string TextOf(TItem item);
    }
}

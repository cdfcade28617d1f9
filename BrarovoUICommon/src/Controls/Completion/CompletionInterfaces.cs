// Contracts of the completion of typed texts (products by name, barcode or code).
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.Common.Controls.Completion
{
    public interface ICompletionDataModel
    {
        /// <summary>The items matching the text (all of them for an empty text), in the order to offer them.</summary>
        IList<object> GetItems(string text);
    }

    public interface ICompletionModelEngine
    {
        ICompletionDataModel BaseModel();

        /// <summary>The base model restricted to products of the given types (null: any type).</summary>
        ICompletionDataModel GetFilteredModel(List<ProductType> productTypes);
    }
}

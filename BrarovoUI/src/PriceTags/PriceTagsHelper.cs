/*
 * Builds per-branch lists of numbered dish records from menu change rows or menu report rows, then
 * shows them in a price tag form. Each public overload turns its rows into a dictionary from
 * branch to dish list through a GetAllPrices overload. That overload hands each candidate dish to
 * ProcessPrices, which keeps only included ones. The private PrintPriceTags then opens
 * PriceTagsForm modally if the dictionary has entries, or shows an info message if it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Brarovo.Data;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.MenuManagement;
using Brarovo.UI.PrintTemplates.Documents.PriceTag;
using Brarovo.UI.ReportUtils;
using Brarovo.UI.Properties;

namespace Brarovo.UI.PriceTags
{
    /// <summary>
    /// Класс для вывода ценников.
    /// </summary>
    internal class PriceTagsHelper
    {
        /// <summary>
        /// Вывод ценников.
        /// </summary>
        /// <param name="target">Целевой <see cref="XtraUserControl"/>.</param>
        /// <param name="date">Дата ценника.</param>
        /// <param name="records">Записи отчета.</param>
        /// <param name="department">Выбранный филиал для вывода ценников.</param>
        public static void PrintPriceTags(XtraUserControl target, DateTime date,
            IEnumerable<MenuReportRecord> records, DepartmentEntity department)
        {
            // The single branch is wrapped in a list so that both overloads reach the same private
            // printer.
            var recordsToShow = GetAllPrices(records, department);
            PrintPriceTags(target, date, recordsToShow, new List<DepartmentEntity> { department });
        }

        /// <summary>
        /// Вывод ценников.
        /// </summary>
        /// <param name="target">Целевой <see cref="XtraUserControl"/>.</param>
        /// <param name="date">Дата ценника.</param>
        /// <param name="records">Записи отчета.</param>
        /// <param name="departmentEntities">Филлиалы, в которых происходит печать.</param>
        public static void PrintPriceTags(XtraUserControl target, DateTime date,
            IEnumerable<MenuChangeRecord> records, List<DepartmentEntity> departmentEntities)
        {
            var recordsToPrint = GetAllPrices(records);
            PrintPriceTags(target, date, recordsToPrint, departmentEntities);
        }

        /// <summary>
        /// Groups change rows by branch. Every branch that appears in a price list gets an entry,
        /// even when none of its dishes ends up included.
        /// </summary>
        private static Dictionary<DepartmentEntity, List<DishRecord>> GetAllPrices(IEnumerable<MenuChangeRecord> records)
        {
            // Rows without a product size key are never printed.
            var dishRecords = records.Where(rec => !rec.ProductSizeKey.IsEmpty());

            var result = new Dictionary<DepartmentEntity, List<DishRecord>>();
            // Records which branches already have a list in result, so each list is created once
            // and later rows append to it.
            var invalidatedDepartments = new List<DepartmentEntity>();
            foreach (var menuChangeRecord in dishRecords)
            {
                var departmentInfos = menuChangeRecord.DepartmentPriceList.Where(price => price.Department != null);
                foreach (var departmentInfo in departmentInfos)
                {
                    if (!invalidatedDepartments.Contains(departmentInfo.Department))
                    {
                        invalidatedDepartments.Add(departmentInfo.Department);
                        result[departmentInfo.Department] = new List<DishRecord>();
                    }
                    bool included = false;
                    decimal price = default(decimal);
                    // Base price lists, and rows with no category inclusion value, use their own
                    // Included flag and Price. Other rows use the category flag and price instead.
                    // For example, IncludedInCategory true with CategoryPrice 150 on a non-base
                    // list gives included true and price 150, whatever Price holds.
                    if (departmentInfo.CategoryProvider.IsBasePriceList || !departmentInfo.IncludedInCategory.HasValue)
                    {
                        included = departmentInfo.Included;
                        if (included)
                        {
                            price = departmentInfo.Price.Value;
                        }
                    }
                    else
                    {
                        included = departmentInfo.IncludedInCategory.Value;
                        if (included)
                        {
                            price = departmentInfo.CategoryPrice.Value;
                        }
                    }
                    // The default zero price only reaches ProcessPrices for excluded rows, which
                    // it drops.
                    ProcessPrices(result, departmentInfo.Department, menuChangeRecord.ProductSizeKey, included, price);
                }
            }
            return result;
        }

        private static Dictionary<DepartmentEntity, List<DishRecord>> GetAllPrices(IEnumerable<MenuReportRecord> records, DepartmentEntity department)
        {
            // Only rows with a product become price tags.
            var dishRecords = records.Where(rec => rec.Product != null);
            var result = new Dictionary<DepartmentEntity, List<DishRecord>>();
            // With no such rows, the empty dictionary makes the printer show the info message
            // instead of the form.
            if (dishRecords.IsEmpty())
            {
                return result;
            }

            // The chosen branch gets its list up front, while each row is filed under its own
            // Department.
            result[department] = new List<DishRecord>();

            foreach (var menuReportRecord in dishRecords)
            {
                ProcessPrices(result, menuReportRecord.Department, menuReportRecord.ProductSizeKey, menuReportRecord.Included, menuReportRecord.Price);
            }

            return result;
        }

        /// <summary>
        /// Appends an included dish to its branch list and ignores excluded ones. The branch must
        /// already have a list in result.
        /// </summary>
        private static void ProcessPrices(
            Dictionary<DepartmentEntity, List<DishRecord>> result,
            DepartmentEntity department,
            ProductSizeKey productSizeKey,
            bool included,
            decimal? price)
        {
            if (included)
            {
                // Number is read before Add, so numbering is one-based in insertion order: the
                // third included dish of a branch gets 3.
                result[department].Add(new DishRecord
                {
                    Product = productSizeKey.Product,
                    ProductSize = productSizeKey.ProductSize,
                    ProductName = productSizeKey.Product.NameLocal,
                    Article = productSizeKey.Product.Num,
                    Price = price,
                    Number = result[department].Count + 1
                });
            }
        }

        /// <summary>
        /// Any() counts branches, not dishes, so a branch whose list is empty still opens the form.
        /// </summary>
        private static void PrintPriceTags(XtraUserControl target, DateTime date,
            Dictionary<DepartmentEntity, List<DishRecord>> recordsToShow, List<DepartmentEntity> departmentEntities)
        {
            if (recordsToShow.Any())
            {
                // The form is shown modally and disposed once it closes.
                using (var pricesTagsForm = new PriceTagsForm(date, recordsToShow, departmentEntities))
                {
                    pricesTagsForm.ShowDialog();
                }
            }
            else
            {
                GuiUtil.ShowInfoMessage(target, Resources.MenuChangesDocumentEditorSelectElements, Resources.MenuChangesDocumentEditorElementsNotSelected);
            }
            
        }
    }
}

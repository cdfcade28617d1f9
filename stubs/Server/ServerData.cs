// The stand-in server's database: loads the data file (data.xml by default) into entities, sales and price lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;

namespace Brarovo.Server
{
    public partial class StubServer
    {
        private readonly List<PersistedEntity> entities = new List<PersistedEntity>();
        private readonly Dictionary<Guid, PersistedEntity> byId = new Dictionary<Guid, PersistedEntity>();
        private readonly List<Guid> currentUserDepartmentIds = new List<Guid>();
        private readonly List<IncomingDocument> documents = new List<IncomingDocument>();
        private readonly List<MenuChangesDocument> menuChanges = new List<MenuChangesDocument>();
        private readonly List<(DateTime Date, DepartmentEntity Department, ProductSizeKey Key, decimal Amount, decimal Sum)> sales =
            new List<(DateTime, DepartmentEntity, ProductSizeKey, decimal, decimal)>();
        private readonly Dictionary<(DepartmentEntity Department, ProductSizeKey Key, ClientPriceCategory Category), (bool Included, decimal? Price)> priceList =
            new Dictionary<(DepartmentEntity, ProductSizeKey, ClientPriceCategory), (bool, decimal?)>();
        private readonly ClientPriceCategory baseCategory;

        /// <summary>Starts on a data file; null: data.xml beside the assembly (CodeBase survives shadow copies).</summary>
        public StubServer(string dataFile)
        {
            var assemblyFile = new Uri(typeof(StubServer).Assembly.CodeBase).LocalPath;
            var root = XDocument.Load(dataFile ?? Path.Combine(Path.GetDirectoryName(assemblyFile), "data.xml")).Root;
            LoadStructure(root.Element("structure"), null);
            foreach (var e in root.Elements("departmentCategory"))
                Add(new DepartmentCategory(Id(e), Name(e), (int)e.Attribute("number")), e);
            LoadProductGroups(root, null);
            foreach (var e in root.Elements("productCategory"))
                Add(new ProductCategory(Id(e), Name(e)), e);
            foreach (var e in root.Elements("productSize"))
                Add(new ProductSize(Id(e), Name(e)), e);
            foreach (var e in root.Elements("product"))
            {
                var product = Add(new Product(Id(e), Name(e), Parse<ProductType>((string)e.Attribute("type"))), e);
                product.Num = (string)e.Attribute("num");
                product.Group = Ref<ProductGroup>(e, "group");
                product.Category = Ref<ProductCategory>(e, "category");
                product.HasCookingPlace = (bool?)e.Attribute("cookingPlace") ?? false;
                product.PriceMarkupPercent = (decimal?)e.Attribute("markup");
                product.Sizes.AddRange(e.Elements("size").Select(s => Ref<ProductSize>(s, "ref")));
                product.Barcodes.AddRange(e.Elements("barcode").Select(b => b.Value));
            }
            foreach (var e in root.Elements("priceCategory"))
                Add(new ClientPriceCategory(Id(e), Name(e), (bool?)e.Attribute("base") ?? false), e);
            baseCategory = entities.OfType<ClientPriceCategory>().Single(c => c.IsBasePriceList);
            foreach (var e in root.Elements("document"))
            {
                var document = Add(new IncomingDocument(Id(e), Parse<DocumentType>((string)e.Attribute("type")), (string)e.Attribute("number"),
                    (DateTime)e.Attribute("date"), Ref<DepartmentEntity>(e, "department")), e);
                document.Supplier = (string)e.Attribute("supplier");
                document.Items.AddRange(e.Elements("item").Select(i => new DocumentItem(Key(i), (decimal)i.Attribute("amount"), (decimal)i.Attribute("price"))));
                documents.Add(document);
            }
            foreach (var e in root.Elements("sale"))
                sales.Add(((DateTime)e.Attribute("date"), Ref<DepartmentEntity>(e, "department"), Key(e), (decimal)e.Attribute("amount"), (decimal)e.Attribute("sum")));
            foreach (var list in root.Elements("priceList"))
                foreach (var e in list.Elements("price"))
                    priceList[(Ref<DepartmentEntity>(list, "department"), Key(e), Ref<ClientPriceCategory>(e, "category") ?? baseCategory)] =
                        (Included(e), (decimal?)e.Attribute("price"));
            foreach (var e in root.Elements("menuChanges"))
            {
                var document = Add(new MenuChangesDocument(Id(e), (string)e.Attribute("number"), (DateTime)e.Attribute("date")), e);
                foreach (var r in e.Elements("row"))
                {
                    var row = new MenuRow(Key(r));
                    row.DepartmentPriceList.AddRange(r.Elements("entry").Select(x => new DepartmentPriceList
                    {
                        Department = Ref<DepartmentEntity>(x, "department"),
                        CategoryProvider = Ref<ClientPriceCategory>(x, "category") ?? baseCategory,
                        Included = Included(x),
                        Price = (decimal?)x.Attribute("price"),
                        IncludedInCategory = (bool?)x.Attribute("includedInCategory"),
                        CategoryPrice = (decimal?)x.Attribute("categoryPrice")
                    }));
                    document.Rows.Add(row);
                }
                menuChanges.Add(document);
            }
        }

        private void LoadStructure(XElement parentElement, PersistedEntity parent)
        {
            foreach (var e in parentElement.Elements())
            {
                var entity = Add(CreateStructureEntity(e), e);
                ((ICorporatedEntityProps)entity).CEParent = parent;
                LoadStructure(e, entity);
            }
        }

        private PersistedEntity CreateStructureEntity(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "corporation": return new Corporation(Id(e), Name(e));
                case "jurPerson": return new JurPerson(Id(e), Name(e));
                case "store": return new Store(Id(e), Name(e));
                case "group": return new Group(Id(e), Name(e));
                case "section": return new RestaurantSection(Id(e), Name(e));
                case "department":
                    if ((bool?)e.Attribute("currentUser") == true)
                        currentUserDepartmentIds.Add(Id(e));
                    return new Department(Id(e), Name(e))
                    {
                        Code = (string)e.Attribute("code"), Address = (string)e.Attribute("address"),
                        Category1 = (string)e.Attribute("category1"), Category2 = (string)e.Attribute("category2"),
                        Category3 = (string)e.Attribute("category3"), Category4 = (string)e.Attribute("category4"),
                        Category5 = (string)e.Attribute("category5")
                    };
                default: throw new BrarovoException("Unknown structure element " + e.Name);
            }
        }

        private void LoadProductGroups(XElement parentElement, ProductGroup parent)
        {
            foreach (var e in parentElement.Elements("productGroup"))
                LoadProductGroups(e, Add(new ProductGroup(Id(e), Name(e), parent, Parse<ProductGroupType>((string)e.Attribute("type") ?? nameof(ProductGroupType.PRODUCTS))), e));
        }

        private T Add<T>(T entity, XElement e) where T : PersistedEntity
        {
            entity.Deleted = (bool?)e.Attribute("deleted") ?? false;
            entities.Add(entity);
            byId.Add(entity.Id, entity);
            return entity;
        }

        /// <summary>The entity that the attribute names by id; null without the attribute.</summary>
        private T Ref<T>(XElement e, string attribute) where T : PersistedEntity
        {
            var id = (string)e.Attribute(attribute);
            return id == null ? null : Find<T>(ToGuid(id));
        }

        private ProductSizeKey Key(XElement e)
        {
            return new ProductSizeKey(Ref<Product>(e, "product"), Ref<ProductSize>(e, "size"));
        }

        private static Guid Id(XElement e)
        {
            return ToGuid((string)e.Attribute("id"));
        }

        /// <summary>"d:1" stands for d0000000-0000-0000-0000-000000000001.</summary>
        private static Guid ToGuid(string id)
        {
            var parts = id.Split(':');
            return new Guid(parts[0].PadRight(8, '0') + "-0000-0000-0000-" + parts[1].PadLeft(12, '0'));
        }

        private static bool Included(XElement e)
        {
            return (bool?)e.Attribute("included") ?? true;
        }

        private static LocalizableValue Name(XElement e)
        {
            return new LocalizableValue((string)e.Attribute("name"));
        }

        private static T Parse<T>(string text)
        {
            return (T)Enum.Parse(typeof(T), text);
        }
    }
}

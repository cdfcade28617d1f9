// A row of CorporationObjectsControl: an object of the company's structure (a copy); editable columns write into it.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.GuiCommon.Properties;

namespace Brarovo.UI.Common
{
    public class CorporationControlRecord
    {
        /// <summary>
        /// The record keeps the entity reference, and its setters write into that same entity.
        /// </summary>
        public CorporationControlRecord(PersistedEntity entity)
        {
            Entity = entity;
        }

        public PersistedEntity Entity { get; private set; }

        public Guid Id
        {
            get { return Entity.Id; }
        }

        /// <summary>Guid.Empty at the top.</summary>
        public Guid ParentId
        {
            get
            {
                var props = Entity as ICorporatedEntityProps;
                // An entity that is not ICorporatedEntityProps, or that has no CEParent, becomes a
                // root node of the tree.
                return props != null && props.CEParent != null ? props.CEParent.Id : Guid.Empty;
            }
        }

        public string Name
        {
            // Null for entities that are not NamedEntity.
            get { return (Entity as NamedEntity)?.NameLocal; }
        }

        public string CorporatedTypeStr
        {
            // The resource key is "CorporatedEntityType" followed by the entity's type;
            // ResourceManager.GetString returns null when no such key exists.
            get { return Resources.ResourceManager.GetString("CorporatedEntityType" + Entity.CorporatedType(), Resources.Culture); }
        }

        public string Description
        {
            get { return (Entity as CorporatedEntity)?.Description; }
            // Writing to a non-CorporatedEntity is silently ignored.
            set { if (Entity is CorporatedEntity corporated) corporated.Description = value; }
        }

        /// <summary>The department's code.</summary>
        public string DepartmentId
        {
            get { return Department?.Code; }
            // The department-only properties read null and ignore writes for any entity that is
            // not a DepartmentEntity.
            set { if (Department != null) Department.Code = value; }
        }

        public string Address
        {
            get { return Department?.Address; }
            set { if (Department != null) Department.Address = value; }
        }

        public string JurPerson
        {
            // Null when the department has no legal entity set.
            get { return Department?.JurPerson?.NameLocal; }
        }

        /// <summary>The names of the stores under this object, as of the last Update.</summary>
        public string Stores { get; private set; }

        /// <summary>
        /// Category1 to Category5 follow the same department-only read and write rule.
        /// </summary>
        public string Category1 { get { return Department?.Category1; } set { if (Department != null) Department.Category1 = value; } }
        public string Category2 { get { return Department?.Category2; } set { if (Department != null) Department.Category2 = value; } }
        public string Category3 { get { return Department?.Category3; } set { if (Department != null) Department.Category3 = value; } }
        public string Category4 { get { return Department?.Category4; } set { if (Department != null) Department.Category4 = value; } }
        public string Category5 { get { return Department?.Category5; } set { if (Department != null) Department.Category5 = value; } }

        private DepartmentEntity Department
        {
            get { return Entity as DepartmentEntity; }
        }

        public void Update(IEnumerable<CorporationControlRecord> allRecords)
        {
            // Only direct children count, meaning Store records whose ParentId is this Id; names
            // are sorted and joined, so stores B and A give "A, B", and no stores gives an empty
            // string.
            Stores = string.Join(", ", allRecords.Where(record => record.Entity is Store && record.ParentId == Id)
                .Select(record => record.Name).OrderBy(name => name));
        }
    }
}

using System;
using Brarovo.Common;
using Brarovo.Framework.Data;

namespace Brarovo.Data
{
    /// <summary>An object of the company's structure that has a parent in that structure.</summary>
    public interface ICorporatedEntityProps
    {
        /// <summary>The parent in the company's structure, or null at the top.</summary>
        PersistedEntity CEParent { get; set; }
    }

    public enum CorporatedEntityType
    {
        CORPORATION,
        JURPERSON,
        CENTRALOFFICE,
        DEPARTMENT,
        MANUFACTURE,
        CENTRALSTORE,
        ORGDEVELOPMENT,
        STORE,
        GROUP,
        RESTAURANTSECTION
    }

    /// <summary>An object of the company's structure: the corporation, a legal person, a department.</summary>
    public abstract class CorporatedEntity : NamedEntity, ICorporatedEntityProps
    {
        protected CorporatedEntity(Guid id, LocalizableValue name) : base(id, name) { }

        public PersistedEntity CEParent { get; set; }

        public string Description { get; set; }
    }

    public class Corporation : CorporatedEntity
    {
        public Corporation(Guid id, LocalizableValue name) : base(id, name) { }
    }

    /// <summary>A legal person of the company.</summary>
    public class JurPerson : CorporatedEntity
    {
        public JurPerson(Guid id, LocalizableValue name) : base(id, name) { }
    }

    /// <summary>A department of the company's structure, with its code, address and category values.</summary>
    public abstract class DepartmentEntity : CorporatedEntity
    {
        protected DepartmentEntity(Guid id, LocalizableValue name) : base(id, name) { }

        public string Code { get; set; }
        public string Address { get; set; }

        /// <summary>The department's value of each of the five department categories.</summary>
        public string Category1 { get; set; }
        public string Category2 { get; set; }
        public string Category3 { get; set; }
        public string Category4 { get; set; }
        public string Category5 { get; set; }

        /// <summary>The legal person above the department, if any.</summary>
        public JurPerson JurPerson
        {
            get
            {
                var parent = CEParent as ICorporatedEntityProps;
                var jurPerson = CEParent as JurPerson;
                while (jurPerson == null && parent != null)
                {
                    jurPerson = parent.CEParent as JurPerson;
                    parent = parent.CEParent as ICorporatedEntityProps;
                }
                return jurPerson;
            }
        }

        /// <summary>Whether the current user works in this department (a deleted one only when asked).</summary>
        public bool IsWorkedForCurrentUser(bool includeDeleted)
        {
            return (includeDeleted || !Deleted) && CompanySetup.CurrentUserDepartmentIds.Contains(Id);
        }
    }

    /// <summary>A restaurant of the chain.</summary>
    public class Department : DepartmentEntity
    {
        public Department(Guid id, LocalizableValue name) : base(id, name) { }
    }

    /// <summary>The name of one of the five department categories; Number is 0 to 4.</summary>
    public class DepartmentCategory : NamedEntity
    {
        public DepartmentCategory(Guid id, LocalizableValue name, int number) : base(id, name)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    /// <summary>A store, owned by the department above it.</summary>
    public class Store : NamedEntity, ICorporatedEntityProps
    {
        public Store(Guid id, LocalizableValue name) : base(id, name) { }

        public PersistedEntity CEParent { get; set; }
    }

    /// <summary>A group of tables of a department.</summary>
    public class Group : NamedEntity, ICorporatedEntityProps
    {
        public Group(Guid id, LocalizableValue name) : base(id, name) { }

        public PersistedEntity CEParent { get; set; }

        public DepartmentEntity Department
        {
            get { return CEParent as DepartmentEntity; }
        }
    }

    /// <summary>A section of a table group.</summary>
    public class RestaurantSection : NamedEntity, ICorporatedEntityProps
    {
        public RestaurantSection(Guid id, LocalizableValue name) : base(id, name) { }

        public PersistedEntity CEParent { get; set; }

        public Group Group
        {
            get { return CEParent as Group; }
        }
    }

    public static class CorporatedEntityExtensions
    {
        public static CorporatedEntityType CorporatedType(this PersistedEntity entity)
        {
            if (entity is Corporation) return CorporatedEntityType.CORPORATION;
            if (entity is JurPerson) return CorporatedEntityType.JURPERSON;
            if (entity is Department) return CorporatedEntityType.DEPARTMENT;
            if (entity is Store) return CorporatedEntityType.STORE;
            if (entity is Group) return CorporatedEntityType.GROUP;
            if (entity is RestaurantSection) return CorporatedEntityType.RESTAURANTSECTION;
            throw new NotSupportedException(entity.GetType().Name);
        }
    }
}

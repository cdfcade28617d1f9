using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Data;

namespace Brarovo.Data
{
    /// <summary>
    /// The company this client works for, and its current user.
    /// </summary>
    public static class CompanySetup
    {
        private static readonly HashSet<Guid> currentUserDepartmentIds = new HashSet<Guid>();

        /// <summary>The company's corporation, or null when none is stored.</summary>
        public static Corporation Corporation
        {
            get { return EntityManager.INSTANCE.GetAllNotDeleted<Corporation>().FirstOrDefault(); }
        }

        /// <summary>The departments the current user works in.</summary>
        public static ICollection<Guid> CurrentUserDepartmentIds
        {
            get { return currentUserDepartmentIds; }
        }
    }

    /// <summary>
    /// A chain of several departments, or a single department's installation.
    /// </summary>
    public class MultiDepartments
    {
        public static readonly MultiDepartments Instance = new MultiDepartments();

        /// <summary>The one department of a single-department installation; null for a chain.</summary>
        public DepartmentEntity ChainOrRmsSingleDepartment
        {
            get
            {
                var departments = EntityManager.INSTANCE.GetAllNotDeleted<DepartmentEntity>().Take(2).ToList();
                return departments.Count == 1 ? departments[0] : null;
            }
        }

        /// <summary>In a single-department installation the other departments are hidden.</summary>
        public bool IsCorporatedEntityVisible(CorporatedEntity entity)
        {
            var single = ChainOrRmsSingleDepartment;
            return single == null || !(entity is DepartmentEntity) || entity.Id == single.Id;
        }
    }

    public static class StoreHelper
    {
        /// <summary>The stores that belong to a department.</summary>
        public static IEnumerable<Store> GetOwnedStores(bool useMultiDepartmentConditions, bool includeDeleted)
        {
            return EntityManager.INSTANCE.GetAll<Store>()
                .Where(store => includeDeleted || !store.Deleted)
                .Where(store => store.CEParent is DepartmentEntity)
                .Where(store => !useMultiDepartmentConditions
                                || MultiDepartments.Instance.IsCorporatedEntityVisible((DepartmentEntity)store.CEParent))
                .ToList();
        }
    }
}

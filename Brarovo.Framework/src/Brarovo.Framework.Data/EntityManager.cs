/*
 * Keeps one shared cache of persisted entities under INSTANCE, held twice: a list in load order
 * for the typed queries and a dictionary for lookups by id. Load rewrites both together, and it is
 * the only code that changes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Framework.Data
{
    /// <summary>
    /// The client's cache of the entities that the server sent.
    /// </summary>
    public class EntityManager
    {
        public static readonly EntityManager INSTANCE = new EntityManager();

        private readonly List<PersistedEntity> entities = new List<PersistedEntity>();
        private readonly Dictionary<Guid, PersistedEntity> entitiesById = new Dictionary<Guid, PersistedEntity>();

        /// <summary>Replaces the cache with the given entities.</summary>
        public void Load(IEnumerable<PersistedEntity> loaded)
        {
            entities.Clear();
            entitiesById.Clear();
            foreach (var entity in loaded)
            {
                entities.Add(entity);
                // Uses the indexer rather than Add, so a repeated id does not throw: the list
                // keeps both entities, while the dictionary keeps only the later one.
                entitiesById[entity.Id] = entity;
            }
        }

        /// <summary>The entity with that id, or null.</summary>
        public PersistedEntity Get(Guid id)
        {
            PersistedEntity entity;
            return entitiesById.TryGetValue(id, out entity) ? entity : null;
        }

        public IEnumerable<T> GetAll<T>() where T : PersistedEntity
        {
            // ToList copies the result, so a later Load does not change what callers already hold.
            return entities.OfType<T>().ToList();
        }

        public IEnumerable<T> GetAllNotDeleted<T>() where T : PersistedEntity
        {
            return entities.OfType<T>().Where(entity => !entity.Deleted).ToList();
        }
    }
}

using System;

namespace Brarovo.Framework.Data
{
    /// <summary>
    /// An object stored on the server, known by its id.
    /// </summary>
    public abstract class PersistedEntity
    {
        protected PersistedEntity(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }

        /// <summary>Deleted objects stay stored and are only marked.</summary>
        public bool Deleted { get; set; }

        /// <summary>A shallow copy with the same id: edits of the copy leave the original alone.</summary>
        public PersistedEntity CreateCopy()
        {
            return (PersistedEntity)MemberwiseClone();
        }
    }
}

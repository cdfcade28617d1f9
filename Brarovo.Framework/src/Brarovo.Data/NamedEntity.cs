using System;
using Brarovo.Common;
using Brarovo.Framework.Data;

namespace Brarovo.Data
{
    /// <summary>
    /// A stored object with a name in the user's language.
    /// </summary>
    public abstract class NamedEntity : PersistedEntity
    {
        protected NamedEntity(Guid id, LocalizableValue name) : base(id)
        {
            Name = name;
        }

        public LocalizableValue Name { get; set; }

        public string NameLocal
        {
            get { return Name == null ? null : Name.Local; }
        }

        public override string ToString()
        {
            return NameLocal;
        }
    }
}

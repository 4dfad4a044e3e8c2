/*
 * Base entity with a virtual Id and Title that derived types can override.
 */
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.BL.Contracts
{
    public abstract class Entity : IEntity
    {
        public virtual string Id { get; set; }

        public virtual string Title { get; set; }
    }
}

/*
 * A mutable holder for one Entity reference, null by default.
 */
namespace _Core
{
    public class EntityPointer
    {
        public EntityPointer()
            : this(null)
        {
        }

        public EntityPointer(Entity _e)
        {
            e = _e;
        }

        public Entity e { get; set; }
    }
}

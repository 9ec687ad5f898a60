namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// Identity of an electronic, product, system or widget; the name is shown and may change, so
    /// two ids are the same when their Id is.
    /// </summary>
    public class EntityId : AbstractCopy<EntityId>
    {
        public long Id { get; }

        public string Name { get; set; }

        public EntityId(long id, string name)
        {
            Id = id;
            Name = name;
        }

        public override bool Equals(object obj)
        {
            return obj is EntityId other && other.GetType() == GetType() && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}

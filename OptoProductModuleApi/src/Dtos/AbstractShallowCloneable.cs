namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// A member-wise copy of the object, for models that reducers copy before they change them.
    /// </summary>
    public abstract class AbstractShallowCloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

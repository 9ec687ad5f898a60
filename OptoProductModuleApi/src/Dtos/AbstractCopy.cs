namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// A shallow copy of the derived object; reducers copy state before they change it.
    /// </summary>
    public abstract class AbstractCopy<T> where T : AbstractCopy<T>
    {
        public T Copy()
        {
            return (T) MemberwiseClone();
        }
    }
}

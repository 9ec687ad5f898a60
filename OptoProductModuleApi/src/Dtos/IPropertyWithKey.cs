namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// A device property with the label it is shown under.
    /// </summary>
    public interface IPropertyWithKey
    {
        string Key { get; }
    }
}

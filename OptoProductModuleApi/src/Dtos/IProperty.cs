namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// A property that an electronic or a product reports, as it is shown.
    /// </summary>
    public interface IProperty
    {
        string Value { get; }
    }
}

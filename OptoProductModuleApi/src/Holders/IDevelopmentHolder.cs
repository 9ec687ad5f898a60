namespace OptoProductModuleApi.Holders
{
    public interface IDevelopmentHolder
    {
        /// <summary>
        /// Writable through the interface, not only readable.
        /// </summary>
        bool IsDevelopment { get; set; }
    }
}

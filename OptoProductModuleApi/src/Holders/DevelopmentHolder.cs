namespace OptoProductModuleApi.Holders
{
    public class DevelopmentHolder : IDevelopmentHolder
    {
        /// <summary>
        /// False until someone sets it.
        /// </summary>
        public bool IsDevelopment { get; set; }
    }
}

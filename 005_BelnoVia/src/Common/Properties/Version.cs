namespace BelnoVia.Common.Properties
{
    /// <summary>
    /// The build's revision, date and type, shown after the version number.
    /// </summary>
    public static class Version
    {
        public const string Revision = "138247";

        public const int Date = 0;

        public const string Type = "A";
    }
}

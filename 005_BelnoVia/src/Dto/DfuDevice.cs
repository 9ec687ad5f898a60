/*
 * Pairs a device's string id with a display name, both settable later.
 */
namespace BelnoVia.Dto
{
    public class DfuDevice
    {
        public DfuDevice(string id, string name)
        {
            Name = name;
            Id = id;
        }
        public string Name { get; set; }

        public string Id { get; set; }
    }
}

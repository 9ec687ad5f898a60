/*
 * Registrar metadata: an Id and a Version with a declared default of 1.
 */
using System.ComponentModel;

namespace CylaTo.Module
{
    public interface IModuleRegistrarMetadata
    {
        string Id { get; }
        [DefaultValue(1)]
        int Version { get; }
    }
}

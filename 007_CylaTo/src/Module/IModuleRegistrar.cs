/*
 * Contract for a module that registers its types into a Unity container, with an Id.
 */
using Unity;

namespace CylaTo.Module
{
    public interface IModuleRegistrar
    {
        void Register(UnityContainer container, bool isDevelopment);

        string Id { get; }
    }
}

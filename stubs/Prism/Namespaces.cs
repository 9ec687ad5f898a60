// Stand-in for Prism (not served by any registry): the members the project calls, written from its callers.
// Some of the project's files import these namespaces (using Prism.Regions; and so on) but use no
// type from them. A namespace exists for `using` only if it holds a type, so each gets one
// internal placeholder.
namespace Prism.Regions
{
    internal static class NamespacePlaceholder { }
}

namespace Prism.Ioc
{
    internal static class NamespacePlaceholder { }
}

namespace Prism.Logging
{
    internal static class NamespacePlaceholder { }
}

namespace Prism.Unity
{
    internal static class NamespacePlaceholder { }
}

// The module's event types; one file imports this namespace but uses none of its types yet.
namespace ICC_4c_Pwm.Events
{
    internal static class NamespacePlaceholder { }
}

// The models widgets exchange; one file imports this namespace but uses none of its types yet.
namespace ICC_4c_Pwm.Mvvm.Models.InformationExchange
{
    internal static class NamespacePlaceholder { }
}

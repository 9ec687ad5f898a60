// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk): its settings, the occupied-channels property
// and the namespaces the ICC_4c_Pwm module imports, written from the module's callers.
using System.Collections.Generic;
using System.Linq;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Dtos;

namespace ICC4cPwmSdk.Utils
{
    public static class Icc4CPwmModuleSdkConstants
    {
        /// <summary>
        /// Set from the program's development mode.
        /// </summary>
        public static bool IsDevelopment { get; set; }

        /// <summary>
        /// The driver gain the XPR waveform values are scaled by.
        /// </summary>
        public static float XprGainFactor { get; set; } = 1f;
    }
}

namespace ICC4cPwmSdk.Device.Properties
{
    /// <summary>
    /// The channels of the board a product occupies, shown as a list.
    /// </summary>
    public class OccupiedChannelsProperty : IProperty
    {
        public OccupiedChannelsProperty(List<EChannel> channels)
        {
            Channels = channels;
        }

        public OccupiedChannelsProperty(string value)
        {
            Channels = null;
        }

        public List<EChannel> Channels { get; }

        public string Value => Channels == null ? string.Empty : string.Join(", ", Channels.Select(channel => (int) channel));
    }
}

namespace ICC4cPwmSdk.Helps
{
    internal static class NamespacePlaceholder { }
}

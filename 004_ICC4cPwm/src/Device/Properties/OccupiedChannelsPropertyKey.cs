/*
 * Gives the SDK's occupied-channels property a localized display key. The parameterless
 * constructor passes a null channel list, with the cast fixing the argument's type for overload
 * resolution.
 */
using System.Collections.Generic;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Properties;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Properties
{
    public class OccupiedChannelsPropertyKey : OccupiedChannelsProperty,IPropertyWithKey
    {
        public string Key => Localization.ChannelsOccupied;

        public OccupiedChannelsPropertyKey() : base((List<EChannel>)null)
        {
        }
    }
}

/*
 * Mutable holder for a type string and a current range; the constructor sets all three properties
 * as given, with no range check.
 */
namespace ICC_4c_Pwm.Device.Dtos
{
    public class UnknownDeviceType
    {
        public UnknownDeviceType(string type,double minCurrent,double maxCurrent)
        {
            Type = type;
            MinCurrent = minCurrent;
            MaxCurrent = maxCurrent;
        }
        public string Type { get; set; }
        public double MinCurrent { get; set; }
        public double MaxCurrent { get; set; }
    }
}

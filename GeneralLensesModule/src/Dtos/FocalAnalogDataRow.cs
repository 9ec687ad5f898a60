namespace GeneralLensesModule.Dtos
{
    /// <summary>
    /// One point of an analog transition: the value (current or focal power) at an input voltage.
    /// </summary>
    public class FocalAnalogDataRow
    {
        public FocalAnalogDataRow(int index, float focalPower, float voltage)
        {
            Index = index;
            FocalPower = focalPower;
            Voltage = voltage;
        }

        public int Index { get; set; }

        public float FocalPower { get; set; }

        public float Voltage { get; set; }

        public override bool Equals(object obj) =>
            obj is FocalAnalogDataRow other && other.Index == Index && other.FocalPower.Equals(FocalPower) && other.Voltage.Equals(Voltage);

        public override int GetHashCode() => Index;
    }
}

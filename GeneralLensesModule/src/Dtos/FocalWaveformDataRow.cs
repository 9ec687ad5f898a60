namespace GeneralLensesModule.Dtos
{
    /// <summary>
    /// One step of a waveform: the value (current or focal power) held for a time in ms.
    /// </summary>
    public class FocalWaveformDataRow
    {
        public FocalWaveformDataRow(int index, float focalPower, int time)
        {
            Index = index;
            FocalPower = focalPower;
            Time = time;
        }

        public int Index { get; set; }

        public float FocalPower { get; set; }

        public int Time { get; set; }

        public override bool Equals(object obj) =>
            obj is FocalWaveformDataRow other && other.Index == Index && other.FocalPower.Equals(FocalPower) && other.Time == Time;

        public override int GetHashCode() => Index;
    }
}

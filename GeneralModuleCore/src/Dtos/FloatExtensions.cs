namespace GeneralModuleCore.Dtos
{
    public static class FloatExtensions
    {
        /// <summary>
        /// The value kept within [min, max].
        /// </summary>
        public static float Clamp(this float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}

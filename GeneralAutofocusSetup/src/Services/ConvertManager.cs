using System;

namespace GeneralAutofocusSetup.Services
{
    public interface IConvertManager
    {
        float ConvertDegreesToRadians(float degrees);
    }

    public class ConvertManager : IConvertManager
    {
        /// <summary>
        /// For example, 180 degrees gives π, about 3.1415927 as a float.
        /// </summary>
        public float ConvertDegreesToRadians(float degrees) => (float)(degrees * Math.PI / 180);
    }
}

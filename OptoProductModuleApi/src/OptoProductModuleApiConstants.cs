using System;
using System.Collections.Generic;

namespace OptoProductModuleApi
{
    public static class OptoProductModuleApiConstants
    {
        private const double Tolerance = 0.0001;

        public static bool FloatEquals(float first, float second) => Math.Abs(first - second) < Tolerance;

        public static bool DoubleEquals(double first, double second) => Math.Abs(first - second) < Tolerance;

        public static class Products
        {
            public static class Icc4CPwm
            {
                /// <summary>
                /// The product types of the XPR actuators the ICC-4C drives.
                /// </summary>
                public static readonly List<string> Xprs = new List<string> {"XPR-9", "XPR-20"};
            }
        }
    }
}

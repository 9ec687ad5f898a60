using System;
using System.Collections.Generic;

namespace OptoProductModuleApi
{
    public static class OptoProductModuleApiConstants
    {
        private const double Tolerance = 0.0001;

        public static bool FloatEquals(float first, float second) => Math.Abs(first - second) < Tolerance;

        public static bool DoubleEquals(double first, double second) => Math.Abs(first - second) < Tolerance;

        /// <summary>
        /// By electronic type, the systems whose widgets scroll their own content, so the
        /// dashboard does not scroll under them; no system is listed.
        /// </summary>
        public static readonly Dictionary<string, long[]> ScrollingDisabledSystemMap = new Dictionary<string, long[]>();

        /// <summary>
        /// The systems of the ElE4 driver, by id.
        /// </summary>
        public enum ElE4Systems
        {
            FocalPower = 1,
        }

        public static class Products
        {
            /// <summary>
            /// The product types an ICC-4C board reports for its lenses and actuators.
            /// </summary>
            public static class Icc4CPwm
            {
                public const string El1640Gtc = "EL-16-40-GTC (ICC-4c)";

                /// <summary>
                /// The product types of the XPR actuators the ICC-4C drives.
                /// </summary>
                public static readonly List<string> Xprs = new List<string> {"XPR-9", "XPR-20"};
            }
        }
    }
}

using System.Collections.Generic;

namespace OptoProductModuleApi
{
    public static class OptoProductModuleApiConstants
    {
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
            /// The product types an ICC-4C board reports for its lenses.
            /// </summary>
            public static class Icc4CPwm
            {
                public const string El1640Gtc = "EL-16-40-GTC (ICC-4c)";
            }
        }
    }
}

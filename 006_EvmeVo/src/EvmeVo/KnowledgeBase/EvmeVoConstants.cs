using System;
using System.Collections.Generic;

namespace EvmeVo.KnowledgeBase
{
    public static class EvmeVoConstants
    {
        /// <summary>
        /// The ids of the modules loaded from the Modules folder.
        /// </summary>
        public static readonly List<string> LoadedModules = new List<string>();

        /// <summary>
        /// USB vendor and product ids of the serial adapters the boards are reached through.
        /// </summary>
        public static readonly IReadOnlyList<Tuple<string, string>> OptoVidPidList = new[]
        {
            Tuple.Create("0483", "A31E"),
            Tuple.Create("0403", "6001"),
            Tuple.Create("10C4", "EA60"),
            Tuple.Create("0483", "2018"),
        };
    }
}

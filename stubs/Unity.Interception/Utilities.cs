// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file holds the small collection helper the project imports.
using System;
using System.Collections.Generic;

namespace Unity.Interception.Utilities
{
    /// <summary>Helpers for sequences.</summary>
    public static class EnumerableExtensions
    {
        /// <summary>Runs <paramref name="action"/> on each item of <paramref name="sequence"/>, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            if (sequence == null) throw new ArgumentNullException(nameof(sequence));
            if (action == null) throw new ArgumentNullException(nameof(action));
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}

/*
 * Replaces an item in an immutable list with its own copy, returning a new list and leaving the
 * original unchanged.
 */
using System.Collections.Immutable;
using OptoProductModuleApi.Dtos;

namespace CylaTo.Module
{
    public static class ImmutableCollectionsExtensions
    {
        public static ImmutableList<T> ReplaceWithCopy<T>(this ImmutableList<T> collection, T oldItem) where T : AbstractCopy<T>
        {
            // Replace uses default equality, swaps only the first match and throws
            // ArgumentException if oldItem is absent.
            return collection.Replace(oldItem, oldItem.Copy());
        }
    }
}

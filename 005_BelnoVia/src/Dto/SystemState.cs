/*
 * Wraps an EntityId so systems can be sorted by name.
 */
using OptoProductModuleApi.Dtos;
using System;

namespace BelnoVia.Dto
{
    public class SystemState : IComparable
    {
        public EntityId Id { get; set; }

        public SystemState(EntityId id)
        {
            Id = id;
        }

        public int CompareTo(object obj)
        {
            // Ordinal comparison is case-sensitive by character code, so "B" sorts before "a".
            // Passing null or any other type throws.
            return String.CompareOrdinal(this.Id.Name, ((SystemState)obj).Id.Name);      
        }
    }
}

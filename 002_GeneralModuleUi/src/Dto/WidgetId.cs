/*
 * Identifies a widget by three entity ids plus product properties. Equality compares the inner Id
 * value of each of the three ids, treating null ids as equal to each other, and ignores
 * ProductProperties. An object of a derived type never equals one of the base type.
 */
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Dto {
    public class WidgetId : AbstractCopy<WidgetId> {
        public EntityId Id { get; }

        public EntityId ElectronicId { get; }

        public EntityId ProductId { get; }

        public ProductProperties ProductProperties { get; }

        public WidgetId(EntityId id, EntityId electronicId, EntityId productId, ProductProperties productProperties) {
            Id = id;
            ElectronicId = electronicId;
            ProductId = productId;
            ProductProperties = productProperties;
        }

        protected bool Equals(WidgetId other) {
            return Equals(Id?.Id, other.Id?.Id) && Equals(ElectronicId?.Id, other.ElectronicId?.Id) && Equals(ProductId?.Id, other.ProductId?.Id);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((WidgetId)obj);
        }

        /// <summary>
        /// Combines the three ids by multiplying by 397 and xoring, in unchecked arithmetic so
        /// overflow wraps instead of throwing; a null id contributes 0.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ElectronicId != null ? ElectronicId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProductId != null ? ProductId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}

/*
 * Holds one product item: its id, the id of the electronics it belongs to, and its properties.
 * Named items draw their ids from a static counter. Equality needs all three members to be equal.
 */
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Dtos
{
	public class ProductItemState : AbstractCopy<ProductItemState>
	{
		public EntityId Id { get; }
		public EntityId ElectronicsId { get; }
		public ProductProperties Properties { get; }

		private static long _counter = 1;

		public ProductItemState(string name, EntityId electronics, ProductProperties properties)
			: this(new EntityId(_counter, name), electronics, properties)
		{
			_counter++;
		}

		public ProductItemState(EntityId id, EntityId electronics, ProductProperties properties)
		{
			Properties = properties;
			Id = id;
			ElectronicsId = electronics;
		}

		protected bool Equals(ProductItemState other)
		{
			return Equals(Id, other.Id) && Equals(ElectronicsId, other.ElectronicsId) && Equals(Properties, other.Properties);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((ProductItemState)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Combines the three hashes by multiplying by 397 and XOR-ing, with null counting
				// as 0. For example, hashes 1, 2 and 3 give (1*397^2)*397^3 = 399*397^3 = 158403^3
				// = 158400. unchecked keeps overflow wrapping.
				var hashCode = Id != null ? Id.GetHashCode() : 0;
				hashCode = (hashCode * 397) ^ (ElectronicsId != null ? ElectronicsId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Properties != null ? Properties.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}

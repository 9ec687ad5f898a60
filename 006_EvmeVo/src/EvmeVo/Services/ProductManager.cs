using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using EvmeVo.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.Services
{
	/// <summary>
	/// Holds the products connected to each electronic.
	/// </summary>
	public class ProductManager : IProductManager
	{
		/// <summary>
		/// Each value is an immutable list that is replaced whole. This keeps the update delegates
		/// free of side effects, and ConcurrentDictionary may run them more than once under
		/// contention.
		/// </summary>
		private readonly ConcurrentDictionary<ElectronicItemState, ImmutableList<ProductItemState>> _holder =
			new ConcurrentDictionary<ElectronicItemState, ImmutableList<ProductItemState>>();

		[Dependency]
		public IPlatformContextResolver ContextResolver { private get; set; }

		public IList<ProductItemState> GetProducts(ElectronicItemState id)
		{
			// Returns a copy, so callers may change it. An electronic that is not held gives an
			// empty list.
			return _holder.TryGetValue(id, out var products) ? products.ToList() : new List<ProductItemState>();
		}

		public IList<ElectronicItemState> GetAllElectronics()
		{
			return _holder.Keys.ToList();
		}

		public void ReplaceProductInHolder(ElectronicItemState electronic, ProductItemState oldProduct, ProductItemState newProduct)
		{
			// An electronic that is not held is added with only the new product. For a held one,
			// ImmutableList.Replace throws if oldProduct is not in its list.
			_holder.AddOrUpdate(electronic, ImmutableList.Create(newProduct), (key, products) => products.Replace(oldProduct, newProduct));
		}

		public ImmutableList<KeyValuePair<string, string>> GetProperties(EntityId electronicsId, EntityId productId, ElectronicType electronicType)
		{
			// Electronics are matched by Id, not by key equality. The first product with the id,
			// across all matching electronics, is taken.
			var product = _holder.Where(electronic => electronic.Key.Id.Equals(electronicsId))
				.SelectMany(electronic => electronic.Value)
				.FirstOrDefault(candidate => candidate.Id.Equals(productId));
			if (product == null)
				return ImmutableList<KeyValuePair<string, string>>.Empty;
			var controller = ContextResolver.Resolve<IDeviceControllerResolver>(electronicType).Get(electronicsId);
			return ElectronicsManager.WithKeys(controller.GetProductProperties(product.Properties),
				ContextResolver.ResolveAll<IPropertyWithKey>(electronicType));
		}

		/// <summary>
		/// The electronic's products are replaced by these.
		/// </summary>
		public void AddProductsInHolder(ElectronicItemState electronic, List<ProductProperties> product)
		{
			// Overwrites whatever was held for the electronic; it does not merge.
			_holder[electronic] = ToItems(electronic, product);
		}

		public void RemoveProductFromHolder(ElectronicItemState electronic, List<ProductProperties> products)
		{
			// An electronic that is not held is added with an empty list, so it then shows up in
			// GetAllElectronics. Products are matched by ProductProperties equality.
			_holder.AddOrUpdate(electronic, ImmutableList<ProductItemState>.Empty,
				(key, held) => held.RemoveAll(item => products.Contains(item.Properties)));
		}

		public void AddProductsToExistingElectronic(ElectronicItemState electronic, List<ProductProperties> products)
		{
			// Appends without checking for duplicates, so adding the same properties twice holds
			// two items.
			_holder.AddOrUpdate(electronic, ToItems(electronic, products), (key, held) => held.AddRange(ToItems(electronic, products)));
		}

		public void RemoveAllProductsForElectronic(ElectronicItemState electronic)
		{
			_holder.TryRemove(electronic, out _);
		}

		private static ImmutableList<ProductItemState> ToItems(ElectronicItemState electronic, IEnumerable<ProductProperties> products)
		{
			return products.Select(product => new ProductItemState(product.Type.Type, electronic.Id, product)).ToImmutableList();
		}
	}
}

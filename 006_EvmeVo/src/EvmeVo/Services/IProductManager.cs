/*
 * Contract for the products held by electronics: it lists electronics and their products, reads
 * product properties by ids, and adds, removes or replaces products in a holder.
 */
using OptoProductModuleApi.Dtos;
using System.Collections.Generic;
using System.Collections.Immutable;
using EvmeVo.Dtos;

namespace EvmeVo.Services
{
    public interface IProductManager
    {
        /// <summary>
        /// The parameter named id is a whole ElectronicItemState.
        /// </summary>
        IList<ProductItemState> GetProducts(ElectronicItemState id);

        IList<ElectronicItemState> GetAllElectronics();

        void ReplaceProductInHolder(ElectronicItemState electronic, ProductItemState oldProduct, ProductItemState newProduct);

        /// <summary>
        /// Unlike the other members, this one identifies the electronic and product by EntityId,
        /// not by state objects.
        /// </summary>
        ImmutableList<KeyValuePair<string, string>> GetProperties(EntityId electronicsId, EntityId productId, ElectronicType electronicType);

        void AddProductsInHolder(ElectronicItemState electronic, List<ProductProperties> product);

        void RemoveProductFromHolder(ElectronicItemState electronic, List<ProductProperties> products);

        void AddProductsToExistingElectronic(ElectronicItemState electronic, List<ProductProperties> products);

        void RemoveAllProductsForElectronic(ElectronicItemState electronic);
    }
}

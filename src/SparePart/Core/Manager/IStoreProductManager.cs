/*
 * Declares the product domain service: saving products, factories and factory properties and
 * returning their ids, loading products from an id string, in full or by page, and lookups by
 * name, category and specification.
 */
using Jalrinix.SparePart.SparePart.Manager;
using SparePart.StoreFrom.Dtos.Inventory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace SparePart.Core.Manager
{
    public interface IStoreProductManager : IDomainService
    {
        Task<Guid> CreateOrEditStoreProductGetId(StoreProductEntity input);
        Task<Guid> CreateOrEditFactoryAndGetId(FactoryEntity input);
        Task<Guid> CreateOrEditFactoryPropertyAndGetId(FactoryPropertyEntity input);
        /// <summary>
        /// Takes the ids as a single string rather than as a list.
        /// </summary>
        Task<List<StoreProductEntity>> GetStoreProductsByIdsAsync(string input);
        /// <summary>
        /// 获取所有物品
        /// </summary>
        /// <returns></returns>
        Task<List<StoreProductEntity>> All();

        /// <summary>
        /// 分页加载所有物品
        /// </summary>
        /// <param name="skipCount"></param>
        /// <param name="maxResultCount"></param>
        /// <returns></returns>
        Task<List<StoreProductEntity>> Page(int skipCount, int maxResultCount);

        Task<bool> HasProduct(string productName, string category, string specificationName);
        Task<StoreProductEntity> Find(string productCode, string category, string specificationName);
        Task<Guid> CreatFactoryAndGetId(CreateFactoryInputDto input);
        /// <summary>
        /// Takes a room id, a product id and a decimal count, and returns a list of
        /// ProductSkuCount.
        /// </summary>
        Task<List<ProductSkuCount>> GetSkusAsync(Guid roomId, Guid productId, decimal count);
    }
}

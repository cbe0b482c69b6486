/*
 * Declares the store product domain service. Create-or-edit operations for products, factories and
 * factory properties each return the saved record's Guid. Products can be looked up by a code
 * string, all at once, by page, or by name or code together with category and specification
 * strings. A SKU count query works per room and product. A separate factory creator takes a DTO
 * from the global SparePart.StoreFrom namespace.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Products.ProductSkus;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.Products
{
    public interface IStoreProductManager : IDomainService, ITransientDependency
    {
        Task<Guid> CreateOrEditStoreProductGetId(StoreProductEntity input);
        /// <summary>
        /// The factory types are qualified with the Factories namespace even though a using
        /// directive already imports it.
        /// </summary>
        Task<Guid> CreateOrEditFactoryAndGetId(Factories.FactoryEntity input);
        Task<Guid> CreateOrEditFactoryPropertyAndGetId(Factories.FactoryPropertyEntity input);

        /// <summary>
        /// Code获取库存产品
        /// </summary>
        /// <param name="input">Code数组</param>
        Task<List<StoreProductEntity>> GetStoreProductsByIdsAsync(string input);
        /// <summary>
        /// 查询所有
        /// </summary>
        Task<List<StoreProductEntity>> All();
        /// <summary>
        /// 分页查询
        /// </summary>
        Task<List<StoreProductEntity>> Page(int skipCount, int maxResultCount);

        /// <summary>
        /// 是否存在
        /// </summary>
        Task<bool> HasProduct(string productName, string category, string specificationName);

        /// <summary>
        /// 查询
        /// </summary>
        Task<StoreProductEntity> Find(string productCode, string category, string specificationName);
        /// <summary>
        /// 创建厂家
        /// </summary>
        Task<Guid> CreatFactoryAndGetId(global::SparePart.StoreFrom.Dtos.Inventory.CreateFactoryInputDto input);
        /// <summary>
        /// 获取库存信息
        /// </summary>
        /// <param name="roomId">库房Id</param>
        /// <param name="productId">产品id</param>
        /// <param name="count">数量</param>
        Task<List<ProductSkuCount>> GetSkusAsync(Guid roomId, Guid productId, decimal count);
    }
}

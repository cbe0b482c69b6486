/*
 * Holds domain logic that finds or creates products, factories and factory-property links, reads
 * products in several ways, and splits a requested quantity across a room's SKUs. Each
 * create-or-edit method looks up an existing row by its matching fields and returns that row's id,
 * inserting a new row only when none matches. CreatFactoryAndGetId runs the factory step and then
 * the property-link step, passing the factory id into the second. GetSkusAsync only reads SKUs and
 * returns an allocation plan without changing any quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.StoreRooms;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;
using SparePart.Core.Manager;
using Jalrinix.SparePart.Products;
using Jalrinix.SparePart.SparePart.Manager;
using Dto = SparePart.StoreFrom.Dtos;

namespace SparePart.Core.Manager;

/// <summary>
/// 商品领域逻辑服务
/// </summary>
public class StoreProductManager : DomainService, IStoreProductManager
{
    /// <summary>
    /// 商品仓储类
    /// </summary>
    private readonly IRepository<StoreProductEntity, Guid> _storeProductRepository;
 
    /// <summary>
    /// 厂商仓储类
    /// </summary>
    private readonly IRepository<FactoryEntity, Guid> _factoryRepository;
      
    /// <summary>
    /// 厂商属性仓储类
    /// </summary>
    private readonly IRepository<FactoryPropertyEntity, Guid> _factoryPropertyRepository;
 
    /// <summary>
    /// UnitOfWorkManager
    /// </summary>
    private readonly IUnitOfWorkManager _unitOfWorkManager;
 
    /// <summary>
    /// Runs the find-or-create step for factories used by CreateOrEditFactoryAndGetId.
    /// </summary>
    private readonly IFactoryManager _factoryManager;

    /// <summary>
    /// Supplies the product code given to each newly inserted product.
    /// </summary>
    private readonly IProductCodeProvider _productCodeProvider;

    /// <summary>
    /// Source of the SKU quantities that GetSkusAsync splits a request across.
    /// </summary>
    private readonly IRepository<ProductSku, Guid> _productSkuRepository;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="storeProductRepository">商品仓储</param>
    /// <param name="factoryRepository">厂商仓储类</param>
    /// <param name="factoryPropertyRepository">厂商属性仓储类</param>
    /// <param name="unitOfWorkManager">UnitOfWorkManager</param>
    public StoreProductManager(
        IRepository<ProductSku, Guid> productSkuRepository,
        IRepository<StoreProductEntity, Guid> storeProductRepository,
        IRepository<FactoryEntity, Guid> factoryRepository,
        IRepository<FactoryPropertyEntity, Guid> factoryPropertyRepository,
        IUnitOfWorkManager unitOfWorkManager, IProductCodeProvider productCodeProvider, IFactoryManager factoryManager)
    {
        _storeProductRepository = storeProductRepository;
        _factoryRepository = factoryRepository;
        _factoryPropertyRepository = factoryPropertyRepository;
        _unitOfWorkManager = unitOfWorkManager;
        _productCodeProvider = productCodeProvider;
        _factoryManager = factoryManager;
        _productSkuRepository = productSkuRepository;
    }

    /// <summary>
    /// 创建或者编辑查询存在的商品并获取Id
    /// </summary>
    /// <param name="input">Input</param>
    /// <returns>Guid</returns>
    public async Task<Guid> CreateOrEditStoreProductGetId(StoreProductEntity input)
    {
        // 查询已存在商品
        var entity = (await _storeProductRepository.GetQueryableAsync())
            .FirstOrDefault((x => x.ProductName == input.ProductName && x.CategoryId == input.CategoryId));
        // Holds the id returned to the caller, whether the product is new or already existed.
        Guid exitItemProductId;
        // The lookup matches on product name and category id only. A product with the same name
        // and category but a different specification therefore updates the existing row instead of
        // creating a new one.
        if (entity == null)
        {
            // 立即获取Id
            exitItemProductId = GuidGenerator.Create();
            // The id is generated before the insert, so it is known and can be returned without
            // reading it back from the database.
            entity = new StoreProductEntity(exitItemProductId)
            {
                ProductName = input.ProductName,
                ProductImages = input.ProductImages,
                CategoryId = input.CategoryId,
                CategoryName = input.CategoryName,
                SpecificationName = input.SpecificationName,
                Remark = input.Remark,
                TenantId = input.TenantId
            };
            // The product code is taken before insert, so the provider counts rows that do not
            // include this new product. The insert is saved at once, so the next one's count does.
            entity.SetProductCode(await _productCodeProvider.NextAsync(entity));
            await _storeProductRepository.InsertAsync(entity, true);
        }
        else
        {
            // For an existing product only Remark and SpecificationName are overwritten; name,
            // category, images and product code keep their stored values. A null Remark in the
            // input clears the stored one.
            exitItemProductId = entity.Id;
            entity.Remark = input.Remark;
            entity.SpecificationName = input.SpecificationName;
            await _storeProductRepository.UpdateAsync(entity);
        }

        return exitItemProductId;
    }

    /// <summary>
    /// 创建或者编辑查询存在的厂商并获取Id
    /// </summary>
    /// <param name="input">厂商实体</param>
    /// <returns>厂商Id</returns>
    public async Task<Guid> CreateOrEditFactoryAndGetId(FactoryEntity input)
    {
        // 先查询对应厂商是否已存在，不存在则新增
        var addFactory = await _factoryManager.CreateIfNotContainsAsync(input);
        // Returns the id of the factory the manager found or created.
        return addFactory.Id;
    }

    /// <summary>
    /// 创建或者编辑查询存在的厂商属性关系保存并获取Id
    /// </summary>
    /// <param name="input">厂商属性关系实体</param>
    /// <returns>厂商属性关系Id</returns>
    public async Task<Guid> CreateOrEditFactoryPropertyAndGetId(FactoryPropertyEntity input)
    {
        // 查询已存在厂商属性
        var entity = await _factoryPropertyRepository.FirstOrDefaultAsync(x =>
            x.FactoryId == input.FactoryId && x.PropertyType == input.PropertyType &&
            x.PropertyId == input.PropertyId);
        // A link counts as existing only when factory id, property type and property id all match.
        if (entity == null)
        {
            // 立即获取Id
            var guidId = Guid.NewGuid();
            // This id comes from Guid.NewGuid, not from the GuidGenerator used for products. The
            // insert is not auto-saved, so it is written along with the surrounding unit of work.
            await _factoryPropertyRepository.InsertAsync(new FactoryPropertyEntity(guidId)
            {
                FactoryId = input.FactoryId, PropertyId = input.PropertyId, PropertyType = input.PropertyType
            });
            return guidId;
        }
        else
        {
            return entity.Id;
        }
    }

    /// <summary>
    /// 获取全部商品
    /// </summary>
    /// <param name="input">集合</param>
    /// <returns>StoreProductEntity集合</returns>
    public async Task<List<StoreProductEntity>> GetStoreProductsByIdsAsync(string input)
    {
        // Splits on commas and semicolons and compares each piece with the string form of each
        // product id. Each piece must match Guid.ToString exactly, so a piece with surrounding
        // spaces finds nothing. For example, "a,b;c" gives three candidate ids, and an empty piece
        // from doubled separators matches no product.
        var productIds = input.Split(new[] { ',', ';' });
        return await (await _storeProductRepository.GetQueryableAsync())
            .Where(x => productIds.Contains(x.Id.ToString()))
            .ToListAsync();
    }

    /// <summary>
    /// 获取全部商品
    /// </summary>
    /// <returns>StoreProductEntity集合</returns>
    public async Task<List<StoreProductEntity>> All()
    {
        // Loads every product row into memory with no paging or filter.
        return await _storeProductRepository
            .ToListAsync();
    }

    /// <summary>
    /// 分页获取所有商品
    /// </summary>
    /// <param name="skipCount">跳过条目数</param>
    /// <param name="maxResultCount">返回条目数</param>
    /// <returns>StoreProductEntity集合</returns>
    public async Task<List<StoreProductEntity>> Page(int skipCount, int maxResultCount)
    {
        // Ordering by Id keeps the order stable across pages. For example, skipCount 20 and
        // maxResultCount 10 returns the 21st through 30th products in that order.
        return await (await _storeProductRepository.GetQueryableAsync())
            .OrderBy(m => m.Id)
            .Skip(skipCount)
            .Take(maxResultCount)
            .ToListAsync();
    }

    /// <summary>
    /// 判断key相同的商品是否存在
    /// </summary>
    /// <param name="productName">商品名称</param>
    /// <param name="category">类别</param>
    /// <param name="specificationName">规格</param>
    /// <returns>boolean</returns>
    public async Task<bool> HasProduct(string productName, string category, string specificationName)
    {
        // Unlike CreateOrEditStoreProductGetId, this matches on product name, category name and
        // specification together.
        return await _storeProductRepository
            .AnyAsync(m => m.ProductName == productName && m.CategoryName == category &&
                           m.SpecificationName == specificationName);
    }

    /// <summary>
    /// 查询公司下指定类型精确查找StoreProduct
    /// </summary>
    /// <param name="productName">入参</param>
    /// <param name="category">类别</param>
    /// <param name="specificationName">规格</param>
    /// <returns>StoreProductEntity</returns>
    public async Task<StoreProductEntity> Find(string productName, string category, string specificationName)
    {
        // Uses the same three-field match as HasProduct and returns the first matching product, or
        // null when none matches.
        return await _storeProductRepository.FirstOrDefaultAsync(m =>
            m.ProductName == productName && m.CategoryName == category && m.SpecificationName == specificationName);
    }

    /// <summary>
    /// 创建或者编辑查询存在的厂商并厂商属性关系保存并获取Id查询存在的厂商并厂商属性关系保存并获取Id
    /// </summary>
    /// <param name="input">入参</param>
    /// <returns>厂商Id</returns>
    [UnitOfWork]
    public async Task<Guid> CreatFactoryAndGetId(Dto.Inventory.CreateFactoryInputDto input)
    {
        // 先保存厂商
        var factoryId = await CreateOrEditFactoryAndGetId(new FactoryEntity
        {
            FactoryName = input.FactoryName,
            TenantId = input.TenantId,
         });
        // 厂商属性关系保存
        await CreateOrEditFactoryPropertyAndGetId(new FactoryPropertyEntity
        {
            FactoryId = factoryId,
            PropertyId = input.PropertyId,
            PropertyType = input.PropertyType
        });
        // The factory id is returned whether the factory and its property link were newly created
        // or reused.
        return factoryId;
    }
    
    
    /// <summary>
    /// Plans how much to take from each SKU of one product in one room to reach count. It first
    /// looks for a single SKU that can cover the whole amount, and otherwise draws from SKUs one
    /// after another. No SKU quantity is changed.
    /// </summary>
    public async Task<List<ProductSkuCount>> GetSkusAsync( Guid roomId, Guid productId, decimal count)
    {
        var result = new List<ProductSkuCount>();
        // The list has no ordering, so which SKU is chosen depends on the order the repository
        // returns.
        var set = await _productSkuRepository.GetListAsync(x => x.ProductId == productId && x.RoomId == roomId);
        // First pass: if any single SKU holds at least count, the whole amount comes from the
        // first such SKU. For example, count 7 with SKUs of 5 and 10 gives one entry taking 7 from
        // the SKU of 10.
        var theSame = set.FirstOrDefault(x => x.Num >= count); // 查询是否有单个SKU的剩余数量足够提取
        if (theSame != null)
        {
            result.Add(new ProductSkuCount
            {
                SkuId = theSame.Id,
                Count = count
            });
        }
        else
        {
            foreach (var sku in set)
            {
                // Otherwise SKUs are drained in list order, and each entry takes the lesser of the
                // SKU's quantity and what is still needed. For example, count 7 with SKUs of 3 and
                // 2 gives entries 3 and 2, a total of 5. The plan can therefore fall short of
                // count, so callers have to compare its sum with count. A SKU holding 0 yields an
                // entry with Count 0.
                var usedCount = count - result.Sum(x => x.Count); // 所需数量
                // The loop stops once the running total equals count. Each entry never exceeds
                // what is still needed, so the total never goes past count.
                if (usedCount == decimal.Zero) break;

                result.Add(new ProductSkuCount
                {
                    SkuId = sku.Id,
                    Count = sku.Num <= usedCount ? sku.Num : usedCount
                });
            }
        }

        // With no SKUs the list is empty. With count 0 and at least one non-negative SKU, the
        // first pass returns a single entry with Count 0.
        return result;
    }
}

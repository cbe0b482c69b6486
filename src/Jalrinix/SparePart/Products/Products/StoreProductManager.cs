/*
 * Finds or creates products, factories and factory-to-item links, queries products by ids, name or
 * page, and splits a requested quantity across a product's SKUs in one storeroom. A new product
 * takes its code from the code provider before its insert. Factory lookup is left to the factory
 * manager, and CreatFactoryAndGetId passes the factory id it gets into the link step.
 */
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Products.Products.CodeProvider;
using Microsoft.EntityFrameworkCore;
using SparePart.StoreFrom.Dtos.Inventory;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Products.Products
{
    public class StoreProductManager : DomainService, IStoreProductManager
    {
        private readonly IRepository<StoreProductEntity, Guid> _storeProductRepository;
        private readonly IRepository<FactoryEntity, Guid> _factoryRepository;
        private readonly IRepository<FactoryPropertyEntity, Guid> _factoryPropertyRepository;
        private readonly IUnitOfWorkManager _unitOfWorkManager;
        private readonly IFactoryManager _factoryManager;
        private readonly IProductCodeProvider _productCodeProvider;
        private readonly IRepository<ProductSku, Guid> _productSkuRepository;

        public StoreProductManager(IRepository<ProductSku, Guid> productSkuRepository, IRepository<StoreProductEntity, Guid> storeProductRepository, IRepository<FactoryEntity, Guid> factoryRepository, IRepository<FactoryPropertyEntity, Guid> factoryPropertyRepository, IUnitOfWorkManager unitOfWorkManager,
            IProductCodeProvider productCodeProvider, IFactoryManager factoryManager)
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
        /// 创建商品
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<Guid> CreateOrEditStoreProductGetId(StoreProductEntity input)
        {
            // A product is matched by name and category id only, so a second input with the same
            // pair edits the first product instead of adding another.
            var product = (await _storeProductRepository.GetQueryableAsync()).FirstOrDefault(x => x.ProductName == input.ProductName && x.CategoryId == input.CategoryId);
            Guid productId;
            if (product == null)
            {
                productId = GuidGenerator.Create();

                // Only these fields are copied from input; the id comes from the generator and the
                // code is set just below.
                var entity = new StoreProductEntity(productId)
                {
                    ProductName = input.ProductName,
                    ProductImages = input.ProductImages,
                    CategoryId = input.CategoryId,
                    CategoryName = input.CategoryName,
                    SpecificationName = input.SpecificationName,
                    Remark = input.Remark,
                    TenantId = input.TenantId
                };
                // The code is taken before the insert, so the count the provider reads does not
                // yet include this entity. The insert is saved at once, so the next one's count does.
                entity.SetProductCode(await _productCodeProvider.NextAsync(entity));
                await _storeProductRepository.InsertAsync(entity, true);
            }
            else
            {
                // On a match only Remark and SpecificationName are overwritten, so the name,
                // images and category name keep their stored values.
                productId = product.Id;
                product.Remark = input.Remark;
                product.SpecificationName = input.SpecificationName;
                await _storeProductRepository.UpdateAsync(product);
            }

            return productId;
        }

        /// <summary>
        /// 创建厂家
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<Guid> CreateOrEditFactoryAndGetId(FactoryEntity input)
        {
            // The factory manager decides whether a matching factory already exists; either way
            // its id is returned.
            var factory = await _factoryManager.CreateIfNotContainsAsync(input);
            return factory.Id;
        }

        /// <summary>
        /// 创建厂家产品关系
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<Guid> CreateOrEditFactoryPropertyAndGetId(FactoryPropertyEntity input)
        {
            // A link is unique on factory, property type and property id together, so a repeat
            // call returns the stored link's id.
            var factoryProperty = await _factoryPropertyRepository.FirstOrDefaultAsync(x => x.FactoryId == input.FactoryId && x.PropertyType == input.PropertyType && x.PropertyId == input.PropertyId);
            if (factoryProperty == null)
            {
                factoryProperty = new FactoryPropertyEntity(GuidGenerator.Create(), input.FactoryId, input.PropertyId, input.PropertyType);
                // The id is set before the insert, so it can be returned even though the insert is
                // not saved at once.
                await _factoryPropertyRepository.InsertAsync(factoryProperty);
            }

            return factoryProperty.Id;
        }

        /// <summary>
        /// 根据Ids获取商品信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<List<StoreProductEntity>> GetStoreProductsByIdsAsync(string input)
        {
            // Entries are split on comma or semicolon and compared as text with Id.ToString(), so
            // an entry with spaces around it, or an empty entry, matches nothing.
            var productIds = input.Split(new char[] { ',', ';' });
            var result =  (await _storeProductRepository.GetQueryableAsync()).Where(x => productIds.Contains(x.Id.ToString()));
            return await result.ToListAsync();
        }


        public async Task<List<StoreProductEntity>> All()
        {
            return await _storeProductRepository.ToListAsync();
        }
        public async Task<List<StoreProductEntity>> Page(int skipCount, int maxResultCount)
        {
            // Ordering by Id fixes the row order, so consecutive pages do not overlap; for
            // example, skip 20 and take 10 returns the 21st to 30th products by Id.
            return await (await _storeProductRepository.GetQueryableAsync()).OrderBy(m => m.Id)
                   .Skip(skipCount)
                        .Take(maxResultCount)
                        .ToListAsync();
        }

        /// <summary>
        /// These two match on category name and specification as well as product name, so they can
        /// disagree with the name-and-category-id match used when creating.
        /// </summary>
        public async Task<bool> HasProduct(string productName, string category, string specificationName)
        {
            return await _storeProductRepository.AnyAsync(m => m.ProductName == productName && m.CategoryName == category && m.SpecificationName == specificationName);
        }

        public async Task<StoreProductEntity> Find(string productName, string category, string specificationName)
        {
            return await _storeProductRepository.FirstOrDefaultAsync(m => m.ProductName == productName && m.CategoryName == category && m.SpecificationName == specificationName);
        }

        /// <summary>
        /// Runs both steps in one unit of work, so the factory and its link are saved together when
        /// the method completes.
        /// </summary>
        [UnitOfWork]
        public async Task<Guid> CreatFactoryAndGetId(CreateFactoryInputDto input)
        {
            Guid factoryId = await CreateOrEditFactoryAndGetId(new FactoryEntity()
            {
                FactoryName = input.FactoryName,
                TenantId = input.TenantId
            });
            await CreateOrEditFactoryPropertyAndGetId(new FactoryPropertyEntity()
            {
                FactoryId = factoryId,
                PropertyId = input.PropertyId,
                PropertyType = input.PropertyType
            });
            return factoryId;
        }

        public async Task<List<ProductSkuCount>> GetSkusAsync(Guid roomId,Guid productId,decimal count)
        {
            List<ProductSkuCount> result = new List<ProductSkuCount>();    
            var skus = await _productSkuRepository.GetListAsync(x => x.ProductId == productId && x.RoomId == roomId);
            // The first SKU in repository order that holds at least count covers the request
            // alone; for example, SKUs of 3 and 8 with a count of 6 give one entry of 6 from the
            // second.
            var sku = skus.FirstOrDefault(x => x.Num >= count);
            if (sku!=null)
            {
                result.Add(new ProductSkuCount()
                {
                    SkuId=sku.Id,
                    Count=count
                });
            }
            else
            {
                // Otherwise SKUs are drawn in order, each giving all it holds or just what is
                // left; for example, SKUs of 3 and 5 with a count of 7 give 3 and then 4.
                foreach (var item in skus)
                {
                    var remaining = count - result.Sum(x => x.Count);  
                    // The loop stops once the sum reaches count; if all SKUs together hold less,
                    // the entries sum to that total, so 3 and 5 against a count of 10 give 3 and
                    // 5.
                    if (remaining == 0)
                    {
                        break;
                    }
                    result.Add(new ProductSkuCount ()
                    {
                        SkuId = item.Id,
                        Count = item.Num <= remaining ? item.Num : remaining
                    });
                }  
            }
            return result;
        }
    }
}

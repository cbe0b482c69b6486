using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Factories
{
    /// <summary>
    /// 厂家领域层
    /// </summary>
    public class FactoryManager : DomainService, IFactoryManager
    {
        private readonly IRepository<FactoryEntity, Guid> _factoryRepository;
        protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();
        public FactoryManager(IRepository<FactoryEntity, Guid> factoryRepository)
        {
            _factoryRepository = factoryRepository;
        }

        /// <summary>
        /// 生成厂家编码: the factory count plus one, deleted factories included, padded to three digits.
        /// </summary>
        public async Task<string> GenerateCodeAsync()
        {
            using (SoftDeleteDataFilter.Disable())
            {
                var count = await _factoryRepository.GetCountAsync() + 1;
                return count.ToString().PadLeft(3, '0');
            }
        }

        /// <summary>
        /// 创建
        /// </summary>
        public async Task<FactoryEntity> CreateAsync(FactoryEntity entity)
        {
            entity.SetCode(await GenerateCodeAsync());
            return await _factoryRepository.InsertAsync(entity, true);
        }

        /// <summary>
        /// 创建不存在的数据: a factory is matched by its name; an existing one is returned as it is.
        /// </summary>
        public async Task<FactoryEntity> CreateIfNotContainsAsync(FactoryEntity entity)
        {
            var result = await _factoryRepository.FirstOrDefaultAsync(x => x.FactoryName == entity.FactoryName);
            if (result == null)
            {
                result = await CreateAsync(entity);
            }

            return result;
        }

        /// <summary>
        /// 创建不存在的数据
        /// </summary>
        /// <param name="name">厂家名称</param>
        public async Task<FactoryEntity> CreateIfNotContainsAsync(string name)
        {
            return await CreateIfNotContainsAsync(new FactoryEntity(GuidGenerator.Create(), name, null, null, null, CurrentTenant.Id));
        }
    }
}

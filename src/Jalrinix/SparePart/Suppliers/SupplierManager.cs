using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;
using Volo.Abp.Domain.Repositories;
using System.Linq;
using Extension.DataManager;
using Volo.Abp;
using Volo.Abp.Data;

namespace Jalrinix.SparePart.Suppliers
{
    /// <summary>
    /// 供应商领域层
    /// </summary>
    public class SupplierManager : DomainService, ISupplierManager
    {
        private readonly IRepository<Supplier, Guid> _supplierRepository;
        protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();
        public SupplierManager(IRepository<Supplier, Guid> supplierRepository)
        {
            _supplierRepository = supplierRepository;
        }

        /// <summary>
        /// 生成供应商编码
        /// </summary>
        /// <returns></returns>
        public async Task<string> GenerateCodeAsync()
        {
            // The next code is the supplier count plus one, soft-deleted suppliers included so that
            // no code is given twice. Of two creates at the same time, the second fails to save
            // the same code.
            using (SoftDeleteDataFilter.Disable())
            {
                var count = await _supplierRepository.GetCountAsync()+1;
                // Codes are padded to at least 3 digits: 7 gives "007" and 1234 gives "1234".
                return count.ToString().PadLeft(3, '0');
            }
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<Supplier> CreateAsync(Supplier entity)
        {
            entity.SetCode(await GenerateCodeAsync());
            return await _supplierRepository.InsertAsync(entity, true);
        }

        /// <summary>
        /// 创建不存在的数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<Supplier> CreateIfNotContainsAsync(Supplier entity)
        {
            // Suppliers are matched by exact name only. An existing match is returned as is, and
            // the passed entity is discarded.
            var result = await _supplierRepository.FirstOrDefaultAsync(x => x.SupplierName == entity.SupplierName);
            if (result == null)
            {
                entity.SetCode(await GenerateCodeAsync());
                result=await _supplierRepository.InsertAsync(entity, true);
            }

            return result;
        }
        /// <summary>
        /// 创建不存在的数据
        /// </summary>
        /// <param name="name">供应商名称</param>
        /// <returns></returns>
        public async Task<Supplier> CreateIfNotContainsAsync(string name)
        {
            var entity = await _supplierRepository.FirstOrDefaultAsync(x => x.SupplierName == name);
            if (entity == null)
            {
                // Address, contacts and phone are left null. The tenant comes from the current
                // context.
                entity = new Supplier(GuidGenerator.Create(), name, null, null, null, CurrentTenant.Id);
                entity.SetCode(await GenerateCodeAsync());
                entity =await _supplierRepository.InsertAsync(entity, true);
            }

            return entity;
        }
    }
}

/*
 * Keeps stock as a ledger of inventory movement records per product and derives the current
 * quantity by netting them. CreateOrEditInventory appends one record. The two query methods share
 * the same rule, where Storage, InFormCancl and RappingIn add and OutForm and OutFormCancl
 * subtract. GetInventoryByProductId computes it in the database, and GetInventoryByInventory
 * computes it over a list the caller supplies.
 */
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Inventories
{
    /// <summary>
    /// 库存
    /// </summary>
    public class InventoryManager :DomainService, IInventoryManager
    {
        private readonly IRepository<InventoryEntity, Guid> _inventoryRepository;
        
        private readonly IUnitOfWorkManager _unitOfWorkManager;

        public InventoryManager(IRepository<InventoryEntity,Guid>inventoryRepository, IUnitOfWorkManager unitOfWorkManager)
        {
            _inventoryRepository= inventoryRepository;
            _unitOfWorkManager= unitOfWorkManager;
        }

        /// <summary>
        /// 创建库存操作
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task CreateOrEditInventory( InventoryEntity input)
        {
            // Always inserts a new row and never updates an existing one, so each call adds a
            // movement to the ledger even when the input matches an earlier record.
            await _inventoryRepository.InsertAsync(input);
        }

        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<decimal> GetInventoryByProductId(Guid input)
        {

             // Records with IsAccounOf set are left out, and operation types outside the two sets
             // count toward neither sum. Example: Storage 10, RappingIn 2 and OutForm 5 give 12 -
             // 5 = 7. A product with no records yields 0.
             var inNum = (await _inventoryRepository.GetQueryableAsync()).Where(x => x.ProductId == input
                        && x.IsAccounOf == false
                        && (x.OperateType == InventoryOperateTypeEnum.Storage || x.OperateType == InventoryOperateTypeEnum.InFormCancl|| x.OperateType == InventoryOperateTypeEnum.RappingIn)
                        ).Sum(x => x.Num);//进库数量
             var outNum = (await _inventoryRepository.GetQueryableAsync()).Where(x => x.ProductId == input
                         && x.IsAccounOf == false
                         && (x.OperateType == InventoryOperateTypeEnum.OutForm || x.OperateType == InventoryOperateTypeEnum.OutFormCancl)).Sum(x => x.Num);//出库数量
             return inNum - outNum;
        }

        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<decimal> GetInventoryByInventory(List<InventoryEntity> input)
        {
            // Unlike the database version, IsAccounOf is not checked here, so the caller decides
            // which records are included. An empty list yields 0.
            var inNum = input.Where(x => x.OperateType == InventoryOperateTypeEnum.Storage || x.OperateType == InventoryOperateTypeEnum.InFormCancl || x.OperateType == InventoryOperateTypeEnum.RappingIn).Sum(x => x.Num);//进库数量
            var outNum = input.Where(x => x.OperateType == InventoryOperateTypeEnum.OutForm || x.OperateType == InventoryOperateTypeEnum.OutFormCancl).Sum(x => x.Num);//出库数量
            // Nothing is awaited apart from this, so the method completes synchronously inside its
            // Task.
            await Task.CompletedTask;
            return inNum - outNum;
        }
    }
}

/*
 * Works out stock quantities from inventory ledger rows. In, Check and CheckIncome rows add to the
 * total, and Out and CheckLoss rows subtract from it. GetInventoryByProductId sums in the database
 * over one product's rows that are still open (IsAccounOf false). GetInventoryByInventory applies
 * the same sign rules to a list the caller has already filtered. CreateOrEditInventory only
 * inserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SparePart.Core;
using SparePart.Manager;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Uow;

namespace SparePart.Core.Manager
{
    public class InventoryManager : DomainService, IInventoryManager
    {
        private readonly IRepository<InventoryEntity, Guid> _inventoryRepository;
        private readonly IUnitOfWorkManager _unitOfWorkManager;

        public InventoryManager(IRepository<InventoryEntity, Guid> inventoryRepository, IUnitOfWorkManager unitOfWorkManager)
        {
            _inventoryRepository = inventoryRepository;
            _unitOfWorkManager = unitOfWorkManager;
        }

        public async Task CreateOrEditInventory(InventoryEntity input)
        {
            await _inventoryRepository.InsertAsync(input);
        }

        public async Task<decimal> GetInventoryByProductId(Guid input)
        {
            // Rows that a stock check has closed (IsAccounOf true) drop out of both sums. Summing
            // no rows gives 0.
            decimal inNum = (await _inventoryRepository.GetQueryableAsync())
                .Where(x => x.ProductId == input && x.IsAccounOf == false&&(x.OperateType== InventoryOperateTypeEnum.In|| x.OperateType == InventoryOperateTypeEnum.Check || x.OperateType == InventoryOperateTypeEnum.CheckIncome))
                .Sum(x => x.Num);
            decimal outNum = (await _inventoryRepository.GetQueryableAsync())
                 .Where(x => x.ProductId == input && x.IsAccounOf == false && (x.OperateType == InventoryOperateTypeEnum.Out || x.OperateType == InventoryOperateTypeEnum.CheckLoss))
                 .Sum(x => x.Num);
            // For example, In 10 plus Check 2 minus Out 5 gives 7. Nothing stops the result from
            // going below zero.
            return inNum - outNum;
        }

        /// <summary>
        /// The list is used as given, with no product or IsAccounOf filter. StoreFormManager passes
        /// the open rows of a single product.
        /// </summary>
        public async Task<decimal> GetInventoryByInventory(List<InventoryEntity> input)
        {
            decimal inNum = input.Where(x => x.OperateType == InventoryOperateTypeEnum.In || x.OperateType == InventoryOperateTypeEnum.Check || x.OperateType == InventoryOperateTypeEnum.CheckIncome).Sum(x => x.Num);
            decimal outNum = input.Where(x => x.OperateType == InventoryOperateTypeEnum.Out || x.OperateType == InventoryOperateTypeEnum.CheckLoss).Sum(x => x.Num);
            var result = inNum - outNum;
            // Nothing here is awaited apart from this completed task. The method returns the sum
            // it has already computed.
            await Task.CompletedTask;
            return result;
        }
    }
}

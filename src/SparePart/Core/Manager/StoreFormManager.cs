/*
 * Records stock movement forms and writes the inventory ledger rows each one implies.
 * CreateOrEditStoreForm titles and inserts the form and its item lines, then branches on the form
 * type. For In and Out, one ledger row is added per line, and an Out form also sets the request
 * form named by its Batch to Accept. For Check, each product's open rows are closed and its stock
 * restarts at the counted quantity. Product names come from IStoreProductManager, book stock from
 * IInventoryManager, and request-form state from IRequestProductFormManager.
 */
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp;
using Volo.Abp.Uow;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System;
using SparePart.Manager;


namespace SparePart.Core.Manager
{
    public class StoreFormManager:DomainService, IStoreFormManager
    {
        private readonly IRepository<StoreFormEntity, Guid> _storeFormRepository;
        private readonly IRepository<StoreFormItemEntity, long> _storeFormItemRepository;
        private readonly IRepository<InventoryEntity, Guid> _inventoryRepository;
        private readonly IUnitOfWorkManager _unitOfWorkManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IStoreProductManager _storeProductManager;
        private readonly IRequestProductFormManager _requestProductFormManager;


        public StoreFormManager(IRepository<StoreFormEntity, Guid> storeFormRepository,
            IRepository<StoreFormItemEntity, long> storeFormItemRepository,
            IRepository<InventoryEntity, Guid> inventoryRepository, IUnitOfWorkManager unitOfWorkManager,
            IInventoryManager inventoryManager, IStoreProductManager storeProductManager,IRequestProductFormManager requestProductFormManager)
        {
            _storeFormRepository = storeFormRepository;
            _storeFormItemRepository = storeFormItemRepository;
            _inventoryRepository = inventoryRepository;
            _unitOfWorkManager = unitOfWorkManager;
            _inventoryManager = inventoryManager;
            _storeProductManager = storeProductManager;
            _requestProductFormManager = requestProductFormManager;
        }

        /// <summary>
        /// The form, its items, the ledger rows and the request-state change all share one unit of
        /// work. If any branch throws, nothing is committed.
        /// </summary>
        [UnitOfWork]
        public async Task<Guid> CreateOrEditStoreForm(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            // This counts the forms of the same type with the same operation date before the new
            // one is inserted. With 2 such forms, "-002" is appended. With 10, "-0010" is
            // appended, because "-00" is a fixed prefix, not padding.
            var inputTitleNum =await (await _storeFormRepository.GetQueryableAsync()).Where(m=>m.OperationTime.Date==input.OperationTime.Date).Where(m=>m.FormType==input.FormType).CountAsync();
            input.Title = input.Title + "-00" + inputTitleNum;
            var storeFormId = Guid.NewGuid();
            // The input object is not stored. A new entity is built from a fresh Guid and the
            // input.
            await _storeFormRepository.InsertAsync(new StoreFormEntity(storeFormId, input));
            foreach (var item in itemInput)
            {
                item.FormId = storeFormId;
                // The product is looked up by its Id as a string, and the first result gives the
                // line's name. If nothing is found, the name the caller supplied stays. The same
                // item objects later feed the ledger rows, so this name is carried into them.
                var productInfo = await _storeProductManager.GetStoreProductsByIdsAsync(item.ProductId.ToString());
                if (productInfo.Count()>0)
                {
                    item.ProductName = productInfo[0].ProductName;
                }
                // New items arrive with Id 0 and are inserted.
                await CreateOrEditStoreFormItem(item);
            }
            switch (input.FormType)
            {
                case StoreFormOperateTypeEnum.In:
                   await StoreFormIn(input, itemInput);
                    break;
                case StoreFormOperateTypeEnum.Out:
                    await StoreFormOut(input, itemInput);
                    break;
                case StoreFormOperateTypeEnum.Check:
                    await StoreFormCheck(input, itemInput);
                    break;
                // Any other type, CheckTransfer included, throws here after the form and items
                // have been inserted. The unit of work then commits none of them.
                default:
                    throw new System.ArgumentException("必须是入库出库盘点");
            }
            return storeFormId;
        }

        public async Task CreateOrEditStoreFormItem(StoreFormItemEntity input)
        {
            // An Id of 0 means the line is not stored yet.
            if(input.Id != 0)
            {
                await _storeFormItemRepository.UpdateAsync(input);
            }
            else
            {
                await _storeFormItemRepository.InsertAsync(input);
            }
        }
        public async Task CreateOrEditInventory(InventoryEntity input)
        {
            // New rows get a fresh Guid and a field-by-field copy of the input, and are saved at
            // once, so that a later line of the same stock check reads them.
            if (input.Id == Guid.Empty)
            {
                await _inventoryRepository.InsertAsync(new InventoryEntity(Guid.NewGuid())
                {
                    TenantId = input.TenantId,
                    ProductId = input.ProductId,
                    ProductName = input.ProductName,
                    OperateType = input.OperateType,
                    Num = input.Num,
                    IsAccounOf = input.IsAccounOf,
                    Batch = input.Batch,
                    OperationTime = input.OperationTime,
                    OperatorId = input.OperatorId,
                    OperatorName = input.OperatorName
                }, true);
            }
            else
            {
                // Rows that already have an Id are updated as passed, with no copying.
                await _inventoryRepository.UpdateAsync(input);
            }
        }
        /// <summary>
        /// 入库
        /// </summary>
        private async Task StoreFormIn(StoreFormEntity input,IList<StoreFormItemEntity> itemInput)
        {
            foreach(var item in itemInput)
            {
                // In rows carry the form's operator and operation time. Out and Check rows leave
                // them unset.
                await CreateOrEditInventory(new InventoryEntity()
                {
                    Batch = input.Batch,
                    IsAccounOf = false,
                    OperateType = InventoryOperateTypeEnum.In,
                    Num = item.Num,
                    ProductId = item.ProductId,
                    ProductName = item.ProductName,
                    OperatorId=input.OperatorId,
                    OperatorName=input.OperatorName,
                    OperationTime=input.OperationTime,
                    TenantId=input.TenantId
                });
            }
        }
        /// <summary>
        /// 出库
        /// </summary>
        private async Task StoreFormOut(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            foreach (var item in itemInput)
            {
                await CreateOrEditInventory(new InventoryEntity()
                {
                    Batch = input.Batch,
                    IsAccounOf = false,
                    OperateType = InventoryOperateTypeEnum.Out,
                    Num = item.Num,
                    ProductId = item.ProductId,
                    ProductName = item.ProductName,
                    TenantId = input.TenantId
                });
            }
            // The Out form's Batch must hold a request form Id. If it is not a Guid, new Guid
            // throws FormatException. If no such form exists, GetRequestProductFormById throws.
            // Either way the whole unit of work is rolled back.
            await _requestProductFormManager.UpdateRequestProductFormState(new Guid(input.Batch), RequestProductFormStateEnum.Accept);

        }
        /// <summary>
        /// 盘点
        /// </summary>
        private async Task StoreFormCheck(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            foreach (var item in itemInput)
            {
                //获取所有未被盘点过的库存记录
                var inventoryAccounOfs = (await _inventoryRepository.GetQueryableAsync()).Where(x => x.IsAccounOf == false && x.ProductId == item.ProductId).ToList();
                //计算所有入库记录-出库记录-盘点记录
                var num = await _inventoryManager.GetInventoryByInventory(inventoryAccounOfs)-item.Num;
                var operateType = InventoryOperateTypeEnum.Check;//盘点
                if (num > 0) operateType = InventoryOperateTypeEnum.CheckLoss;//盘亏
                // The difference row is saved already closed, so it records the check result but
                // never enters later totals.
                await CreateOrEditInventory(new InventoryEntity()
                {
                    Batch = input.Batch,
                    IsAccounOf = true,
                    OperateType = operateType,
                    Num = Math.Abs(num),
                    ProductId = item.ProductId,
                    ProductName = item.ProductName,
                    TenantId = input.TenantId
                }) ;
                //刷新为已盘点
                foreach (var item2 in inventoryAccounOfs)
                {
                    // Each open row is updated one by one. If the same product appears twice in
                    // itemInput, the second line sees the first line's CheckIncome row as open,
                    // because it was saved at once, and closes it.
                    item2.IsAccounOf = true;
                    await _inventoryRepository.UpdateAsync(item2);
                }
                // This open CheckIncome row sets the counted quantity as the new starting point.
                // After counting 9, GetInventoryByProductId returns 9. No operator is set on it.
                await CreateOrEditInventory(new InventoryEntity()
                {
                    Batch = input.Batch,
                    IsAccounOf = false,
                    OperateType = InventoryOperateTypeEnum.CheckIncome,
                    Num = item.Num,
                    ProductId = item.ProductId,
                    ProductName = item.ProductName,
                    TenantId = input.TenantId
                }) ;
            }
        }


        public async Task<Guid> GetToRoomIdByStoreFromId(Guid storeFromId)
        {
            // Finds the CheckTransfer form whose Batch is the given Id and returns the room of its
            // first line.
            // Guid.Empty when there is no such form or it has no lines.
            var storeFromData = await _storeFormRepository.FirstOrDefaultAsync(m=>m.Batch==storeFromId.ToString() && m.FormType== StoreFormOperateTypeEnum.CheckTransfer);
            if (storeFromData == null)
                return Guid.Empty;
            // No order is applied, so which line counts as first is decided by the database.
            return  (await _storeFormItemRepository.GetQueryableAsync()).Where(m=>m.FormId==storeFromData.Id).FirstOrDefault()?.RoomId ?? Guid.Empty;
        }
        /// <summary>
        /// Splits on the given characters, or on ',' when none are given. A null or empty string
        /// gives an empty list. Empty segments are kept, so "a,,b" gives "a", "" and "b". Any
        /// exception also gives an empty list.
        /// </summary>
        public List<string> GetStringArr(string dataString, params char[] splitChars)
        {
            if (splitChars == null || splitChars.Length == 0)
            {
                splitChars = new char[] { ',' };
            }

            var res = new List<string>();
            try
            {
                if (dataString.IsNullOrEmpty())
                {
                    return res;
                }
                return dataString.Split(splitChars).ToList();

            }
            catch (Exception)
            {
                return res;
            }

        }
    }
}

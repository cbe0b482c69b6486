/*
 * Turns store forms into inventory movement rows. CreateOrEditStoreForm runs as a unit of work: it
 * numbers the form's title by date and type, inserts the form and its items, then dispatches on
 * FormType. In-forms add In rows. Out-forms add Out rows and move the request form named by Batch
 * to YlqCgck. Stock-check forms settle the product's open rows and start a new baseline. Every
 * inventory row goes through CreateOrEditInventory, which saves at once. The IsAccounOf flag on
 * inventory rows is the shared state: rows with false are the open ones a stock check reads.
 */
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.Products;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.RequestProductForms;
using Microsoft.EntityFrameworkCore;
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Content;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Guids;
using Volo.Abp.Timing;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.StoreFroms
{/// <summary>
 /// 出库盘点入库单管理服务
 /// </summary>
    public class StoreFormManager : DomainService, IStoreFormManager
    {
        /// <summary>
        /// Set once in the constructor. The repositories read and write forms, items and inventory
        /// rows, while the managers supply product names, book quantities and request form state
        /// changes.
        /// </summary>
        private readonly IRepository<StoreFormEntity, Guid> _storeFormRepository;
        private readonly IRepository<StoreFormItemEntity, long> _storeFormItemRepository;
        private readonly IRepository<InventoryEntity, Guid> _inventoryRepository;
        private readonly IUnitOfWorkManager _unitOfWorkManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IStoreProductManager _storeProductManager;
        private readonly IRequestProductFormManager _requestProductFormManager;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="storeFormRepository">出库盘点入库单储存</param>
        /// <param name="storeFormItemRepository">出库盘点入库单明细存储</param>
        /// <param name="inventoryRepository">库存存储</param>
        /// <param name="unitOfWorkManager">工作单元</param>
        /// <param name="inventoryManager">库存管理服务</param>
        /// <param name="storeProductManager">上架管理服务</param>
        /// <param name="requestProductFormManager">领用单管理服务</param>
        public StoreFormManager(IRepository<StoreFormEntity, Guid> storeFormRepository, IRepository<StoreFormItemEntity, long> storeFormItemRepository, IRepository<InventoryEntity, Guid> inventoryRepository,
            IUnitOfWorkManager unitOfWorkManager, IInventoryManager inventoryManager, IStoreProductManager storeProductManager, IRequestProductFormManager requestProductFormManager
            )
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
        /// 入库
        /// </summary>
        /// <param name="input">入库单</param>
        /// <param name="itemInput">入库单明细</param>
        /// <returns></returns>
        private async Task StoreFormIn(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            // Adds one In row per item, left with IsAccounOf false so the next stock check counts
            // it, and copies the form's Batch, operator and operation time onto each row.
            foreach (var item in itemInput)
            {
                InventoryEntity inventory = new InventoryEntity();
                inventory.Batch = input.Batch;
                inventory.IsAccounOf = false;
                inventory.OperateType = InventoryOperateTypeEnum.In;
                inventory.Num = item.Num;//默认先不考虑批次生产日期
                inventory.ProductId = item.ProductId;
                inventory.ProductName = item.ProductName;
                inventory.OperatorId = input.OperatorId;
                inventory.OperatorName = input.OperatorName;
                inventory.OperationTime = input.OperationTime;
                inventory.TenantId = input.TenantId;
                await CreateOrEditInventory(inventory);
            }
        }
        /// <summary>
        /// 出库
        /// </summary>
        /// <param name="input">出库单</param>
        /// <param name="itemInput">出库单明细</param>
        /// <returns></returns>
        private async Task StoreFormOut(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            // Adds one Out row per item with IsAccounOf false, then parses input.Batch with new
            // Guid and sets that request form's state to YlqCgck. Batch must therefore hold a Guid
            // string, or the constructor throws: FormatException for bad text,
            // ArgumentNullException for null.
            foreach (var item in itemInput)
            {
                InventoryEntity inventory = new InventoryEntity();
                inventory.Batch = input.Batch;
                inventory.IsAccounOf = false;
                inventory.OperateType = InventoryOperateTypeEnum.Out;
                inventory.Num = item.Num;//默认先不考虑批次生产日期
                inventory.ProductId = item.ProductId;
                inventory.ProductName = item.ProductName;
                inventory.TenantId = input.TenantId;
                await CreateOrEditInventory(inventory);
            }
            //更改领用单状态
            await _requestProductFormManager.UpdateRequestProductFormState(new Guid(input.Batch), RequestProductFormStateEnum.YlqCgck);
        }
        /// <summary>
        /// 盘点
        /// </summary>
        /// <param name="input">盘点单</param>
        /// <param name="itemInput">盘点单明细</param>
        /// <returns></returns>
        private async Task StoreFormCheck(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            foreach (var item in itemInput)
            {
                // Reads every row for this product whose IsAccounOf is false and materialises them
                // with ToList, so the same list can be marked settled below and rows inserted
                // later in this iteration are not part of it.
                var inventoryAccounOfs = (await _inventoryRepository.GetQueryableAsync()).Where(x => x.IsAccounOf == false && x.ProductId == item.ProductId).ToList();
                // difference is the book quantity minus the counted quantity. Book 10 and counted 7
                // gives 3; book 5 and counted 8 gives -3.
                decimal difference = await _inventoryManager.GetInventoryByInventory(inventoryAccounOfs) - item.Num;
                // Only a positive difference becomes LossFactor; zero or negative stays Error, and
                // Num stores the magnitude. A difference of 3 records LossFactor 3, -3 records
                // Error 3, and 0 records Error 0.
                InventoryOperateTypeEnum type = InventoryOperateTypeEnum.Error;
                if (difference > 0)
                {
                    type = InventoryOperateTypeEnum.LossFactor;
                }
                InventoryEntity inventory = new InventoryEntity();
                inventory.Batch = input.Batch;
                // Written already settled, so it never feeds a later check's book quantity.
                inventory.IsAccounOf = true;
                inventory.OperateType = type;
                inventory.Num = Math.Abs(difference);
                inventory.ProductId = item.ProductId;
                inventory.ProductName = item.ProductName;
                inventory.TenantId = input.TenantId;
                await CreateOrEditInventory(inventory);
                // Marking the read rows settled closes them, so the next check starts only from
                // the PD row below plus later In and Out rows.
                foreach (var settled in inventoryAccounOfs)
                {
                    settled.IsAccounOf = true;
                    await _inventoryRepository.UpdateAsync(settled);
                }

                // New baseline: an open PD row holding the counted quantity. If the same product
                // appears twice in one form, the second item's query sees this row, because
                // CreateOrEditInventory saves it immediately.
                InventoryEntity inventoryCheck = new InventoryEntity();
                inventoryCheck.Batch = input.Batch;
                inventoryCheck.IsAccounOf = false;
                inventoryCheck.OperateType = InventoryOperateTypeEnum.PD;
                inventoryCheck.Num = item.Num;
                inventoryCheck.ProductId = item.ProductId;
                inventoryCheck.ProductName = item.ProductName;
                inventoryCheck.TenantId = input.TenantId;
                await CreateOrEditInventory(inventoryCheck);
            }
        }


        /// <summary>
        /// 创建出库、入库、盘点单
        /// </summary>
        /// <param name="input">入库单</param>
        /// <param name="itemInput">入库单明细</param>
        /// <returns></returns>
       [UnitOfWork]
        public async Task<Guid> CreateOrEditStoreForm(StoreFormEntity input, IList<StoreFormItemEntity> itemInput)
        {
            // Forms of the same type on the same date share the sequence.
            int count = await (await _storeFormRepository.GetQueryableAsync()).Where(m => m.OperationTime.Date == input.OperationTime.Date).Where(m => m.FormType == input.FormType).CountAsync();
            // count is taken before this form is inserted and appended as plain text: count 0
            // gives "-000", 3 gives "-003", and 12 gives "-0012". input.Title itself is changed,
            // so the caller's object keeps the suffix.
            input.Title += "-00"+count.ToString();
            // The same id is written to each item's FormId and returned to the caller.
            Guid formId = Guid.NewGuid();

            await _storeFormRepository.InsertAsync(new StoreFormEntity(formId, input));//同步添加
            foreach (var storeFormItemEntity in itemInput)
            {
                storeFormItemEntity.FormId = formId;
                // The product id is passed as a string. When a product comes back, its name
                // replaces the item's ProductName; with no match, the caller's name stays. These
                // same item objects go on to the In, Out or check step, so the inventory rows get
                // that name too.
                List<StoreProductEntity> storeProductEntities = await _storeProductManager.GetStoreProductsByIdsAsync(storeFormItemEntity.ProductId.ToString());
                if (storeProductEntities.Count() > 0)
                {
                    storeFormItemEntity.ProductName = storeProductEntities[0].ProductName;
                }
                // New items carry Id 0 and are inserted; items with an Id are updated.
                await CreateOrEditStoreFormItem(storeFormItemEntity);
            }
            // Any other FormType throws only after the form and items were handed to the
            // repositories, so whether they persist is decided by the surrounding unit of work.
            switch (input.FormType)
            {
                case StoreFormOperateTypeEnum.In://入库单
                    await StoreFormIn(input, itemInput);
                    break;
                case StoreFormOperateTypeEnum.Out://出库单
                    await StoreFormOut(input, itemInput);
                    break;
                case StoreFormOperateTypeEnum.PD://盘点单
                    await StoreFormCheck(input, itemInput);
                    break;
                default:
                    throw new ArgumentException("必须是入库出库盘点");
            }
            return formId;
        }
        /// <summary>
        /// 创建或编辑出库、入库、盘点单
        /// </summary>
        /// <returns></returns>
        public async Task CreateOrEditStoreFormItem(StoreFormItemEntity input)
        {
            // A long key of 0 means a new item; any other value updates the passed entity as it
            // stands.
            if (input.Id != 0)
                await _storeFormItemRepository.UpdateAsync(input);
            else
                await _storeFormItemRepository.InsertAsync(input);
        }

        /// <summary>
        /// Inserts a new row with a fresh Guid, copying the listed fields, and saves it at once, so
        /// that a later line of the same stock check reads it. The input object itself is not
        /// tracked on insert.
        /// </summary>
        public async Task CreateOrEditInventory(InventoryEntity input)
        {
            // A non-empty Id updates the given entity itself rather than a copy.
            if (input.Id != Guid.Empty)
            {
                await _inventoryRepository.UpdateAsync(input);
            }
            else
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
        }
        /// <summary>
        /// 通过出库单的ID获取存放库房的ID
        /// </summary>
        /// <param name="storeFromId">出库单Id</param>
        /// <returns></returns>
        public async Task<Guid> GetToRoomIdByStoreFromId(Guid storeFromId)
        {
            // The form is found by type SHUsein and by Batch equal to storeFromId.ToString(),
            // which gives the lowercase hyphenated text. Batch must be stored in exactly that text
            // to match.
            StoreFormEntity storeForm = await _storeFormRepository.FirstOrDefaultAsync(m=>m.Batch==storeFromId.ToString()&&m.FormType== StoreFormOperateTypeEnum.SHUsein);
            // Guid.Empty when there is no such form or it has no items.
            if (storeForm == null)
                return Guid.Empty;
            // The first item's RoomId is returned; with no OrderBy, which item that is rests with
            // the database when a form has several.
            return (await _storeFormItemRepository.GetQueryableAsync()).Where(m => m.FormId == storeForm.Id).FirstOrDefault()?.RoomId ?? Guid.Empty;

        }
        /// <summary>
        /// Null or empty splitChars fall back to a comma. A null or empty dataString, or any
        /// exception, yields an empty list. Split keeps empty entries, so "a,,b" gives "a", "" and
        /// "b".
        /// </summary>
        public List<string> GetStringArr(string dataString, params char[] splitChars)
        {
            if (splitChars == null || splitChars.Length == 0)
            {
                splitChars = new char[] { ',' };
            }
            List<string> emptyList = new List<string>();
            try
            {
                if (dataString.IsNullOrEmpty())
                {
                    return emptyList;
                }
                return dataString.Split(splitChars).ToList();
            }
            catch (Exception)
            {
                return emptyList;
            }
        }
    }
}

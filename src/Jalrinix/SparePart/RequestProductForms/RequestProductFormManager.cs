/*
 * Provides domain operations on request product forms and their lines: create-or-edit with items,
 * state change, setting a sign file, daily sequential codes, and moving stock between rooms.
 * SetCodeAsync builds each code from GetCountByCurrentDateAsync, which counts today's forms of the
 * same type with soft-deleted ones included. MoveAsync takes lot quantities chosen by
 * IStoreProductManager.GetSkusAsync, reduces those ProductSku lots and inserts matching lots in
 * the target room. It also adds the moved amount to each line's CompletedNum, all within a unit of
 * work of its own.
 */
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductSkus;
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.RequestProductForms
{
    public class RequestProductFormManager : DomainService, IRequestProductFormManager
    {
        /// <summary>
        /// 软删除过滤器
        /// </summary>
        protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();

        private readonly IRepository<RequestProductFormEntity, Guid> _requestProductFormRepository;
        private readonly IRepository<RequestProductFormItemEntity, long> _requestProductFormItemRepository;
        /// <summary>
        /// Used only by MoveAsync to open a new unit of work.
        /// </summary>
        private readonly IUnitOfWorkManager _unitOfWorkManager;//事务
        private readonly IStoreProductManager _storeProductManager;
        private readonly IRepository<ProductSku, Guid> _skuRepository;

        public RequestProductFormManager(
            IRepository<RequestProductFormEntity, Guid> requestProductFormRepository,
            IRepository<RequestProductFormItemEntity, Int64> requestProductFormItemRepository,
            IUnitOfWorkManager unitOfWorkManager,
            IStoreProductManager storeProductManager,
            IRepository<ProductSku, Guid> skuRepository)
        {
            _requestProductFormRepository = requestProductFormRepository;
            _requestProductFormItemRepository = requestProductFormItemRepository;
            _unitOfWorkManager = unitOfWorkManager;
            _storeProductManager = storeProductManager;
            _skuRepository = skuRepository;
        }

        /// <summary>
        /// Runs inside a unit of work, so its inserts and updates are saved together when that unit
        /// completes. A form is created when input.Id is Guid.Empty or names no stored form;
        /// otherwise the stored form is edited. The returned id is that of the created or edited
        /// form.
        /// </summary>
        [UnitOfWork]
        public async Task<Guid> CreateOrEditRequestProductForm(
            Guid tenantId,
            RequestProductFormEntity input,
            IList<RequestProductFormItemEntity> itemInput)
        {
            Guid requestProductFormId = input.Id;
            if (input.Id == Guid.Empty)
            {
                requestProductFormId = Guid.NewGuid();
                // A new entity is built from input with the fresh id, so the caller's input object
                // is not itself inserted.
                await _requestProductFormRepository.InsertAsync(new RequestProductFormEntity(requestProductFormId, input));
                foreach (var item in itemInput)
                {
                    // Items are inserted as the given objects. Their form id is overwritten with
                    // the new form's id, so whatever RequestProductFormId they carried is ignored.
                    item.RequestProductFormId = requestProductFormId;
                    await _requestProductFormItemRepository.InsertAsync(item);
                }
            }
            else
            {
                // Edit path: only the form's AcceptUser, the quantities of existing items and new
                // items can change here.
                var requestProductForm = await _requestProductFormRepository.FirstOrDefaultAsync(x => x.Id == input.Id);
                //申请单ID 不存在则新建
                if (requestProductForm == null)
                {
                    // An id that names no stored form is not reused; the form gets a fresh id, so
                    // the returned value differs from input.Id.
                    requestProductFormId = Guid.NewGuid();
                    await _requestProductFormRepository.InsertAsync(new RequestProductFormEntity(requestProductFormId, input));
                    foreach (var item in itemInput)
                    {
                        item.RequestProductFormId = requestProductFormId;
                        await _requestProductFormItemRepository.InsertAsync(item);
                    }
                }
                else
                {
                    //更新签收用户
                    if (!input.AcceptUser.IsNullOrWhiteSpace())
                    {
                        // A null, empty or whitespace AcceptUser leaves the stored value
                        // unchanged, so this path cannot clear it.
                        requestProductForm.AcceptUser = input.AcceptUser;
                        await _requestProductFormRepository.UpdateAsync(requestProductForm);
                    }
                    foreach (var item in itemInput)
                    {
                        // Items with Num of zero or less are skipped entirely. They neither change
                        // nor remove a stored line, so setting a quantity to zero has no effect
                        // here.
                        if (item.Num > 0)
                        {
                            // An existing item is matched by ProductSkuId, ProductId and form id
                            // together; an item with no match is added to the form. Items are
                            // never removed on edit.
                            var existingItem = await _requestProductFormItemRepository.FirstOrDefaultAsync(m => m.ProductSkuId == item.ProductSkuId && m.ProductId == item.ProductId && m.RequestProductFormId == requestProductForm.Id);
                            // No stored line matches this product and sku on this form, so the
                            // item is added to the existing form.
                            if (existingItem == null)
                            {
                                item.RequestProductFormId = requestProductForm.Id;
                                await _requestProductFormItemRepository.InsertAsync(item);
                                continue;
                            }
                            // Only Num is copied onto the stored line. The other fields of the
                            // input item, and the stored line's CompletedNum, are left as they
                            // were.
                            existingItem.Num = item.Num;
                            await _requestProductFormItemRepository.UpdateAsync(existingItem);
                        }
                    }
                }
            }

            return requestProductFormId;
        }

        public async Task CreateOrEditRequestProductFormItem(RequestProductFormItemEntity input)
        {
            // Inserts the line as given, with no lookup for an existing line of the same product
            // and no change to its form id.
            await _requestProductFormItemRepository.InsertAsync(input);
        }

        /// <summary>
        /// 签收
        /// </summary>
        /// <param name="requestProductFormId"></param>
        /// <returns></returns>
        public async Task UpdateRequestProductFormState(Guid requestProductFormId, RequestProductFormStateEnum state)
        {
            // A missing form throws from GetRequestProductFormById. The new state is applied
            // whatever the current one is.
            var requestProductForm = await GetRequestProductFormById(requestProductFormId);
            requestProductForm.State = state;
            await _requestProductFormRepository.UpdateAsync(requestProductForm);

        }

        /// <summary>
        /// 设置签收图片
        /// </summary>
        /// <param name="requestProductFormId"></param>
        /// <param name="signFileId"></param>
        /// <returns></returns>
        public async Task UpdateRequestProductFormSignFileId(Guid requestProductFormId, string signFileId)
        {
            // 归还
            var requestProductForm = await GetRequestProductFormById(requestProductFormId);
            // Only a form in LENDING state with no sign file yet is changed; any other call does
            // nothing and reports nothing. Setting the sign file and moving to RETURN happen
            // together. No UpdateAsync is called, so the change relies on the surrounding unit of
            // work's change tracking to be saved.
            if (requestProductForm.State == RequestProductFormStateEnum.LENDING && string.IsNullOrEmpty(requestProductForm.SignFileId))
            {
                requestProductForm.SignFileId = signFileId;
                requestProductForm.State = RequestProductFormStateEnum.RETURN;
            }
        }

        /// <summary>
        /// 根据申请单Id查询申请单
        /// </summary>
        /// <param name="requestProductFormId"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<RequestProductFormEntity> GetRequestProductFormById(Guid requestProductFormId)
        {
            var requestProductForm = await _requestProductFormRepository.FirstOrDefaultAsync(x => x.Id == requestProductFormId);
            if (requestProductForm == null)
            {
                // A missing id surfaces as a plain Exception whose message carries the id.
                throw new Exception($"申请单{requestProductFormId}不存在");
            }
            return requestProductForm;
        }

        /// <summary>
        /// 统计当日的申请单数量
        /// </summary>
        /// <returns></returns>
        public async Task<int> GetCountByCurrentDateAsync(RequestFormTypeEnum type)
        {
            // Soft-deleted forms are counted too, so deleting a form does not lower the count and
            // its sequence number is not handed out again.
            using (SoftDeleteDataFilter.Disable())
            {
                var query = await _requestProductFormRepository.GetQueryableAsync();
                // Filters by form type and by creation date equal to today's date from Clock.Now,
                // so each form type keeps its own daily counter.
                query = query.Where(r => r.FormType == type).Where(m => m.CreationTime.Date == Clock.Now.Date);
                return await AsyncExecuter.CountAsync(query);
            } 
        }

        /// <summary>
        /// 设置申请单编号
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task SetCodeAsync(RequestProductFormEntity entity)
        {
            // The sequence is today's count for this type plus one, left-padded with zeros to four
            // digits. With 6 forms already created today the next gets 0007; past 9999 the number
            // simply grows to five digits.
            string code = (await GetCountByCurrentDateAsync(entity.FormType) + 1).ToString().PadLeft(4, '0');

            // Form types other than these three keep only the bare padded number as their code.
            switch (entity.FormType)
            {
                case RequestFormTypeEnum.OUT_STOCK:
                    // For example, the seventh out-stock form of a day becomes WLSL_, then that
                    // day as yyyyMMdd, then _0007.
                    code = $"WLSL_{DateTime.Now.ToString("yyyyMMdd")}_{code}";
                    break;
                case RequestFormTypeEnum.RETURN:
                    code = $"YKSL_{DateTime.Now.ToString("yyyyMMdd")}_{code}";
                    break;
                case RequestFormTypeEnum.BORROW:
                    code = $"JYSL_{DateTime.Now.ToString("yyyyMMdd")}_{code}";
                    break;
            }

            entity.SetCode(code);
        }

        /// <summary>
        /// Moves each line's outstanding quantity from RoomId to ToRoomId: the lots GetSkusAsync
        /// chooses give up their share, a like lot (no shelf) takes it in ToRoomId, and the line's
        /// CompletedNum grows by what moved.
        /// </summary>
        public virtual async Task MoveAsync(RequestProductFormEntity entity)
        {
            // Begin(true) asks for a new unit of work rather than joining the caller's. Everything
            // below is saved when CompleteAsync runs; if an exception escapes first, the unit of
            // work is disposed without completing.
            using (var uow = _unitOfWorkManager.Begin(true))
            {
                foreach (var item in entity.RequestProductFormItems)
                {
                    // Requests the outstanding quantity, Num minus CompletedNum, from the source
                    // room. For a line of 10 with 4 completed, lots totalling up to 6 are asked
                    // for. RoomId and ToRoomId must have values, or .Value throws.
                    foreach (var skuCount in await _storeProductManager.GetSkusAsync(entity.RoomId.Value, item.ProductId, item.Num - item.CompletedNum))
                    {
                        // Each chosen lot gives up exactly the count GetSkusAsync assigned to it.
                        var sku = await _skuRepository.FindAsync(skuCount.SkuId);
                        sku.Num -= skuCount.Count;
                        await _skuRepository.UpdateAsync(sku);
                        // The copy in the target room repeats the source lot's product, unit,
                        // factory, supplier, date and warranty fields under a new id. Each move
                        // therefore creates new lots instead of adding to lots already in that
                        // room.
                        await _skuRepository.InsertAsync(new ProductSku(GuidGenerator.Create())
                        {
                            RoomId = entity.ToRoomId.Value,
                            ProductId = sku.ProductId,
                            ProductName = sku.ProductName,
                            Num = skuCount.Count,
                            Unit = sku.Unit,
                            FactoryId = sku.FactoryId,
                            FactoryName = sku.FactoryName,
                            SupplierId = sku.SupplierId,
                            SupplierName = sku.SupplierName,
                            ProductionDate = sku.ProductionDate,
                            Warranty = sku.Warranty,
                            WarrantyType = sku.WarrantyType,
                            ProductionInDate = sku.ProductionInDate,
                            TenantId = sku.TenantId
                        });
                        // Progress follows what the lots actually gave. With 6 outstanding and
                        // lots of 2 and 3 returned, CompletedNum rises by 5, and a later MoveAsync
                        // asks only for the remaining 1.
                        item.CompletedNum += skuCount.Count;
                    }
                    // Each line is saved once after all its lots, even when no lots were returned
                    // and nothing changed.
                    await _requestProductFormItemRepository.UpdateAsync(item);
                }
                await uow.CompleteAsync();
            }
        }
    }
}

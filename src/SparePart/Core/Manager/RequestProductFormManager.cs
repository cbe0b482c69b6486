/*
 * Manages request forms and their item lines. The main method creates a form with its items, or
 * edits an existing one. The other methods change a form's state or sign file and give it a daily
 * code. State and sign-file changes load the form through GetRequestProductFormById, which throws
 * when the form is missing. Codes are numbered per form type per day, and soft-deleted forms are
 * included in the count.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace SparePart.Core.Manager
{
    public class RequestProductFormManager : DomainService, IRequestProductFormManager
    {
        private readonly IRepository<RequestProductFormEntity, Guid> _requestProductFormRepository;
        private readonly IRepository<RequestProductFormItemEntity, long> _requestProductFormItemRepository;
        private readonly IStoreProductManager _storeProductManager;
        private readonly IRepository<StoreRoom, Guid> _storeRoomRepository;
        private readonly IRepository<StoreRoomArea, Guid> _storeRoomAreaRepository;
        private readonly IRepository<ProductSku, Guid> _skuRepository;
        private readonly IUnitOfWorkManager _unitOfWorkManager;

        /// <summary>
        /// This is resolved lazily on each access. Disabling it lets the code counts include
        /// soft-deleted forms.
        /// </summary>
        protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();

        public RequestProductFormManager(IRepository<RequestProductFormEntity, Guid> requestProductFormRepository,
            IRepository<RequestProductFormItemEntity, long> requestProductFormItemRepository,
            IStoreProductManager storeProductManager, IUnitOfWorkManager unitOfWorkManager
            , IRepository<StoreRoomArea, Guid> storeRoomAreaRepository
            , IRepository<StoreRoom, Guid> storeRoomRepository, IRepository<ProductSku, Guid> skuRepository)
        {
            _requestProductFormRepository = requestProductFormRepository;
            _requestProductFormItemRepository = requestProductFormItemRepository;
            _storeProductManager = storeProductManager;
            _unitOfWorkManager = unitOfWorkManager;
            _storeRoomAreaRepository = storeRoomAreaRepository;
            _storeRoomRepository = storeRoomRepository;
            _skuRepository = skuRepository;
        }

        /// <summary>
        /// The form write and every item write share one unit of work. If any write throws, none of
        /// them are committed.
        /// </summary>
        [UnitOfWork]
        public async Task<Guid> CreateOrEditRequestProductForm(Guid tenantId, RequestProductFormEntity input, IList<RequestProductFormItemEntity> itemInput)
        {
            // The input Id is returned only when an existing form is edited. Both insert paths
            // replace it with a new Guid, so callers must use the returned value.
            var requestProductFormId = input.Id;
            if (input.Id == Guid.Empty)
            {
                //新增
                requestProductFormId = Guid.NewGuid();
                // The input object itself is not inserted. A new entity is built from the fresh Id
                // and the input.
                await _requestProductFormRepository.InsertAsync(new RequestProductFormEntity(requestProductFormId, input));
                // On create, every item is inserted whatever its Num is. Only the edit path skips
                // lines with Num of 0 or less.
                foreach (var item in itemInput)
                {
                    item.RequestProductFormId = requestProductFormId;
                    await _requestProductFormItemRepository.InsertAsync(item);
                }
            }
            else
            {
                //编辑
                var requestProductForm = await _requestProductFormRepository.FirstOrDefaultAsync(x => x.Id == input.Id);

                // A non-empty Id with no stored form is handled like a new form. It gets a new
                // Guid instead of the given Id.
                if (requestProductForm == null)
                {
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
                    // AcceptUser is the only form field an edit copies. A blank or null AcceptUser
                    // leaves the stored value as it is, and the form is then not updated at all.
                    if (!string.IsNullOrWhiteSpace(input.AcceptUser))
                    {
                        requestProductForm.AcceptUser = input.AcceptUser;
                        await _requestProductFormRepository.UpdateAsync(requestProductForm);
                    }
                    foreach (var item in itemInput)
                    {
                        // Lines with Num of 0 or less are skipped. An edit changes the quantity
                        // of lines matched by form, SKU and product and adds the lines with no
                        // match; it never removes lines.
                        if (item.Num > 0)
                        {
                            // If several lines match, FirstOrDefault changes only one of them.
                            var requestProductFormItemEntity = await _requestProductFormItemRepository.FirstOrDefaultAsync(m => m.RequestProductFormId == requestProductForm.Id && m.ProductSkuId == item.ProductSkuId && m.ProductId == item.ProductId);
                            if (requestProductFormItemEntity == null)
                            {
                                item.RequestProductFormId = requestProductForm.Id;
                                await _requestProductFormItemRepository.InsertAsync(item);
                                continue;
                            }
                            // Only the quantity is copied onto the matched line. Its other fields
                            // keep their stored values.
                            requestProductFormItemEntity.Num = item.Num;
                            await _requestProductFormItemRepository.UpdateAsync(requestProductFormItemEntity);
                        }
                    }

                }
            }

            return requestProductFormId;
        }
        /// <summary>
        /// This always inserts, whatever Id the input carries.
        /// </summary>
        public async Task CreateOrEditRequestProductFormItem(RequestProductFormItemEntity input)
        {

            await _requestProductFormItemRepository.InsertAsync(input);
        }

        /// <summary>
        /// The state is set with no check on the current state. A missing form throws before
        /// anything is written.
        /// </summary>
        public async Task UpdateRequestProductFormState(Guid requestProductFormId, RequestProductFormStateEnum state)
        {
            var requestProductForm = await GetRequestProductFormById(requestProductFormId);
            requestProductForm.State = state;
            await _requestProductFormRepository.UpdateAsync(requestProductForm);
        }
        /// <summary>
        /// The sign file is attached, and the form moves to Accept, only when the form is in Save
        /// state and has no sign file yet. In any other case nothing changes.
        /// </summary>
        public async Task UpdateRequestProductFormSignFileId(Guid requestProductFormId, string signFileId)
        {
            var requestProductForm = await GetRequestProductFormById(requestProductFormId);
            if (requestProductForm.State == RequestProductFormStateEnum.Save && string.IsNullOrEmpty(requestProductForm.SignFileId))
            {
                requestProductForm.SignFileId = signFileId;
                requestProductForm.State = RequestProductFormStateEnum.Accept;
            }
        }
        public async Task<RequestProductFormEntity> GetRequestProductFormById(Guid requestProductFormId)
        {
            var requestProductForm = await _requestProductFormRepository.FirstOrDefaultAsync(x => x.Id == requestProductFormId);

            // A missing form raises a plain Exception whose message includes the Id.
            if (requestProductForm == null) throw new Exception($"申请单{requestProductFormId}不存在");
            return requestProductForm;
        }
        public async Task<int> GetCountByCurrentDateAsync(RequestFormTypeEnum type)
        {
            using (SoftDeleteDataFilter.Disable())
            {
                // Forms are counted only within their own FormType, and soft-deleted forms are
                // included. The creation date is compared with today's date from Clock.
                return await AsyncExecuter.CountAsync(
                    (await _requestProductFormRepository.GetQueryableAsync()).Where(r => r.FormType == type).Where(m => m.CreationTime.Date == Clock.Now.Date));
            }
        }

        public async Task SetCodeAsync(RequestProductFormEntity entity)
        {
            var codeNum =await GetCountByCurrentDateAsync(entity.FormType);
            // For example, 0 forms of this type today gives "0001". Each type is numbered
            // separately, so two types can both have "0001" on the same day.
            var code = (codeNum+1).ToString().PadLeft(4, '0');
            entity.SetCode(code);
        }

        public virtual async Task MoveAsync(RequestProductFormEntity entity)
        {
            using (var uow = _unitOfWorkManager.Begin(requiresNew: true))
            {
     
            }
        }
    }
}

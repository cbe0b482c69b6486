/*
 * Declares request form operations: saving a form with its items for a tenant, saving a single
 * item, changing a form's state or sign file Id, reading a form by Id, moving a form, and
 * numbering forms per day.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.RequestProductForms
{
    public interface IRequestProductFormManager : IDomainService, ITransientDependency
    {
        Task<Guid> CreateOrEditRequestProductForm(Guid tenantId,RequestProductFormEntity input, IList<RequestProductFormItemEntity> itemInput);
        Task CreateOrEditRequestProductFormItem(RequestProductFormItemEntity input);
        Task UpdateRequestProductFormState(Guid requestProductFormId, global::SparePart.Core.RequestProductFormStateEnum state);
        Task UpdateRequestProductFormSignFileId(Guid requestProductFormId, string signFileId);
        Task<RequestProductFormEntity> GetRequestProductFormById(Guid requestProductFormId);
        /// <summary>
        /// Unlike the plan manager's daily count, this count is scoped by RequestFormTypeEnum.
        /// </summary>
        Task<int> GetCountByCurrentDateAsync(global::SparePart.Core.RequestFormTypeEnum type);
        Task SetCodeAsync(RequestProductFormEntity entity);
        Task MoveAsync(RequestProductFormEntity entity);
    }
}

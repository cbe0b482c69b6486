/*
 * Declares the request-form domain service: saving a form with its items, editing single items,
 * updating the state or the signature file, loading a form by id, and coding and moving forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace SparePart.Core.Manager
{
    public interface IRequestProductFormManager : IDomainService
    {
        /// <summary>
        /// Takes the tenant id explicitly along with the form and its item list, and returns the
        /// form's id.
        /// </summary>
        Task<Guid> CreateOrEditRequestProductForm(Guid tenantId, RequestProductFormEntity input, IList<RequestProductFormItemEntity> itemInput);
        Task CreateOrEditRequestProductFormItem(RequestProductFormItemEntity input);
        Task UpdateRequestProductFormState(Guid requestProductFormId, RequestProductFormStateEnum state);
        Task UpdateRequestProductFormSignFileId(Guid requestProductFormId, string signFileId);
        Task<RequestProductFormEntity> GetRequestProductFormById(Guid requestProductFormId);
        /// <summary>
        /// 根据类型（维修、非维修）统计当前年份生成量
        /// </summary>
        /// <returns></returns>
        Task<int> GetCountByCurrentDateAsync(RequestFormTypeEnum type);
        Task SetCodeAsync(RequestProductFormEntity entity);
        Task MoveAsync(RequestProductFormEntity entity);
    }
}

/*
 * Declares store form operations: saving a form with its items, saving one item or an inventory
 * record, and finding a form's destination room Id.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Jalrinix.SparePart.Inventories;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;
using Volo.Abp.Identity;

namespace Jalrinix.SparePart.StoreFroms
{
    public interface IStoreFormManager : IDomainService,ITransientDependency
    {
        Task<Guid> CreateOrEditStoreForm(StoreFormEntity input, IList<StoreFormItemEntity> itemInput);
        Task CreateOrEditStoreFormItem(StoreFormItemEntity input);
        Task CreateOrEditInventory(InventoryEntity input);
        Task<Guid> GetToRoomIdByStoreFromId(Guid storeFromId);
        /// <summary>
        /// splitChars is a params array, so callers can list separators inline.
        /// </summary>
        List<string> GetStringArr(string dataString, params char[] splitChars);
    }
}

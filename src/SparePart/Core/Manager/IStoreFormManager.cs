/*
 * Declares store-form operations: saving a form with its items, editing items and inventory,
 * finding a form's destination room id, and a synchronous string-splitting helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace SparePart.Core.Manager
{
    public interface IStoreFormManager : IDomainService
    {
        Task<Guid> CreateOrEditStoreForm(StoreFormEntity input, IList<StoreFormItemEntity> itemInput);
        Task CreateOrEditStoreFormItem(StoreFormItemEntity input);
        Task CreateOrEditInventory(InventoryEntity input);
        Task<Guid> GetToRoomIdByStoreFromId(Guid storeFromId);
        List<string> GetStringArr(string dataString, params char[] splitChars);
    }
}

/*
 * Declares a domain service that updates store-room warnings for a batch of product ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.StoreRooms
{
    public interface IStoreRoomWarningManager : IDomainService
    {
        Task UpdateAsync(IEnumerable<Guid> productIds);
    }
}

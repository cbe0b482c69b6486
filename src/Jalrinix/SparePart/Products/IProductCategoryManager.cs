/*
 * Declares a domain service that looks up product categories as DataDictionary records, one by
 * code or id, or all at once.
 */
using Extension.DataManager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products
{
    public interface IProductCategoryManager : IDomainService
    {
        Task<DataDictionary> FindByCodeAsync(string code);
        Task<DataDictionary> FindAsync(Guid id);

        Task<List<DataDictionary>> GetAllAsync();
    }
}

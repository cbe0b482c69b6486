using System;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.SparePart;
using Jalrinix.SparePart.Tags;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Tags;

/// <summary>
/// 标签
/// </summary>
public interface ITagRepository : IRepository<Tag, Guid>
{
    /// <summary>
    /// 查找
    /// </summary>
    Task<Tag> FindAsync(string name, CancellationToken cancellationToken = default);
}

/*
 * Records the stock of one product category in one store room, optionally narrowed to an area of
 * that room, as a tenant-scoped, fully audited aggregate root. The public constructor sets every
 * field in one call, and stock defaults to zero.
 */
using System;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products;

/// <summary>
/// 类型库存
/// </summary>
public class ProductCategoryStock : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    /// <summary>
    /// 库房ID
    /// </summary>
    public virtual Guid RoomId { get; set; }

    /// <summary>
    /// 库区Id
    /// </summary>
    public virtual Guid? RoomAreaId { get; set; }

    /// <summary>
    /// 产品类型Id
    /// </summary>
    public virtual Guid CategoryId { get; set; }

    /// <summary>
    /// 当前库存
    /// </summary>
    public virtual decimal Stock { get; set; }

    /// <summary>
    /// Replaces the stock outright rather than adding to it, and accepts any decimal as given. It
    /// returns the same instance so calls can be chained.
    /// </summary>
    public virtual ProductCategoryStock SetStock(decimal stock)
    {
        Stock = stock;
        return this;
    }

    public virtual Guid? TenantId { get; set; }

    protected ProductCategoryStock()
    {
    }

    public ProductCategoryStock(
        Guid id,
        Guid roomId,
        Guid categoryId,
        Guid? roomAreaId = null,
        decimal stock = 0,
        Guid? tenantId = null)
        : base(id)
    {
        RoomId = roomId;
        RoomAreaId = roomAreaId;
        CategoryId = categoryId;
        Stock = stock;
        TenantId = tenantId;
    }
}

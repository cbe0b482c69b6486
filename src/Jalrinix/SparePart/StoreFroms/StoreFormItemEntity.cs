using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SparePart.Core;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreFroms;

/// <summary>
/// One product line of a store form, with a long key instead of the Guid used by the form.
/// </summary>
public class StoreFormItemEntity : FullAuditedEntity<long>, IMultiTenant
{
    public StoreFormItemEntity()
    {
    }

    /// <summary>
    /// 租户Id
    /// </summary>
    public Guid? TenantId { get; set; }

    public Guid FormId { get; set; }

    /// <summary>
    /// 父级仓库单
    /// </summary>
    public virtual StoreFormEntity StoreForm { get; set; }

    /// <summary>
    /// 仓房
    /// </summary>
    public Guid RoomId { get; set; }

    /// <summary>
    /// 货架Id
    /// </summary>
    public Guid? ShelfId { get; set; }

    /// <summary>
    /// 商品ID
    /// </summary>
    public Guid ProductId { get; set; }

    /// <summary>
    /// 商品skuId
    /// </summary>
    public Guid? ProductSkuId { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string ProductName { get; set; }

    /// <summary>
    /// 申请数量
    /// </summary>
    public decimal Num { get; set; }
    
    /// <summary>
    /// 实际数额
    /// </summary>
    public decimal RealNum { get; set; }
    
    /// <summary>
    /// 原始数量
    /// </summary>
    public decimal? NumBefore { get; set; }
    
    /// <summary>
    /// 单位
    /// </summary>
    [StringLength(200)]
    public string Unit { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string Remark { get; set; }

    /// <summary>
    /// 备注图片
    /// </summary>
    public string RemarkImage { get; set; }

    public Guid? FactoryId { get; set; }
    public string FactoryName { get; set; }

    public Guid? SupplierId { get; set; }

    [StringLength(1000)]
    public string SupplierName { get; set; }
    
    /// <summary>
    /// 生产日期
    /// </summary>
    public DateTime? ProductionDate { get; set; }

    /// <summary>
    /// 质保期数值
    /// </summary>
    [Column(TypeName = "decimal(18,2)")]
    public decimal? Warranty { get; set; }
    
    /// <summary>
    /// 质保期时间
    /// </summary>
    public WarrantyTypeEnum? WarrantyType { get; set; }

    /// <summary>
    /// 生产批次
    /// </summary>
    public DateTime? ProductionInDate { get; set; }

    /// <summary>
    /// 绑定资产编码
    /// </summary>
    public string AssetCodes { get; set; }
}

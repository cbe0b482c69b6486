/*
 * Fully audited, tenant-scoped record of one stock operation on a product. It holds the product id
 * and name, the operation type as an InventoryOperateTypeEnum, the quantity in Count, the handling
 * time, and who handled it as an optional operator id plus a name. It has data only: the
 * parameterless constructor leaves Id at its default, while the Guid constructor passes the key to
 * the ABP base entity.
 */
using System;
using SparePart.Core;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.SparePartOperateRecords
{/// <summary>
 /// 物品操作记录
 /// </summary>
    public class SparePartOperateRecord:FullAuditedEntity<Guid>,IMultiTenant
    {
        public SparePartOperateRecord()
        {
        }
        public SparePartOperateRecord(Guid id)
            :base(id)
        {
        }
        /// <summary>
        /// 租户Id
        /// </summary>

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// 库存操作类型 
        /// </summary>
        public InventoryOperateTypeEnum InventoryOperateType { get; set; }
        /// <summary>
        /// 领料总量
        /// </summary>
        public decimal Count { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string? Remark { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime HandleTime { get; set; }
        /// <summary>
        /// 操作人Id
        /// </summary>
        public Guid? Operator { get; set; }
        public string OperateName { get; set; }
    }
}

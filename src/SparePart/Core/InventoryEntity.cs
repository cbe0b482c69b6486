/*
 * Records one stock entry for a product: a quantity, an OperateType, a Batch number shared by
 * inbound and outbound forms, the operator and the operation time. IsAccounOf flags rows that
 * serve as the stock ledger total. As a full-audited, multi-tenant entity, it is soft-deleted and
 * filtered by TenantId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 库存盘点
    /// </summary>
    public class InventoryEntity : FullAuditedEntity<Guid>, IMultiTenant
    {
        public InventoryEntity()
        {

        }
        public InventoryEntity(Guid id) : base(id)
        {

        }
        public Guid? TenantId { get; set; }
        /// <summary>
        /// ProductId is a bare Guid with no navigation property, so the product is never loaded
        /// together with this row.
        /// </summary>
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Num { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public InventoryOperateTypeEnum OperateType { get; set;}
       
        /// <summary>
        /// 入库单号，入库出库统一用该字段 2021092900002
        /// </summary>
        public string Batch { get; set; }
        /// <summary>
        /// 是否为库存总账
        /// </summary>
        public bool IsAccounOf { get; set; }
 
        /// <summary>
        /// 操作人Id
        /// </summary>
        public Guid? OperatorId { get; set; }
        /// <summary>
        /// 操作人名称
        /// </summary>
        public string OperatorName { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperationTime { get; set; }
    }
}

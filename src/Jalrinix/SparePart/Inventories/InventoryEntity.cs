using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using SparePart.Core;

namespace Jalrinix.SparePart.Inventories
{
    /// <summary>
    /// 库存
    /// </summary>
    public class InventoryEntity : FullAuditedEntity<Guid>,IMultiTenant
    {
        /// <summary>
        /// Parameterless constructor for object creation and mapping. The other constructor lets
        /// the caller supply the id.
        /// </summary>
        public InventoryEntity()
        {
            
        }
        public InventoryEntity(Guid id) :base(id) {
            
        }
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 产品
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 名字，不能用navigation，因为只能选近期单号
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Num { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public InventoryOperateTypeEnum OperateType { get; set; }
        /// <summary>
        /// 批次
        /// </summary>
        public string Batch { get; set; }
        /// <summary>
        /// 是否盘点
        /// </summary>
        public bool IsAccounOf { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public Guid? OperatorId { get; set; }
        /// <summary>
        /// 操作人name
        /// </summary>
        public string OperatorName { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperationTime { get; set; }
    }
}
